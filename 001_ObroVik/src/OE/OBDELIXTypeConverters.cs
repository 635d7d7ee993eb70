using System;
using System.ComponentModel;

namespace ObroVik.OE
{
    /// <summary>
    /// Shows a mail item's address lists at run time as the plain text they are.
    /// </summary>
    internal class OBDELIXStringTypeConverter : StringConverter
    {
    }

    /// <summary>
    /// Shows a mail item's dates at run time; an unset date (DateTime.MinValue) shows as empty.
    /// </summary>
    internal class OBDELIXDateTimeTypeConverter : DateTimeConverter
    {
    }
}
