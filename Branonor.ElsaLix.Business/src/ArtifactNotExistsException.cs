using System;
namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Is used to declare that an artifact doesn't exist at the time of fetching it
    /// </summary>
    public class ArtifactNotExistsException: ApplicationException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ArtifactNotExistsException()
        {
        }

        /// <summary>
        /// Constructor with a message
        /// </summary>
        public ArtifactNotExistsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with an inner exception
        /// </summary>
        public ArtifactNotExistsException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
