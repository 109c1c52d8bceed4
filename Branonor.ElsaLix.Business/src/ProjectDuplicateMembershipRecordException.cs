using System;
namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Is thrown when a user is added to a project (or project group) that he/she is already a member of
    /// </summary>
    public class ProjectDuplicateMembershipRecordException : ApplicationException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ProjectDuplicateMembershipRecordException()
        {
        }

        /// <summary>
        /// Constructor with a message
        /// </summary>
        public ProjectDuplicateMembershipRecordException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with an inner exception
        /// </summary>
        public ProjectDuplicateMembershipRecordException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
