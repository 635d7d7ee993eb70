// Stand-in for the plug-in's backend: its plain Windows Forms windows (settings, about, progress).
// Modal ones are shown through Backend.ShowForm; their controls are named after the options.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace WLMailToolbarStub
{
    internal static class Dialogs
    {
        static readonly string[,] Flags =
        {
            { "TagSubjectBefore", "Put the tag before the subject" },
            { "SpamReasonInTag", "Add the reason to the tag" },
            { "PurgeEmails", "Purge old mail from the quarantine folder" },
            { "TrainSentAsClean", "Learn sent mail as clean" },
            { "StoreSentRecipients", "Allow the recipients of sent mail" },
            { "HideToolBar", "Hide the toolbar" },
        };

        static Form progressForm;
        static ProgressBar progressBar;

        static Form NewForm(string title, out TableLayoutPanel table)
        {
            var form = new Form
            {
                Text = title,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
            };
            table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            form.Controls.Add(table);
            return form;
        }

        static void Row(TableLayoutPanel table, string label, Control control)
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        static void AddButton(Form form, TableLayoutPanel table, string text, DialogResult result)
        {
            var button = new Button { Name = result.ToString(), Text = text, DialogResult = result };
            table.Controls.Add(button);
            if (result == DialogResult.Cancel)
                form.CancelButton = button;
            else
                form.AcceptButton = button;
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>The settings dialog over the current options (Licensed is not among them).</summary>
        internal static Form Settings()
        {
            TableLayoutPanel table;
            Form form = NewForm("Anti-spam settings", out table);

            Row(table, "Spam tag", new TextBox { Name = "SpamTag", Text = Engine.GetString("SpamTag"), Width = 260 });
            Row(table, "Quarantine folder", new TextBox { Name = "QuarantineFolder", Text = Engine.GetString("QuarantineFolder"), Width = 260 });

            var move = new ComboBox { Name = "MoveSpam", DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
            move.Items.AddRange(new object[] { "Move to the quarantine folder", "Move to the Deleted folder", "Tag the subject only" });
            move.SelectedIndex = Math.Max(0, Math.Min(2, Engine.GetNum("MoveSpam")));
            Row(table, "Spam action", move);

            Row(table, "Purge after (days)", new NumericUpDown { Name = "PurgePeriod", Minimum = 0, Maximum = 3650, Value = Math.Max(0, Math.Min(3650, Engine.GetNum("PurgePeriod"))) });

            for (int i = 0; i < Flags.GetLength(0); i++)
                Row(table, "", new CheckBox { Name = Flags[i, 0], Text = Flags[i, 1], AutoSize = true, Checked = Engine.GetNum(Flags[i, 0]) != 0 });

            AddButton(form, table, "OK", DialogResult.OK);
            AddButton(form, table, "Cancel", DialogResult.Cancel);
            return form;
        }

        /// <summary>Stores the values of a settings dialog closed with OK.</summary>
        internal static void ApplySettings(Form form)
        {
            Engine.Set("SpamTag", Find<TextBox>(form, "SpamTag").Text.Trim());
            Engine.Set("QuarantineFolder", Find<TextBox>(form, "QuarantineFolder").Text.Trim());
            Engine.Set("MoveSpam", Find<ComboBox>(form, "MoveSpam").SelectedIndex.ToString(CultureInfo.InvariantCulture));
            Engine.Set("PurgePeriod", ((int)Find<NumericUpDown>(form, "PurgePeriod").Value).ToString(CultureInfo.InvariantCulture));
            for (int i = 0; i < Flags.GetLength(0); i++)
                Engine.Set(Flags[i, 0], Find<CheckBox>(form, Flags[i, 0]).Checked ? "1" : "0");
            Engine.Save();
        }

        internal static void About()
        {
            TableLayoutPanel table;
            using (Form form = NewForm("About the anti-spam filter", out table))
            {
                Engine.Ensure();
                string info = string.Format(CultureInfo.InvariantCulture,
                    "Anti-spam filter (stand-in backend)\r\nLearnt: {0} spam and {1} clean messages\r\nBlocked senders: {2}, allowed senders: {3}\r\nNot licensed",
                    Engine.Messages[1], Engine.Messages[0], Engine.Blocked.Count, Engine.Allowed.Count);
                var label = new Label { Name = "Info", Text = info, AutoSize = true };
                table.Controls.Add(label);
                table.SetColumnSpan(label, 2);
                AddButton(form, table, "OK", DialogResult.OK);
                Backend.ShowForm(form);
            }
        }

        internal static int StartProgress(uint total)
        {
            StopProgress();
            progressBar = new ProgressBar { Name = "Progress", Maximum = (int)Math.Min(total, int.MaxValue), Width = 300 };
            progressForm = new Form
            {
                Text = "Learning",
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(8),
            };
            progressForm.Controls.Add(progressBar);
            progressForm.Show();
            progressForm.Refresh();
            return 1;
        }

        internal static int SetProgress(uint pos)
        {
            if (progressForm == null)
                return 0;
            progressBar.Value = (int)Math.Min(pos, (uint)progressBar.Maximum);
            progressForm.Refresh();
            return 1;
        }

        internal static int StopProgress()
        {
            if (progressForm == null)
                return 0;
            progressForm.Close();
            progressForm.Dispose();
            progressForm = null;
            progressBar = null;
            return 1;
        }
    }
}
