using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace ObroVik.OE
{
	/// <summary>
	/// Drop-down editor of a forms item's FormClassName: lists the full names of the ADXOEForm
	/// classes the designer's type discovery finds, and the clicked one becomes the value.
	/// </summary>
	internal class ADXOEProgIdEditor : UITypeEditor
	{
		private IWindowsFormsEditorService edSvc;
		private ListBox listBox;

		public ADXOEProgIdEditor()
		{
			listBox = new ListBox();
			listBox.BorderStyle = BorderStyle.None;
			listBox.Sorted = true;
			listBox.Click += new EventHandler(ListBoxClick);
		}

		/// <summary>
		/// The value is returned unchanged when there is no context, instance, provider, editor
		/// service or type discovery service, when nothing is picked, or when an error is shown.
		/// ADXOEForm itself and abstract classes are not listed.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if ((context != null) && (context.Instance != null) && (provider != null))
			{
				try
				{
					edSvc = (IWindowsFormsEditorService) provider.GetService(typeof(IWindowsFormsEditorService));
					ITypeDiscoveryService discovery = (ITypeDiscoveryService) provider.GetService(typeof(ITypeDiscoveryService));
					if (edSvc != null && discovery != null)
					{
						listBox.Items.Clear();
						foreach (Type type in discovery.GetTypes(typeof(ADXOEForm), false))
						{
							if (type != typeof(ADXOEForm) && !type.IsAbstract && typeof(ADXOEForm).IsAssignableFrom(type)
								&& !listBox.Items.Contains(type.FullName))
								listBox.Items.Add(type.FullName);
						}
						listBox.SelectedItem = value;
						edSvc.DropDownControl(listBox);
						if (listBox.SelectedItem != null)
							value = listBox.SelectedItem;
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
			return value;
		}

		/// <summary>
		/// A click picks the name and closes the list.
		/// </summary>
		private void ListBoxClick(object sender, EventArgs e)
		{
			if (edSvc != null)
				edSvc.CloseDropDown();
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context != null) && (context.Instance != null))
				return UITypeEditorEditStyle.DropDown;

			return base.GetEditStyle(context);
		}
	}
}
