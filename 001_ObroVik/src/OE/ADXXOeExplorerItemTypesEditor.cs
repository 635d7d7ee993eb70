using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace ObroVik.OE
{
	internal partial class ADXXOeInspectorItemTypesEditor
	{
		/// <summary>
		/// For the editor of another item-types enum: the list holds the given names instead of
		/// Read and Compose, item i standing for the flag 1 &lt;&lt; i.
		/// </summary>
		protected ADXXOeInspectorItemTypesEditor(params string[] names) : this()
		{
			listBox.Items.Clear();
			listBox.Items.AddRange(names);
		}

		/// <summary>
		/// Ticks item i where flags has 1 &lt;&lt; i, drops the list down and returns the ticked
		/// flags. Without the editor service the flags come back unchanged.
		/// </summary>
		protected int DropDownFlags(IServiceProvider provider, int flags)
		{
			edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
			if (edSvc == null)
				return flags;
			for (int i = 0; i < listBox.Items.Count; i++)
				listBox.SetItemCheckState(i, (flags & (1 << i)) != 0 ? CheckState.Checked : CheckState.Unchecked);
			edSvc.DropDownControl(listBox);
			flags = 0;
			for (int i = 0; i < listBox.Items.Count; i++)
				if (listBox.GetItemCheckState(i) == CheckState.Checked) flags |= 1 << i;
			return flags;
		}
	}

	/// <summary>
	/// Drop-down editor that shows Mail as a check box and turns the tick back into
	/// ADXOEExplorerItemTypes flags.
	/// </summary>
	internal class ADXXOeExplorerItemTypesEditor : ADXXOeInspectorItemTypesEditor
	{
		public ADXXOeExplorerItemTypesEditor() : base("Mail")
		{
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				try
				{
					value = (ADXOEExplorerItemTypes) DropDownFlags(provider, (int) (ADXOEExplorerItemTypes) value);
				}
				catch (Exception ex)
				{
					// As in the inspector editor, the error is shown and the value kept.
					MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			return value;
		}
	}
}
