using System;

namespace Branonor.ElsaLix.Business

{
	/// <summary>
	/// Represents an exception in trying to move a test set
	/// </summary>
	public class TestSetMovingException : System.ApplicationException
	{
		/// <summary>
		/// Parameterless constructor leaves the message to the base class default; callers should
		/// prefer the message overload.
		/// </summary>
		public TestSetMovingException()
		{
		}

		public TestSetMovingException(string message) : base(message)
		{
		}

		public TestSetMovingException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
