using System;
using System.ComponentModel;
using System.Globalization;

namespace ObroVik.OE
{
	/// <summary>
	/// Property-grid converter of the forms manager's Items: the toolbar control collection
	/// converter, with the label "(Forms)".
	/// </summary>
	internal class ADXXOEFormsCollectionConverter : ADXOEToolBarControlCollectionConverter
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value is System.Collections.ICollection)
			{
				return "(Forms)";
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
