/*
 * Type converter for the toolbar and menu item collections that shows any collection value as
 * (Controls) in the property grid.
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
    internal class ADXOEToolBarControlCollectionConverter : CollectionConverter
    {
        public ADXOEToolBarControlCollectionConverter()
            : base()
        {
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Other target types, or values that aren't an ICollection, get CollectionConverter's
            // usual conversion.
            if (destinationType == typeof(string) && value is System.Collections.ICollection)
            {
                return "(Controls)";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
