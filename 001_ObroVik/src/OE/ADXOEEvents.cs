using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ObroVik.OE
{
	/// <summary>
	/// Application-level events. Every ADXOEEvents in the add-in module's container gets each
	/// explorer, inspector and new-mail event, after the object's own handlers. A handler's
	/// exception goes to the add-in module's DoError and does not stop the other components.
	/// </summary>
	[ComVisible(false), ToolboxItem(false), DesignTimeVisible(true)]
	public class ADXOEEvents : Component
	{
		public ADXOEEvents(IContainer container)
		{
			container.Add(this);
		}

		public ADXOEEvents()
		{
		}

		[Description("Occurs when an explorer becomes the active window.")]
		public event EventHandler ExplorerActivate;
		[Description("Occurs when an explorer stops being the active window.")]
		public event EventHandler ExplorerDeactivate;
		[Description("Occurs when an inspector becomes the active window.")]
		public event EventHandler InspectorActivate;
		[Description("Occurs when an inspector stops being the active window.")]
		public event EventHandler InspectorDeactivate;
		[Description("Occurs when the explorer goes to a new folder.")]
		public event OBDELIX_OnFolderSwitch FolderSwitch;
		[Description("Occurs when an inspector is closed.")]
		public event OBDELIX_OnInspectorClose InspectorClose;
		[Description("Occurs when the user sends the item of an inspector.")]
		public event OBDELIX_OnInspectorSend InspectorSend;
		[Description("Occurs when an inspector is opened.")]
		public event OBDELIX_OnNewInspector NewInspector;
		[Description("Occurs when a new message arrives.")]
		public event OBDELIX_OnNewMail NewMail;
		[Description("Occurs when the selection of the explorer changes.")]
		public event OBDELIX_OnSelectionChange SelectionChange;

		internal void DoExplorerActivate(ADXOEExplorer explorer)
		{
			if (ExplorerActivate != null)
				try {ExplorerActivate(explorer, EventArgs.Empty);}
				catch (Exception e) {explorer.Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}

		internal void DoExplorerDeactivate(ADXOEExplorer explorer)
		{
			if (ExplorerDeactivate != null)
				try {ExplorerDeactivate(explorer, EventArgs.Empty);}
				catch (Exception e) {explorer.Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}

		internal void DoFolderSwitch(ADXOEExplorer explorer)
		{
			if (FolderSwitch != null)
				try {FolderSwitch(explorer);}
				catch (Exception e) {explorer.Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}

		internal void DoSelectionChange(ADXOEExplorer explorer)
		{
			if (SelectionChange != null)
				try {SelectionChange(explorer);}
				catch (Exception e) {explorer.Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}

		internal void DoInspectorActivate(ADXOEInspector inspector)
		{
			if (InspectorActivate != null)
				try {InspectorActivate(inspector, EventArgs.Empty);}
				catch (Exception e) {inspector.Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}

		internal void DoInspectorDeactivate(ADXOEInspector inspector)
		{
			if (InspectorDeactivate != null)
				try {InspectorDeactivate(inspector, EventArgs.Empty);}
				catch (Exception e) {inspector.Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}

		internal void DoInspectorClose(ADXOEInspector inspector)
		{
			if (InspectorClose != null)
				try {InspectorClose(inspector);}
				catch (Exception e) {inspector.Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}

		/// <summary>
		/// The args are shared with the inspector's own handlers; setting Cancel cancels the send.
		/// </summary>
		internal void DoInspectorSend(ADXOEInspector inspector, ADXOEInspectorEventArgs args)
		{
			if (InspectorSend != null)
				try {InspectorSend(inspector, args);}
				catch (Exception e) {inspector.Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}

		/// <summary>
		/// The sender is the inspectors collection, as for its own NewInspector event.
		/// </summary>
		internal void DoNewInspector(ADXOEInspectors inspectors, ADXOEInspector inspector)
		{
			if (NewInspector != null)
				try {NewInspector(inspectors, inspector);}
				catch (Exception e) {inspectors.Application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}

		internal void DoNewMail(ADXOEApplication application, ADXOEMailItem item)
		{
			if (NewMail != null)
				try {NewMail(item);}
				catch (Exception e) {application.AddinModule.DoError(this, ADXOEExternalException.Wrap(e));}
		}
	}
}
