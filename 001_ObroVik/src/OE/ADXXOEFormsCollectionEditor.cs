using System;
using System.ComponentModel.Design;

namespace ObroVik.OE
{
	/// <summary>
	/// Designer collection editor of the forms manager's Items: the toolbar control collection
	/// editor's form, making ADXOEFormsCollectionItem objects.
	/// </summary>
	internal class ADXXOEFormsCollectionEditor : ADXOEToolBarControlCollectionEditor
	{
		public ADXXOEFormsCollectionEditor(Type type)
			: base(type)
		{
		}
		protected override Type[] CreateNewItemTypes()
		{
			return new Type[] { typeof(ADXOEFormsCollectionItem) };
		}
		protected override CollectionForm CreateCollectionForm()
		{
			CollectionForm form = base.CreateCollectionForm();
			form.Text = "ADXOEFormsCollection Collection Editor";
			return form;
		}
	}
}
