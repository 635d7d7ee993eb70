/*
 * Holds a COM object and, when set to self-release, gives up the runtime wrapper's reference on
 * Dispose. With NewRef, the constructor stores the result of NewRefObj and always self-releases.
 * Without it, the caller's object is stored and released only if SelfReleasing is true.
 */
using System;
using System.Runtime.InteropServices;

namespace ObroVik.Extensions
{
  internal class COMObjectWrapper : IDisposable
  {
    protected object wordObject;
    bool selfReleasing;

    public static Object NewRefObj(Object Obj)
    {
      if (Obj != null)
      {
        // GetIUnknownForObject adds a COM reference and Release removes it, so the count is back
        // where it started before GetObjectForIUnknown builds the returned object from the same
        // pointer.
        IntPtr iUnk = Marshal.GetIUnknownForObject(Obj);
        Marshal.Release(iUnk);
        return Marshal.GetObjectForIUnknown(iUnk);
      }
      return null;
    }
    public
      COMObjectWrapper(object WordObject, bool NewRef, bool SelfReleasing)
    {
      if (NewRef) // in this case the Release method have to release COM object
      {
        if (!SelfReleasing)
          throw
             (new System.ArgumentException("SelfReleasing must be true when NewRef is true."));
      }
      else
        selfReleasing = SelfReleasing; // param

      if (NewRef)
      {
        wordObject = NewRefObj(WordObject);
        selfReleasing = true;
      }
      else
        wordObject = WordObject;
    }
    public virtual void Dispose()
    {
      if (wordObject != null)
      {
        if (selfReleasing)
        {
          Marshal.ReleaseComObject(wordObject);
        }
        // Clearing the field makes a second Dispose do nothing.
        wordObject = null;
      }
    }
  }
}
