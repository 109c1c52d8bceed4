/*
 * An ApplicationException subtype that adds no state beyond the base message and cause.
 */
namespace Branonor.ElsaLix.Business
{
    public class TestCaseChildrenException : System.ApplicationException
    {
        public TestCaseChildrenException()
        {
        }

        public TestCaseChildrenException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception as InnerException for callers.
        /// </summary>
        public TestCaseChildrenException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
