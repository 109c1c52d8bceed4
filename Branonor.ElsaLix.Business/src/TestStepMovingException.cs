using System;

namespace Branonor.ElsaLix.Business
{
	/// <summary>
	/// Represents an exception in trying to move a test step within a testcase
	/// </summary>
	public class TestStepMovingException : System.ApplicationException
	{
		/// <summary>
		/// Raised when a test step cannot be moved within its test case; the inner overload keeps
		/// the underlying cause.
		/// </summary>
		public TestStepMovingException()
		{
		}

		public TestStepMovingException(string message) : base(message)
		{
		}

		public TestStepMovingException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
