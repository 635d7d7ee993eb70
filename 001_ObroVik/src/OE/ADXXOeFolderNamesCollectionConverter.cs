using System;
using System.ComponentModel;
using System.Globalization;

namespace ObroVik.OE
{
	/// <summary>
	/// Property-grid converter of a forms item's FolderNames: the toolbar control collection
	/// converter, with the label "(Folders)".
	/// </summary>
	internal class ADXXOeFolderNamesCollectionConverter : ADXOEToolBarControlCollectionConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is System.Collections.ICollection)
			{
				return "(Folders)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
