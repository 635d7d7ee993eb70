namespace ObroVik.OE
{
    /// <summary>
    /// A list of folders; each folder added is linked back to it.
    /// </summary>
    internal sealed class OBDELIXOeFolders : System.Collections.CollectionBase
    {
        public OBDELIXOlFolder this[int index]
        {
            get { return (OBDELIXOlFolder)List[index]; }
        }

        public int Add(OBDELIXOlFolder folder)
        {
            return List.Add(folder);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            ((OBDELIXOlFolder)value).SetCollection(this);
        }
    }
}
