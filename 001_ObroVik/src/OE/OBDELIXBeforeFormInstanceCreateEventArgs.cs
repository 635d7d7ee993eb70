using System;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
    /// <summary>
    /// Arguments of the forms manager's OBDELIXBeforeFormInstanceCreate event: Cancel keeps the
    /// item from creating a form instance this time.
    /// </summary>
    [ComVisible(false)]
    public class OBDELIXBeforeFormInstanceCreateEventArgs : EventArgs, IDisposable
    {
        private ADXOEFormsCollectionItem item;
        private bool cancel = false;

        internal OBDELIXBeforeFormInstanceCreateEventArgs(ADXOEFormsCollectionItem item)
        {
            this.item = item;
        }

        /// <summary>
        /// The item about to create a form instance.
        /// </summary>
        public ADXOEFormsCollectionItem Item
        {
            get { return item; }
        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        void IDisposable.Dispose()
        {
        }
    }
}
