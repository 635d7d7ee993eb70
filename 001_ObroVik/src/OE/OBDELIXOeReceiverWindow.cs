/*
 * A hidden child window of the desktop that routes registered custom messages to a list of
 * CustomWindowMessage handlers. It also passes audit-window commands to the forms manager. A
 * message whose ID matches any handler is claimed and never reaches default processing. While a
 * handler runs, Execute is true, and a nested matching message is answered with NoRealized instead
 * of being dispatched. After each dispatch pass, handlers flagged StopProcess are disposed and
 * removed. Dispose releases every remaining handler and destroys the window.
 */
using System;
using System.Runtime.InteropServices;
using ObroVik.Extensions;
using System.Collections;
using System.Windows.Forms;

#region OLE
namespace ObroVik.OE
{
	#region OBDELIXOeReceiverWindow
	internal class OBDELIXOeReceiverWindow : NativeWindow, IDisposable
	{
		/// <summary>
		/// Result returned for a registered message that arrives while another handler is still
		/// running.
		/// </summary>
		private const int NoRealized = 0xA;
		internal string ReceiverClassName = String.Empty;
		internal string ReceiverWindowName = String.Empty;
		private ArrayList customMessages;
		private ADXOEFormsManager _formsManager;
		private bool _execute;
		private int LastExecutedMessage;
		public OBDELIXOeReceiverWindow(string caption, ADXOEFormsManager formsManager)
		{
			_formsManager = formsManager;
			CreateParams lclCreateParams = new CreateParams();
			lclCreateParams.Parent = WindowsAPI.GetDesktopWindow();
			lclCreateParams.Style = 0x40000000;
			lclCreateParams.Caption = caption;
			this.CreateHandle(lclCreateParams);
			customMessages = new ArrayList();
			if (Handle != IntPtr.Zero)
			{
				// Class and window names are read back from the created window, up to 255
				// characters each.
				System.Text.StringBuilder lclTempStr = new System.Text.StringBuilder(255);
				WindowsAPI.GetClassName(Handle, lclTempStr, 255);
				ReceiverClassName = lclTempStr.ToString();
				WindowsAPI.GetWindowText(Handle, lclTempStr, 255);
				ReceiverWindowName = lclTempStr.ToString();
			}
			else
			{
				ReceiverClassName = String.Empty;
				ReceiverWindowName = String.Empty;
			}
		}
		protected override void WndProc(ref Message m)
		{
			// Only messages matching a handler skip base.WndProc; all others get default handling.
			if (RegisterMessage(m.Msg))
			{
				if (Execute)
				{
					m.Result = (IntPtr)NoRealized;
					return;
				}
				else
				{
					LastExecutedMessage = m.Msg;
					// The index advances only when nothing was removed, because RemoveAt shifts
					// the next handler into slot i.
					for (int i = 0; 0 <= i && i < customMessages.Count; )
					{
						// Every handler with a matching ID runs in insertion order. If several
						// match, m.Result holds the last one's value.
						if (((CustomWindowMessage)customMessages[i]).MessageID == m.Msg)
						{
							try
							{
								Execute = true;
								m.Result = ((CustomWindowMessage)customMessages[i]).ProcessMessage(m.WParam, m.LParam);
							}
							finally
							{
								// The finally clears the guard even if a handler throws, so later
								// messages are not answered with NoRealized forever.
								Execute = false;
							}
						}
						// StopProcess is checked for every handler, not only matching ones, so any
						// flagged handler is dropped on this pass.
						if (((CustomWindowMessage)customMessages[i]).StopProcess)
						{
							((CustomWindowMessage)customMessages[i]).Dispose();
							customMessages[i] = null;
							customMessages.RemoveAt(i);
						}
						else ++i;
					}
				}
			}
			else
			{
				base.WndProc(ref m);
			}
			// Runs after dispatch whether or not a handler claimed the message. With wParam
			// obdelixAuditWindowParam, lParam is marshalled as OBDELIXAuditWindowParam.
			if (m.Msg == (int)SubclassMessages.msgObdelixCommand)
			{
				if ((int)m.WParam == (int)ObdelixCommand.obdelixAuditWindowParam && _formsManager != null)
				{
					OBDELIXAuditWindowParam auditParam = (OBDELIXAuditWindowParam)Marshal.PtrToStructure(m.LParam, typeof(OBDELIXAuditWindowParam));
					_formsManager.OnProcessWindow(auditParam.itemType, auditParam.HostHandle, auditParam.Handle, auditParam.Visible);
				}
			}
		}
		/// <summary>
		/// Only the exact runtime type matches; subclasses of the given type are not counted.
		/// </summary>
		public bool Exists(System.Type customWindowMessageType)
		{
			for (int i = 0; i < customMessages.Count; i++)
				if (customMessages[i].GetType() == customWindowMessageType)
					return true;
			return false;
		}
		public void AddReceiverCustomMessage(CustomWindowMessage customWindowMessage)
		{
			// Null is ignored. Duplicates are kept, and each one runs on its message.
			if (customWindowMessage == null)
				return;

			customMessages.Add(customWindowMessage);
		}
		internal bool Execute
		{
			get { return _execute; }
			set { _execute = value; }
		}
		private bool RegisterMessage(int Msg)
		{
			bool lclResult = false;

			if (customMessages != null)
				for (int i = 0; i < customMessages.Count; i++)
				{
					if (((CustomWindowMessage)customMessages[i]).MessageID == Msg)
						lclResult = true;
				}

			return lclResult;
		}

		/// <summary>
		/// Once the list is cleared and nulled, RegisterMessage finds nothing, so any message
		/// arriving before destruction gets default handling.
		/// </summary>
		public void Dispose()
		{
			for (int i = 0; i < customMessages.Count; i++)
			{
				if (customMessages[i] != null)
					((CustomWindowMessage)customMessages[i]).Dispose();
			}
			customMessages.Clear();
			customMessages = null;
			_formsManager = null;
			WindowsAPI.DestroyWindow(Handle);
		}
	}
	#endregion
}
#endregion
