/*
 * Stores folder name strings for an owner object, drops the owner reference on disposal, and finds
 * a name's index by comparing upper-cased copies.
 */
namespace ObroVik.OE {
  using System;
  using System.ComponentModel;
  using System.Collections.Specialized;
  using System.Runtime.InteropServices;

  /// <summary>
  ///   OE folder list for the (New,Delete,Rename,Move)FolderExItem event handlers.
  /// </summary>
  [ComVisible(false)]
  [Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
  [TypeConverter(typeof(ADXXOeFolderNamesCollectionConverter))]
  public sealed class ADXOEFolderNamesCollection : StringCollection {
    private bool disposed = false;
    private object owner = null;

    public ADXOEFolderNamesCollection(object owner) {
      this.owner = owner;
    }
    ~ADXOEFolderNamesCollection() {
      this.Dispose();
    }
    /// <summary>
    /// Only the first call acts: it clears the owner and suppresses finalization, so the finalizer
    /// won't repeat it.
    /// </summary>
    public void Dispose() {
      if (!this.disposed) {
        this.disposed = true;
        this.owner = null;
        GC.SuppressFinalize(this);
      }
    }
	/// <summary>
	/// Represents the component parent
	/// </summary> 
    public object Owner {
      get { return this.owner; }
    }
    public int IndexOfFolderName(string folderName) {
      int result = -1;
		
      for (int I = 0; I < this.Count; I++) {
        // Upper-casing both sides means neither folderName nor any entry may be null; the first
        // match's index is returned, else -1.
        if (Globals.CompareOBDELIXStrings(this[I].ToUpper(),folderName.ToUpper())) {
          result = I;
          break;
        }
      }
      return result;
    }
  }
}
