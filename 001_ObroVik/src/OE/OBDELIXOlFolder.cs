/*
 * Holds one folder's details (entry ID, names, web view settings and default item type), fixed by
 * the constructor and exposed through read-only properties. A link to the owning OBDELIXOeFolders
 * collection is attached afterwards with SetCollection. Dispose marks the object as disposed and
 * drops that link.
 */
using ObroVik.Extensions;

namespace ObroVik.OE
{
    internal sealed class OBDELIXOlFolder
    {
        /// <summary>
        /// Only Dispose sets this flag; no member of this class reads it.
        /// </summary>
        internal bool disposed = false;

        private OBDELIXOeFolders collection = null;

        private string entryID;
        private string name;
        private string shortName;
        private string webViewURL;
        private bool webViewOn;
        private int defaultItemType;
        /// <summary>
        /// Starts empty and has no setter in this class, so WebViewURLFile always returns this
        /// initial value.
        /// </summary>
        private string webViewURLFile = "";

        internal string EntryID { get { return this.entryID; } }
        internal string Name { get { return this.name; } }
        internal string ShortName { get { return this.shortName; } }
        internal string WebViewURL { get { return this.webViewURL; } }
        internal bool WebViewOn { get { return this.webViewOn; } }
        internal int DefaultItemType { get { return this.defaultItemType; } }
        internal string WebViewURLFile { get { return this.webViewURLFile; } }

        internal void SetCollection(OBDELIXOeFolders collection)
        {
            // Each call replaces any earlier link.
            this.collection = collection;
        }

        public OBDELIXOlFolder(string entryID, string name, string shortName, string webViewURL, bool webViewOn, int defaultItemType)
        {
            this.entryID = entryID;
            this.name = name;
            this.shortName = shortName;
            this.webViewURL = webViewURL;
            this.webViewOn = webViewOn;
            this.defaultItemType = defaultItemType;
        }

        public void Dispose()
        {
            // Releases no other resources, so calling Dispose more than once does no harm.
            this.disposed = true;
            this.collection = null;
        }
        
    }
}
