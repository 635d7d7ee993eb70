using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.OE
{
	/// <summary>
	/// The module designer's "Host configuration" dialog: the runtime versions the mail client can
	/// load, of which one is checked. The designer fills ListBoxConfig and, on OK, reads the first
	/// checked entry.
	/// </summary>
	internal class ADXOEHostConfigurationForm : Form
	{
		internal readonly CheckedListBox ListBoxConfig = new CheckedListBox();
		private bool updating = false;

		public ADXOEHostConfigurationForm()
		{
			Label label = new Label();
			label.Text = "Runtime version loaded by the mail client:";
			label.Dock = DockStyle.Top;

			ListBoxConfig.CheckOnClick = true;
			ListBoxConfig.Dock = DockStyle.Fill;
			ListBoxConfig.ItemCheck += new ItemCheckEventHandler(ListBoxConfigItemCheck);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.AutoSize = true;
			buttons.Dock = DockStyle.Bottom;
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);

			// The filling control is added first, so the docked label and buttons take their
			// edges before it.
			Controls.Add(ListBoxConfig);
			Controls.Add(buttons);
			Controls.Add(label);
			Text = "Host configuration";
			AcceptButton = ok;
			CancelButton = cancel;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 220);
		}

		/// <summary>
		/// If the designer checked nothing (the config could not be read), the first entry,
		/// "Default", is checked, so OK always has a checked entry.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (ListBoxConfig.CheckedIndices.Count == 0 && ListBoxConfig.Items.Count > 0)
				ListBoxConfig.SetItemChecked(0, true);
			base.OnLoad(e);
		}

		/// <summary>
		/// The entries work as one choice: checking one unchecks the others, and the checked one
		/// cannot be unchecked by itself.
		/// </summary>
		private void ListBoxConfigItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (updating)
				return;
			if (e.NewValue == CheckState.Checked)
			{
				updating = true;
				try
				{
					foreach (int i in new System.Collections.ArrayList(ListBoxConfig.CheckedIndices))
						if (i != e.Index)
							ListBoxConfig.SetItemChecked(i, false);
				}
				finally
				{
					updating = false;
				}
			}
			else
				e.NewValue = e.CurrentValue;
		}
	}
}
