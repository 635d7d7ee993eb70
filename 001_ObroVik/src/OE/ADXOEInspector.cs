using System;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	///  Represents an inspector in a folder or item.
	/// </summary>
	[ComVisible(false)]
	public class ADXOEInspector: IDisposable, IWin32Window
	{
		private ADXOEApplication application;
		private ADXOEInspectors owner;
		private InspectorType inspectorType;
		private IntPtr hwndHandle = IntPtr.Zero;
		private ADXOEInspectorToolbars toolbars = null;
		private ADXOEInspectorMenubar menubar = null;
		private ADXOEItem currentItem;
        private OBDELIX_OnInspectorSend InspectorSendEvent;
        private OBDELIX_OnInspectorClose InspectorCloseEvent;
		private EventHandler InspectorActivateEvent;
		private EventHandler InspectorDeactivateEvent;

		internal ADXOEInspector(ADXOEApplication application, ADXOEInspectors owner, InspectorType inspectorType)
		{
			// The item starts with no window; the window-aware constructor attaches it afterwards.
			currentItem = new ADXOEItem(application, inspectorType, 0);
			this.application = application;
			this.owner = owner;
			this.inspectorType = inspectorType;
			toolbars = new ADXOEInspectorToolbars(application);
			toolbars.Inspector = this;
			menubar = new ADXOEInspectorMenubar(application);
			menubar.Inspector = this;

			// Builds the fixed top-level menu in this order; the cloning loop in the other
			// constructor relies on these positions.
			ADXOEMenuItem item = new ADXOEMenuItem();
			item.Caption = "File";
			menubar.Controls.Add(item);
			item = new ADXOEMenuItem();
			item.Caption = "Edit";
			menubar.Controls.Add(item);
			item = new ADXOEMenuItem();
			item.Caption = "View";
			menubar.Controls.Add(item);
			item = new ADXOEMenuItem();
			item.Caption = "Insert";
			menubar.Controls.Add(item);
			item = new ADXOEMenuItem();
			item.Caption = "Format";
			menubar.Controls.Add(item);
			item = new ADXOEMenuItem();
			item.Caption = "Tools";
			menubar.Controls.Add(item);
			item = new ADXOEMenuItem();
			item.Caption = "Message";
			menubar.Controls.Add(item);
			item = new ADXOEMenuItem();
			item.Caption = "Help";
			menubar.Controls.Add(item);
		}

		internal ADXOEInspector(ADXOEApplication application, ADXOEInspectors owner, IOEMsgWnd oeWindow, InspectorType inspectorType): this(application, owner, inspectorType)
		{
			currentItem.oeWindow = oeWindow;
			if (currentItem.oeWindow != null)
			{
				// The window ID becomes the handle. While no window is attached, the handle stays
				// zero, and every geometry, Activate and Close member turns into a no-op or
				// returns 0.
				hwndHandle = (IntPtr) currentItem.oeWindow.GetID();
			}

			System.ComponentModel.IContainer container = this.application.AddinModule.GetContainer();
			for (int i = 0; i < container.Components.Count; i++)
			{
				// The flag test keeps a template only when every bit of this inspector's type is
				// set in the template's type. For example, type 2 matches a template of type 3 (2
				// & 3 == 2), but a template of type 1 does not match (2 & 1 == 0).
				if (container.Components[i] is ADXOEInspectorToolbar && ((int) this.Type & (int) (container.Components[i] as ADXOEInspectorToolbar).Type) == (int) this.Type)
				{
					// clone toolbar
					toolbars.Add((container.Components[i] as ADXOEInspectorToolbar).Clone(toolbars));
				}
				if (container.Components[i] is ADXOEInspectorMenubar)
				{
					ADXOEInspectorMenubar mainmenu = (container.Components[i] as ADXOEInspectorMenubar);
					if (((int) this.Type & (int) mainmenu.Type) == (int) this.Type)
					{
						// clone menubar
						for (int j = 0; j < mainmenu.Controls.Count && j < menubar.Controls.Count; j++)
						{
							if (mainmenu.Controls[j].Controls.Count > 0)
							{
								// Assumes the template menubar's top-level items line up one to
								// one with the eight built-in items added by the first
								// constructor. Template items past the last built-in item are
								// skipped. Only the children are copied;
								// the top-level captions stay as built here.
								BuildLocalMenuBar(mainmenu.Controls[j].Controls, menubar.Controls[j].Controls);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Copies each source item into dst through the ADXOEMenuItem copy constructor and appends
		/// it after any items dst already holds.
		/// </summary>
		private void BuildLocalMenuBar(ADXOEMenuItemCollection src, ADXOEMenuItemCollection dst)
		{
			for (int i = 0; i < src.Count; i++)
			{
				dst.Add(new ADXOEMenuItem(src[i]));
			}
		}

		public void Dispose()
		{
			if (toolbars != null)
			{
				toolbars.Dispose();
				toolbars = null;
			}
			if (menubar != null)
			{
				menubar.Dispose();
				menubar = null;
			}
			// The COM window is released before currentItem is disposed, and the field is cleared
			// so later code never touches a released object.
			if (currentItem != null && currentItem.oeWindow != null)
			{
				Marshal.ReleaseComObject(currentItem.oeWindow);
				currentItem.oeWindow = null;
			}
			if (currentItem != null)
			{
				currentItem.Dispose();
				currentItem = null;
			}
			application = null;
			if (owner != null)
			{
				// Index is read while owner is still set; once owner is cleared, Index returns -1
				// and nothing could be removed. An inspector that is already absent has Index 0,
				// so Remove(0) would ask the inner list for position -1.
				owner.Remove(this.Index);
			}
			owner = null;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gets the current item in the inspector.
		/// </summary>
		public ADXOEItem CurrentItem
		{
			get {return currentItem;}
		}

		/// <summary>
		/// Occurs when the user selects the Send action using the user interface or programmatically.
		/// </summary>
		[Description("Occurs when the user selects the Send action using the user interface or programmatically.")]
		public event OBDELIX_OnInspectorSend InspectorSend
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {InspectorSendEvent += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {InspectorSendEvent -= value;}
		}

		/// <summary>
		/// Occurs when the user closes the inspector using the user interface or programmatically.
		/// </summary>
		[Description("Occurs when the user closes the inspector using the user interface or programmatically.")]
		public event OBDELIX_OnInspectorClose InspectorClose
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {InspectorCloseEvent += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {InspectorCloseEvent -= value;}
		}

		/// <summary>
		/// Occurs when an inspector becomes the active window, either as a result of user action or through program code.
		/// </summary>
		[Description("Occurs when an inspector becomes the active window, either as a result of user action or through program code.")]
		public event EventHandler InspectorActivate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {InspectorActivateEvent += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {InspectorActivateEvent -= value;}
		}

		/// <summary>
		/// Occurs when an inspector stops being the active window, either as a result of user action or through program code.
		/// </summary>
		[Description("Occurs when an inspector stops being the active window, either as a result of user action or through program code.")]
		public event EventHandler InspectorDeactivate
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {InspectorDeactivateEvent += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {InspectorDeactivateEvent -= value;}
		}

		/// <summary>
		/// Gets a ADXOEApplication object
		/// </summary>
		public ADXOEApplication Application
		{
			get {return application;}
		}

		/// <summary>
		/// Gets the collection of all open inspectors.
		/// </summary>
		public ADXOEInspectors OwnerCollection
		{
			get {return owner;}
		}

		/// <summary>
		/// Gets the type of the inspector.
		/// </summary>
		public InspectorType Type
		{
			get {return inspectorType;}
		}

		/// <summary>
		/// Gets the handle of the inspector's window.
		/// </summary>
		public IntPtr Handle
		{
			get {return hwndHandle;}
		}

		/// <summary>
		/// Gets the collection of toolbars in the inspector. 
		/// </summary>
		public ADXOEInspectorToolbars Toolbars
		{
			get {return toolbars;}
		}

		/// <summary>
		/// Gets the collection of menus in the inspector.  
		/// </summary>
		public ADXOEInspectorMenubar Menubar
		{
			get {return menubar;}
		}

		/// <summary>
		/// Gets and sets the distance between the left edge of the observed window and the left edge of the screen.
		/// </summary>
		public int Left
		{
			get
			{
				if (hwndHandle != (IntPtr) 0)
				{
					Win32API.RECT rcWindow = new Win32API.RECT();
					Win32API.GetWindowRect(hwndHandle, out rcWindow);
					return rcWindow.Left;
				}
				return 0;
			}
			set
			{
				if (hwndHandle != (IntPtr) 0)
				{
					Win32API.RECT rcWindow = new Win32API.RECT();
					Win32API.GetWindowRect(hwndHandle, out rcWindow);
					// Reads the current rectangle so the other coordinate stays where it is. The
					// size flag makes the 0, 0 width and height arguments ignored.
					Win32API.SetWindowPos(hwndHandle, (IntPtr) 0, value, rcWindow.Top, 0, 0, 
						Win32API.SWP_NOZORDER | Win32API.SWP_NOSIZE | Win32API.SWP_NOACTIVATE);
				}
			}
		}

		/// <summary>
		/// Gets and sets the distance between the top edge of the observed window and the top edge of the screen.
		/// </summary>
		public int Top
		{
			get
			{
				if (hwndHandle != (IntPtr) 0)
				{
					Win32API.RECT rcWindow = new Win32API.RECT();
					Win32API.GetWindowRect(hwndHandle, out rcWindow);
					return rcWindow.Top;
				}
				return 0;
			}
			set
			{
				if (hwndHandle != (IntPtr) 0)
				{
					Win32API.RECT rcWindow = new Win32API.RECT();
					Win32API.GetWindowRect(hwndHandle, out rcWindow);
					Win32API.SetWindowPos(hwndHandle, (IntPtr) 0, rcWindow.Left, value, 0, 0, 
						Win32API.SWP_NOZORDER | Win32API.SWP_NOSIZE | Win32API.SWP_NOACTIVATE);
				}
			}
		}

		/// <summary>
		/// Gets and sets the height of the observed window.
		/// </summary>
		public int Height
		{
			get
			{
				if (hwndHandle != (IntPtr) 0)
				{
					Win32API.RECT rcWindow = new Win32API.RECT();
					Win32API.GetWindowRect(hwndHandle, out rcWindow);
					return rcWindow.Height;
				}
				return 0;
			}
			set
			{
				if (hwndHandle != (IntPtr) 0)
				{
					Win32API.RECT rcWindow = new Win32API.RECT();
					Win32API.GetWindowRect(hwndHandle, out rcWindow);
					// With the move flag set, the 0, 0 position arguments are ignored and only the
					// size changes.
					Win32API.SetWindowPos(hwndHandle, (IntPtr) 0, 0, 0, rcWindow.Width, value, 
						Win32API.SWP_NOZORDER | Win32API.SWP_NOMOVE | Win32API.SWP_NOACTIVATE);
				}
			}
		}

		/// <summary>
		/// Gets and sets the width of the observed window.
		/// </summary>
		public int Width
		{
			get
			{
				if (hwndHandle != (IntPtr) 0)
				{
					Win32API.RECT rcWindow = new Win32API.RECT();
					Win32API.GetWindowRect(hwndHandle, out rcWindow);
					return rcWindow.Width;
				}
				return 0;
			}
			set
			{
				if (hwndHandle != (IntPtr) 0)
				{
					Win32API.RECT rcWindow = new Win32API.RECT();
					Win32API.GetWindowRect(hwndHandle, out rcWindow);
					Win32API.SetWindowPos(hwndHandle, (IntPtr) 0, 0, 0, value, rcWindow.Height, 
						Win32API.SWP_NOZORDER | Win32API.SWP_NOMOVE | Win32API.SWP_NOACTIVATE);
				}
			}
		}

		/// <summary>
		/// Gets the index position of the inspector in the collection.
		/// </summary>
		public int Index
		{
			get
			{
				if (owner != null)
				{
					return owner.IndexOf(this);
				}
				return -1;
			}
		}

		/// <summary>
		/// Activates the current inspector window.
		/// </summary>
		public void Activate()
		{
			if (this.Handle != (IntPtr) 0)
			{
				Win32API.SetActiveWindow(this.Handle);
			}
		}
		
		/// <summary>
		/// Closes the current inspector window.
		/// </summary>
		public void Close()
		{
			if (this.Handle != (IntPtr) 0)
			{
				// Posts the close message without waiting, so the window may still exist when this
				// method returns.
				Win32API.PostMessage(this.Handle, Win32API.WM_CLOSE, (IntPtr) 0, (IntPtr) 0);
			}
		}

		/// <summary>
		/// Handlers share one args object, so any handler may set Cancel and a later handler may
		/// clear it. Only the final value decides. An exception from a directly attached handler is
		/// reported through DoError and does not stop the ADXOEEvents components from running.
		/// </summary>
		internal void DoInspectorSend()
		{
			ADXOEInspectorEventArgs args = new ADXOEInspectorEventArgs();
			
			if (InspectorSendEvent != null)
			{
				try {InspectorSendEvent(this, args);} 
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}

			System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
			if (container != null)
			{
				for (int idx = 0; idx < container.Components.Count; idx++)
				{
					if (container.Components[idx] is ADXOEEvents)
					{
						(container.Components[idx] as ADXOEEvents).DoInspectorSend(this, args); 
					}
				}
			}
			// Cancelling is done on the message window itself, after every listener has run.
			if (args.Cancel)
			{
				currentItem.oeWindow.CancelSend();
			}
		}

		/// <summary>
		/// Raises the close event to direct subscribers first, then to each ADXOEEvents component
		/// in the container. Nothing here can cancel the close.
		/// </summary>
		internal void DoInspectorClose()
		{
			if (InspectorCloseEvent != null)
			{
				try {InspectorCloseEvent(this);} 
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}

			System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
			if (container != null)
			{
				for (int idx = 0; idx < container.Components.Count; idx++)
				{
					if (container.Components[idx] is ADXOEEvents)
					{
						(container.Components[idx] as ADXOEEvents).DoInspectorClose(this); 
					}
				}
			}
		}

		internal void DoInspectorActivate()
		{
			if (InspectorActivateEvent != null)
			{
				try{InspectorActivateEvent(this, EventArgs.Empty);} 	
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}

			System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
			if (container != null)
			{
				for (int idx = 0; idx < container.Components.Count; idx++)
				{
					if (container.Components[idx] is ADXOEEvents)
					{
						(container.Components[idx] as ADXOEEvents).DoInspectorActivate(this); 
					}
				}
			}
		}

		internal void DoInspectorDeactivate()
		{
			if (InspectorDeactivateEvent != null)
			{
				try{InspectorDeactivateEvent(this, EventArgs.Empty);} 	
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}     

			System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
			if (container != null)
			{
				for (int idx = 0; idx < container.Components.Count; idx++)
				{
					if (container.Components[idx] is ADXOEEvents)
					{
						(container.Components[idx] as ADXOEEvents).DoInspectorDeactivate(this); 
					}
				}
			}
		}

	}

	/// <summary>
	///  Represents the situation in which an inspector for an item or folder is about to be sent or closed.
	/// </summary>
	[ComVisible(false)]
	public class ADXOEInspectorEventArgs: EventArgs
	{
		private bool cancel;

		internal ADXOEInspectorEventArgs()
		{
		}

		/// <summary>
		/// Determines whether the action should be canceled.
		/// </summary>
		public bool Cancel
		{
			get
			{
				return cancel;
			}
			set
			{
				cancel = value;
			}
		}
	}

	/// <summary>
	///  Represents inspectors for all opened items. 
	/// </summary>
	[ComVisible(false)]
	public class ADXOEInspectors: System.Collections.ReadOnlyCollectionBase, IDisposable
	{
		private ADXOEApplication application;
        private OBDELIX_OnNewInspector OnNewInspectorDelegate;

		internal ADXOEInspectors(ADXOEApplication application)
		{
			this.application = application;
		}

		public void Dispose()
		{
			// Walks from the last inspector down to the first because each inspector's Dispose
			// removes itself from this collection. Walking upward would shift the remaining items
			// and skip every other one.
			for (int idx = this.Count; idx >= 1; idx--)
			{
				this[idx].Dispose();
			}
			application = null;
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Gets a ADXOEInspector object that represents the active inspector. 
		/// </summary>
		public ADXOEInspector ActiveInspector
		{
			get
			{
				if (this.Count > 0)
				{	
					for(int i = 1; i <= this.Count; i++)
					{
						// Matches on the handle recorded as last active in the add-in module.
						// Returns null when no open inspector has that handle.
						if (this[i].Handle == (IntPtr)Application.AddinModule.LastActiveInspector)
						{
							return this[i];
						}
					}
				}
				return null; 
			}
		}

		/// <summary>
		/// Gets the creator of the object. 
		/// </summary>
		public ADXOEApplication Application
		{
			get {return application;}
		}

		/// <summary>
		/// Gets a ADXOEInspector object by index.
		/// </summary>
		public ADXOEInspector this[int index]
		{
			// Positions are 1-based: index 1 maps to InnerList[0]. Passing 0 or Count + 1 throws
			// from the inner list.
			get {return (ADXOEInspector)InnerList[index - 1];}
		}

		/// <summary>
		/// Occurs in response to the opening of an inspector for an item or folder.
		/// </summary>
		public event OBDELIX_OnNewInspector NewInspector
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {OnNewInspectorDelegate += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {OnNewInspectorDelegate -= value;}
		}

		internal ADXOEInspector Add(IOEMsgWnd oeWindow, InspectorType inspType)
		{
			ADXOEInspector newInspector = new ADXOEInspector(application, this, oeWindow, inspType);
			InnerList.Add(newInspector);
			return newInspector;
		}

		internal int IndexOf(ADXOEInspector item)
		{
			// Returns a 1-based position, so a missing inspector yields 0 rather than -1. Callers
			// that test for "not found" must compare with 0.
			return InnerList.IndexOf(item) + 1;
		}

		/// <summary>
		/// Finds an inspector by its window ID, not by position. Returns null when none matches.
		/// </summary>
		internal ADXOEInspector IndexOf(int windowID)
		{
			for(int i = 1; i <= this.Count; i++)
			{
				if (this[i].Handle == (IntPtr) windowID)
				{
					return this[i];
				}
			}
			return null;
		}

		internal void Remove(int index)
		{
			InnerList.RemoveAt(index - 1);
		}

		/// <summary>
		/// Subscribers hear about the new inspector first. The inspector is then activated, and
		/// only after that is it recorded as the last active one, so ActiveInspector does not
		/// return it while the activate handlers are running.
		/// </summary>
		internal void DoNewInspector(ADXOEInspector inspector)
		{
			if (OnNewInspectorDelegate != null)
			{
				try {OnNewInspectorDelegate(this, inspector);}
				catch (Exception e) {Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
			}

			System.ComponentModel.IContainer container = application.AddinModule.GetContainer();
			if (container != null)
			{
				for (int idx = 0; idx < container.Components.Count; idx++)
				{
					if (container.Components[idx] is ADXOEEvents)
					{
						(container.Components[idx] as ADXOEEvents).DoNewInspector(this, inspector); 
					}
				}
			}
			inspector.DoInspectorActivate();
			application.AddinModule.LastActiveInspector = inspector.Handle;
		}
	}

	/// <summary>
	///  Representing the Globals class.
	/// </summary>
	internal class Globals
	{
		/// <summary>
		/// Convert.ToInt32 gives 1 for true and 0 for false.
		/// </summary>
		public static int True = Convert.ToInt32(true);
		public static int False = Convert.ToInt32(false);
		public static System.Globalization.CultureInfo OBDELIXCultureInfo = System.Globalization.CultureInfo.InvariantCulture;
		public Globals()
		{
		}

		/// <summary>
		/// Case-insensitive comparison under the invariant culture, so results do not depend on the
		/// user's locale.
		/// </summary>
		public static bool CompareOBDELIXStrings(string str1, string str2)
		{
			if (String.Compare(str1, str2, true, OBDELIXCultureInfo) == 0)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Returns -1 when str is not found, and 0 when str is empty.
		/// </summary>
		public static int IndexOfOBDELIXString(string source, string str)
		{
			return OBDELIXCultureInfo.CompareInfo.IndexOf(source, str, System.Globalization.CompareOptions.IgnoreCase);
		}

		public static string ToLowerOBDELIXString(string source)
		{
			return source.ToLower(OBDELIXCultureInfo);
		}
	}

	/// <summary>
	///  Represents the event context for an error.
	/// </summary>
	[ComVisible(false)]
	public class ADXOEErrorEventArgs: EventArgs 
	{
		private bool handled;
		private Exception error;

		internal ADXOEErrorEventArgs(Exception e)
		{
			handled = false;
			error = e;
		}

		/// <summary>
		/// Determines whether the error was handled.
		/// </summary>
		public bool Handled
		{
			get {return handled;}
			set {handled = value;}
		}

		/// <summary>
		/// Gets an error was occured. 
		/// </summary>
		public Exception OBDELIXError
		{
			get {return error;}
		}
	}
}
