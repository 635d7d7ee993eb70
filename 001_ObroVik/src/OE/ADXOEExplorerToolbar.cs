/*
 * Defines a toolbar component whose constructors both create its button collection, one first
 * registering it with a container.
 */
namespace ObroVik.OE
{

    [System.ComponentModel.DesignTimeVisible(true)]
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Drawing.ToolboxBitmap(typeof(ObroVik.OE.ADXOEExplorerToolbar), "ADXOEExplorerCommandBar.bmp")]
    public class ADXOEExplorerToolbar : ADXOECustomToolbar
    {
        public ADXOEExplorerToolbar(System.ComponentModel.IContainer container)
        {
            // Registering with the container lets the container dispose this component along with
            // itself.
            container.Add((System.ComponentModel.IComponent)this);
            InitializeComponent();
        }

        public ADXOEExplorerToolbar()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Sets controls to a new button collection built with this toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.controls = new ObroVik.OE.ADXOEToolbarButtonCollection(this);
        }
    }
}
