/*
 * Holds what the caller passes about an inspector window: the item type, the host and window
 * handles, and, when an inspector is given, the inspector itself along with its current item and
 * type read once at construction. Dispose does nothing, so nothing held here is released by this
 * class.
 */
using System;
using ObroVik.Extensions;
namespace ObroVik.OE
{
	internal class ADXXOeInspectorContext : IDisposable
	{
	    private ObdelixItemType _itemType = ObdelixItemType.OlUnknown;
		private IntPtr _hostHandle = IntPtr.Zero;
		private IntPtr _windowHandle = IntPtr.Zero;
        private ADXOEItem _inspectorCurrentItem = null;
        /// <summary>
        /// Stays None when no inspector is passed.
        /// </summary>
        private InspectorType _inspectorType = InspectorType.None;
        private ADXOEInspector _inspector = null;

        
        public ADXXOeInspectorContext(ADXOEFormsManager formsManager, ADXOEInspector inspector, ObdelixItemType itemType, IntPtr hostHandle, IntPtr windowHandle)
        {
            Log.AddMessage("ADXXOeInspectorContext");

            this._itemType = itemType;
            this._hostHandle = hostHandle;
            this._windowHandle = windowHandle;

            
            // CurrentItem and Type are read only here, so later changes in the inspector are not
            // seen through this object.
            if (inspector != null)
            {
                this._inspector = inspector;
                this._inspectorCurrentItem = inspector.CurrentItem;
                this._inspectorType = inspector.Type;
            }
            else
                Log.AddWarning("explorer == null");
        }

        public ADXOEInspector Inspector
        {
            get { return this._inspector;  }
        }
        public InspectorType InspectorType
        {
            get { return this._inspectorType; }
        }

        public ObdelixItemType ItemType
        {
            get { return this._itemType; }
        }
        public IntPtr HostHandle
        {
            get { return this._hostHandle; }
        }
        public IntPtr WindowHandle
        {
            get { return this._windowHandle; }
        }
        public void Dispose()
        {
        }
	}
}
