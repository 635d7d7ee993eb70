using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ObroVik.OE
{
	/// <summary>
	/// The module designer's "About..." dialog: the library's name and version.
	/// </summary>
	internal class About : Form
	{
		public About()
		{
			AssemblyName name = typeof(About).Assembly.GetName();
			Label label = new Label();
			label.Text = name.Name + " " + name.Version;
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Dock = DockStyle.Fill;

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.Dock = DockStyle.Bottom;

			Controls.Add(label);
			Controls.Add(ok);
			Text = "About " + name.Name;
			AcceptButton = ok;
			CancelButton = ok;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(260, 100);
		}
	}
}
