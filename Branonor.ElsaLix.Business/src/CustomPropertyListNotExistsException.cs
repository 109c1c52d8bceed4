/*
 * Declares an ApplicationException subtype that can be caught on its own; each constructor passes
 * its message and inner exception to the base class unchanged.
 */
using System;

namespace Branonor.ElsaLix.Business
{
	public class CustomPropertyListNotExistsException : ApplicationException
	{
		public CustomPropertyListNotExistsException()
		{
		}

		public CustomPropertyListNotExistsException(string message) : base(message)
		{
		}

		public CustomPropertyListNotExistsException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
