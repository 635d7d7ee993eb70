/*
 * Specializes the base form for a client-area layout: the constructor marks it as client layout,
 * the factory hook supplies this variant's region, theme, window, container and splitter objects,
 * one host case nudges its position, and no border is drawn.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing.Design;

namespace ObroVik.Extensions
{
    internal class OBDELIXOlServiceForm : OBDELIXForm
    {
        public OBDELIXOlServiceForm() : base()
		{
            this.fIsClientLayout = true;
            this.fObdelixLayout = OBDELIXWindowLayout.Client;
		}

        internal override void CreateObdelixObjectInstances()
        {
            this.fFormRegion = new ObdelixFormRegion(this);
            this.fTheme = new ObdelixTheme();
            this.fAppWindow = new AppWindow(this);
            this.fContainerForm = new ObdelixContainerOL(this);
            this.fSplitter = new ObdelixSplitterOL(this);
        }

        internal override void OffsetFormPosition(OBDELIXWindowLayout layout)
        {
            // Applies only for host version 11, an inspector, item type other than 13 and the
            // Client layout; moving the top up one unit while growing the window height by one
            // keeps its bottom edge fixed.
            if (this.fHostVersion == 11 && this.IsInspector() && this.fItemType != 13 && this.ObdelixLayout == OBDELIXWindowLayout.Client)
            {
                this.ScreenPos.y -= 1;
                this.appWindow.ScreenPos.y -= 1;
                this.appWindow.ScreenPos.cy += 1;
            }
        }

        internal override void DrawBorder()
        {
        }
    }
}
