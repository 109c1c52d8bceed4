using System;

namespace Branonor.ElsaLix.Business

{
	/// <summary>
	/// Represents an exception in trying to add test case coverage to a test case folder
	/// </summary>
	public class TestCaseFolderCoverageNotAllowed : System.ApplicationException
	{
		/// <summary>
		/// Folders cannot hold test case coverage, so linking coverage to one raises this. The name
		/// carries no Exception suffix.
		/// </summary>
		public TestCaseFolderCoverageNotAllowed()
		{
		}

		public TestCaseFolderCoverageNotAllowed(string message) : base(message)
		{
		}

		public TestCaseFolderCoverageNotAllowed(string message, Exception inner) : base(message, inner)
		{
		}
	}
}
