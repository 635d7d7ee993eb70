// Stand-in for the mail client: a message window. A read window shows a stored message; a compose
// window takes To, CC, Subject and the body, and has a Send button. Its menu bar and the add-ins'
// message-window toolbars sit at its top.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MimeKit;
using ObroVik.OE;
using Stubs;

namespace MailHost
{
    internal class MsgWindow : Form, IHostWindow
    {
        /// <summary>The menus of the menu bar, by index.</summary>
        internal static readonly string[] MenuNames = { "&File", "&Edit", "&View", "&Tools", "&Message", "&Help" };

        internal readonly int Id;   // the window's handle, as the client's message windows have it
        internal readonly tagWNDSTYLE Style;
        internal readonly ConnectionPoints Points = new ConnectionPoints(typeof(IOEMsgWndEvents));
        // The copies of the message-window toolbars and of their buttons.
        internal readonly List<UiState> Toolbars = new List<UiState>(), Buttons = new List<UiState>();
        // The menu bar, its menus by index and the items on them.
        internal readonly MenuStrip MenuBar = new MenuStrip();
        internal readonly List<UiState> Menus = new List<UiState>(), Items = new List<UiState>();
        internal readonly TextBox To = new TextBox { Dock = DockStyle.Top }, Cc = new TextBox { Dock = DockStyle.Top }, Subject = new TextBox { Dock = DockStyle.Top };
        internal readonly TextBox Body = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both };
        internal bool Html;         // the body was given as HTML
        internal bool Cancelled;    // an add-in called CancelSend while Send was being handled
        readonly string html;       // a read window's HTML body, when its message has one

        internal event Action SendClicked;

        /// <summary>A read window on message, or a compose window when message is null.</summary>
        internal MsgWindow(tagWNDSTYLE style, MimeMessage message)
        {
            Style = style;
            Text = message == null ? "New Message" : message.Subject ?? "";
            ClientSize = new System.Drawing.Size(600, 420);
            foreach (string menu in MenuNames)
                MenuBar.Items.Add(new ToolStripMenuItem(menu));
            MainMenuStrip = MenuBar;
            // Docked last to first: the menu bar and the toolbars (added later), the fields, the Send
            // button, the body (held by the document host, laid out in the room left).
            Controls.Add(new Pane(null) { Dock = DockStyle.Fill }.Arrange(0, new Pane("ME_DocHost", Body)));
            if (message == null)
            {
                var send = new Button { Text = "Send", Dock = DockStyle.Bottom };
                send.Click += (s, e) => SendClicked?.Invoke();
                Controls.Add(send);
            }
            foreach (var field in new[] { Tuple.Create("Subject:", Subject), Tuple.Create("CC:", Cc), Tuple.Create("To:", To) })
            {
                Controls.Add(field.Item2);
                Controls.Add(new Label { Text = field.Item1, Dock = DockStyle.Top, Height = 16 });
                field.Item2.ReadOnly = message != null;
            }
            if (message != null)
            {
                To.Text = message.To.ToString();
                Cc.Text = message.Cc.ToString();
                Subject.Text = message.Subject ?? "";
                Body.Text = message.TextBody ?? message.HtmlBody ?? "";
                html = message.HtmlBody;
                Body.ReadOnly = true;
            }
            Id = (int)Handle;
        }

        public string ClassName => "ATH_Note";
        protected override void WndProc(ref System.Windows.Forms.Message m) => User32.Receive(this, ref m);
        void IHostWindow.OwnWndProc(ref System.Windows.Forms.Message m) => base.WndProc(ref m);

        /// <summary>
        /// The content of the body as HTML: a read window's HTML body (within its body element),
        /// what SetBodyHTML set, or else the text, encoded.
        /// </summary>
        internal string HtmlBody
        {
            get
            {
                if (html == null)
                    return Html ? Body.Text : WebUtility.HtmlEncode(Body.Text);
                Match body = Regex.Match(html, "<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return body.Success ? body.Groups[1].Value : html;
            }
        }

        /// <summary>The message the fields make, from the account.</summary>
        internal MimeMessage Compose()
        {
            var message = new MimeMessage();
            message.From.Add(MailboxAddress.Parse(HostForm.Account));
            InternetAddressList list;
            if (InternetAddressList.TryParse(To.Text.Replace(';', ','), out list))
                message.To.AddRange(list);
            if (InternetAddressList.TryParse(Cc.Text.Replace(';', ','), out list))
                message.Cc.AddRange(list);
            message.Subject = Subject.Text;
            message.Date = DateTimeOffset.Now;
            message.Body = new TextPart(Html ? "html" : "plain") { Text = Body.Text };
            return message;
        }
    }
}
