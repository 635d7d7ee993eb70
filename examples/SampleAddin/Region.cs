// The forms manager of the example: it shows FolderRegion below the explorer's message list.
using System;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.OE;

namespace SampleAddin
{
    partial class AddinModule
    {
        partial void AddRegion()
        {
            var forms = new ADXOEFormsManager(components);
            forms.Items.Add(new ADXOEFormsCollectionItem { ExplorerLayout = ADXOEExplorerLayout.BottomSubpane, ExplorerItemTypes = ADXOEExplorerItemTypes.Mail, FormClassName = typeof(FolderRegion).FullName });
        }
    }

    /// <summary>The region: it shows, and prints, the folder it is shown for.</summary>
    public class FolderRegion : ADXOEForm
    {
        public FolderRegion()
        {
            Text = "Folder";
            Size = new Size(240, 120);
            var label = new Label { Dock = DockStyle.Fill };
            Controls.Add(label);
            OBDELIXAfterFormShow += (s, e) => Console.WriteLine("region shown for " + (label.Text = Explorer?.CurrentFolder?.FolderPath));
        }
    }
}
