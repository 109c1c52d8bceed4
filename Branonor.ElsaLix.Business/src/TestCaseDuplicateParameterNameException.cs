/*
 * An ApplicationException subtype with no fields; each constructor only forwards to the base.
 */
namespace Branonor.ElsaLix.Business
{
    public class TestCaseDuplicateParameterNameException : System.ApplicationException
    {
        /// <summary>
        /// Leaves the message to the base class default.
        /// </summary>
        public TestCaseDuplicateParameterNameException()
        {
        }

        public TestCaseDuplicateParameterNameException(string message)
            : base(message)
        {
        }

        public TestCaseDuplicateParameterNameException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
}
