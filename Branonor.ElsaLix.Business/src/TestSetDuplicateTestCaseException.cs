using System;

namespace Branonor.ElsaLix.Business

{
	/// <summary>
	/// Represents an exception in trying to add a duplicate test case to a test set
	/// </summary>
	public class TestSetDuplicateTestCaseException : System.ApplicationException
	{
		/// <summary>
		/// Thrown when the same test case would be added to a test set twice; the test set keeps
		/// each test case once.
		/// </summary>
		public TestSetDuplicateTestCaseException()
		{
		}

		public TestSetDuplicateTestCaseException(string message) : base(message)
		{
		}

		public TestSetDuplicateTestCaseException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
