namespace ObroVik.OE
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// Converts an item-types flags enum into the names of its set flags, joined by ';', and back,
	/// by the rules of ADXOEToolbarTypeConvertor; the enum's zero name (Unknown) stands for no flag.
	/// </summary>
	internal class OBDELIXOeItemTypesConvertor : ADXOEToolbarTypeConvertor
	{
		private Type enumType;

		protected OBDELIXOeItemTypesConvertor(Type enumType)
		{
			this.enumType = enumType;
		}

		/// <summary>
		/// Unlike ADXOEToolbarTypeConvertor it converts the value given, so no context is needed.
		/// For example, Read | Compose yields "Read;Compose", and no flag yields "Unknown".
		/// </summary>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				int flags = Convert.ToInt32(value);
				string result = string.Empty;
				foreach (object flag in Enum.GetValues(enumType))
				{
					int bit = Convert.ToInt32(flag);
					if (bit != 0 && (flags & bit) == bit)
						result += (result.Length > 0 ? ";" : string.Empty) + Enum.GetName(enumType, flag);
				}
				return result.Length > 0 ? result : Enum.GetName(enumType, 0);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Tokens are trimmed and compared without case; unknown and empty ones are ignored, so
		/// "compose; x" gives Compose, and a string with no match gives Unknown.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				int result = 0;
				foreach (string token in ((string)value).Split(';'))
				{
					foreach (object flag in Enum.GetValues(enumType))
					{
						if (Globals.CompareOBDELIXStrings(token.Trim(), Enum.GetName(enumType, flag)))
						{
							result |= Convert.ToInt32(flag);
						}
					}
				}
				return Enum.ToObject(enumType, result);
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Converts ADXOEExplorerItemTypes into "Mail" or "Unknown" and back.
	/// </summary>
	internal class OBDELIXOeExplorerItemTypesConvertor : OBDELIXOeItemTypesConvertor
	{
		public OBDELIXOeExplorerItemTypesConvertor() : base(typeof(ADXOEExplorerItemTypes)) {}
	}

	/// <summary>
	/// Converts ADXOEInspectorItemTypes into "Read", "Compose", "Read;Compose" or "Unknown" and
	/// back.
	/// </summary>
	internal class OBDELIXOeInspectorItemTypesConvertor : OBDELIXOeItemTypesConvertor
	{
		public OBDELIXOeInspectorItemTypesConvertor() : base(typeof(ADXOEInspectorItemTypes)) {}
	}
}
