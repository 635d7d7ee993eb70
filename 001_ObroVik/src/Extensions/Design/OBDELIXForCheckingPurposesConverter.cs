using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Globalization;

namespace ObroVik.Extensions.Design
{
	/// <summary>
	/// String converter of a class name typed in the property grid. The text is trimmed and checked
	/// to be a class name (identifiers joined by '.' or '+'), so a mistyped name is refused when it
	/// is entered rather than when the class is created. An empty name is allowed.
	/// </summary>
	internal class OBDELIXForCheckingPurposesConverter : StringConverter
	{
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string name = ((string)value).Trim();
				if (name.Length > 0)
				{
					foreach (string part in name.Split('.', '+'))
					{
						if (!CodeGenerator.IsValidLanguageIndependentIdentifier(part))
							throw new ArgumentException("'" + name + "' is not a valid class name.");
					}
				}
				return name;
			}
			return base.ConvertFrom(context, culture, value);
		}
	}
}
