using System;

using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Describes an exception that's thrown when there's a problem with positioning of test
    /// cases inside of a test set
    /// </summary>
    public class TestSetDuplicateTestCasePositionException : ApplicationException
    {
        /// <summary>
        /// With no message, the base class supplies its default text naming this type.
        /// </summary>
        public TestSetDuplicateTestCasePositionException()
            : base()
        {
        }

        public TestSetDuplicateTestCasePositionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the caught exception as InnerException, so its cause and stack trace stay visible
        /// to whoever handles this one.
        /// </summary>
        public TestSetDuplicateTestCasePositionException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Describes an exception that's thrown when a test set is being saved that has child
    /// rows.
    /// </summary>
    public class TestSetChildrenException : ApplicationException
    {
        public TestSetChildrenException()
            : base()
        {
        }

        public TestSetChildrenException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// The original failure stays reachable through InnerException.
        /// </summary>
        public TestSetChildrenException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
