using System;
using System.Reflection;

namespace ObroVik.Extensions
{
  /// <summary>
  /// Reads members by name at run time through reflection. A host object lacking the property makes
  /// InvokeMember throw MissingMethodException.
  /// </summary>
  internal class AddinModuleWrapper // AddinModule class
  {
    public static int GetHostType(object AddinModuleObj)
    {
      // Convert.ToInt32 accepts an enum or any numeric value returned by the property.
      return Convert.ToInt32(AddinModuleObj.GetType().InvokeMember("HostType", BindingFlags.GetProperty, null, AddinModuleObj, new object[] { }));
    }

    public static object GetHostApplication(object AddinModuleObj)
    {
      return AddinModuleObj.GetType().InvokeMember("HostApplication", BindingFlags.GetProperty, null, AddinModuleObj, new object[] { });
    }

    private object addinModuleObj;

    public AddinModuleWrapper(object AddinModuleObj)
    {
      addinModuleObj = AddinModuleObj;
    }

    /// <summary>
    /// Returns host application type.
    /// </summary>
    public int HostType
    {
      // Each read invokes by reflection again; nothing is cached.
      get { return AddinModuleWrapper.GetHostType(AddinModuleObj); }
    }

    /// <summary>
    /// Returns host application object (Outlook application for instance).
    /// </summary>
    public object HostApplication
    {
      get { return AddinModuleWrapper.GetHostApplication(AddinModuleObj); }
    }

    /// <summary>
    /// Returns current AddinModule object.
    /// </summary>
    public object AddinModuleObj
    {
      get { return addinModuleObj; }
    }
  }
}
