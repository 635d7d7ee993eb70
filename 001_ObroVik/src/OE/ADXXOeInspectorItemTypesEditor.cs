/*
 * Property-grid drop-down editor for ADXOEInspectorItemTypes flags. A CheckedListBox built once in
 * the constructor lists Read and Compose. EditValue checks the boxes from the current flags and
 * shows the list; once it closes, the value is rebuilt from the checked boxes.
 */
using System;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace ObroVik.OE
{
	internal partial class ADXXOeInspectorItemTypesEditor : UITypeEditor 
	{
		private IWindowsFormsEditorService edSvc;
		private System.Windows.Forms.CheckedListBox listBox;

		public ADXXOeInspectorItemTypesEditor()
		{
			listBox = new System.Windows.Forms.CheckedListBox();

			listBox.BorderStyle = System.Windows.Forms.BorderStyle.None; 
			listBox.BeginUpdate();
			// The item order is fixed: index 0 is Read and index 1 is Compose, and EditValue
			// relies on it.
			listBox.Items.Add("Read");
			listBox.Items.Add("Compose");

			listBox.EndUpdate();
			listBox.Height = 290;
			listBox.Width = 170;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null)) 
			{
				try 
				{
					edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
					
					if (edSvc != null) 
					{
						// A value of another type makes this cast throw; the error goes to the
						// message box and the value comes back unchanged.
						ADXOEInspectorItemTypes ess = (ADXOEInspectorItemTypes) value;
						listBox.SetItemCheckState(0, (ADXOEInspectorItemTypes.Read & ess) == ADXOEInspectorItemTypes.Read ? CheckState.Checked : CheckState.Unchecked );
						listBox.SetItemCheckState(1, (ADXOEInspectorItemTypes.Compose & ess) == ADXOEInspectorItemTypes.Compose ? CheckState.Checked : CheckState.Unchecked );
						// Blocks until the drop-down closes.
						edSvc.DropDownControl(listBox);

						// Rebuilt from Unknown: with Read and Compose set, unchecking Compose
						// yields Read, and with both unchecked the result is Unknown.
						ess = ADXOEInspectorItemTypes.Unknown;
						if (listBox.GetItemCheckState(0) == CheckState.Checked) ess |= ADXOEInspectorItemTypes.Read;
						if (listBox.GetItemCheckState(1) == CheckState.Checked) ess |= ADXOEInspectorItemTypes.Compose;

						value = ess;
					}
				}
				catch (Exception ex) 
				{
					MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			return value;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context instance the base style is used, so no drop-down is offered.
			if ((context != null) && (context.Instance != null))
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle (context);
		}
	}
}
