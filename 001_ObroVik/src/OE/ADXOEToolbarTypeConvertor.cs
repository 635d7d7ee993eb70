/*
 * Converts InspectorBarType flags to and from the semicolon-separated text shown in the property
 * grid, such as "MailRead;MailCompose", and shows "Unspecified" when neither flag is set;
 * ADXOEInspectorToolbar.Type uses it together with ADXOEToolbarTypeEditor.
 */
namespace ObroVik.OE
{
  using System;
  using System.ComponentModel;
  using System.Globalization;

	/// <summary>
	/// Converts string representation of InspectorBarType into InspectorBarType and back
	/// </summary>
	internal class ADXOEToolbarTypeConvertor : TypeConverter
	{
    public override bool CanConvertTo(ITypeDescriptorContext context, System.Type sourceType)
    {
      return true;
    }

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
    {
      if (destinationType == typeof(string))
      {
        // The flags are read from the edited instance through the context's property descriptor,
        // not from the value argument.
        int stateIndex = (int) context.PropertyDescriptor.GetValue(context.Instance);
        // Each set flag adds its name plus a ';', so both flags give "MailRead;MailCompose;"
        // before the trailing separator is cut, leaving "MailRead;MailCompose".
        string result = 
          ((stateIndex & (int) InspectorBarType.MailRead) == (int) InspectorBarType.MailRead ? "MailRead;" : string.Empty) +
          ((stateIndex & (int) InspectorBarType.MailCompose) == (int) InspectorBarType.MailCompose ? "MailCompose;" : string.Empty);
        if (result.Length > 0)
        {
          if (result[result.Length - 1] == ';')
          {
            result = result.Remove(result.Length - 1, 1);
          }
          else
          {
            result = "Unspecified";
          }
        }
        else
        {
          // When neither flag is set the string stays empty and is shown as "Unspecified".
          result = "Unspecified";
        }
        return result;
      }
      return base.ConvertTo (context, culture, value, destinationType);
    }

    public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
    {
      return true;
    }

    public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
    {
      if (value is string)
      {
        InspectorBarType result = InspectorBarType.Unspecified;
        // Parsing starts from Unspecified and ORs in a flag for each recognised token, ignoring
        // unknown tokens, so "MailRead; xyz" yields MailRead only.
        string[] v = ((string)value).Split(';');
        if (v.Length > 0)
        {
          for (int i = 0; i < v.Length; i++)
          {
            // Comparison is done through Globals.CompareOBDELIXStrings against upper-case names, after
            // trimming each token.
            if (Globals.CompareOBDELIXStrings(v[i].Trim(), "MAILREAD"))
            {
              result |= InspectorBarType.MailRead;
            }
            if (Globals.CompareOBDELIXStrings(v[i].Trim(), "MAILCOMPOSE"))
            {
              result |= InspectorBarType.MailCompose;
            }
          }
        }
        return result;
      }
      return base.ConvertFrom(context, culture, value);
    }
	}
}
