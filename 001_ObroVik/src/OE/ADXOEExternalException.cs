/*
 * Wraps any exception with a fixed add-in error message, keeping the original as the inner
 * exception.
 */
using System;

namespace ObroVik.OE
{	
	internal class ADXOEExternalException : Exception
	{
		public ADXOEExternalException(string message, Exception innerException)
			: base(message, innerException) {}
		public static ADXOEExternalException Wrap(Exception err)
		{
			return new ADXOEExternalException("Error occured in the code of the add-in.", err);
		}
	}
}
