/*
 * Compares two strings for equality after trimming surrounding whitespace, ignoring case under the
 * invariant culture.
 */
using System;
using System.Globalization;

namespace ObroVik.Extensions.Design
{
	internal class Globals
	{
		public static CultureInfo OBDELIXCultureInfo = CultureInfo.InvariantCulture;

		public static bool CompareOBDELIXStrings(String str1, String str2)
		{
			// A null argument throws here, because Trim is called before the comparison.
			if (String.Compare(str1.Trim(), str2.Trim(), true, OBDELIXCultureInfo) == 0)
			{
				return true;
			}
			return false;
		}
	}
}
