/*
 * Type converter that makes the property grid show any collection value as the text (Controls)
 * instead of the default collection text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel.Design.Serialization;

namespace ObroVik.OE
{
    internal class ADXOEControlCollectionConverter : CollectionConverter
    {
        public ADXOEControlCollectionConverter()
            : base()
        {
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Any other target type, or a value that isn't an ICollection, falls through to
            // CollectionConverter's usual conversion.
            if (destinationType == typeof(string) && value is System.Collections.ICollection)
            {
                return "(Controls)";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
