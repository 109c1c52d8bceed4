/*
 * Declares three exception types, named for duplicate, self-referential and missing-destination
 * artifact links. Each derives from ApplicationException and passes its constructor arguments
 * straight to the base, so they add no state of their own.
 */
using System;

namespace Branonor.ElsaLix.Business
{
    public class ArtifactLinkDuplicateException : System.ApplicationException
    {
        public ArtifactLinkDuplicateException()
        { }
        public ArtifactLinkDuplicateException(System.String message)
            : base(message)
        { }
        /// <summary>
        /// The inner exception is kept as InnerException so the underlying failure stays visible to
        /// callers.
        /// </summary>
        public ArtifactLinkDuplicateException(System.String message, System.Exception inner)
            : base(message, inner)
        { }
    }
    /// <summary>
    /// Catch handlers can tell these errors apart only by type, since they share the same base and
    /// members.
    /// </summary>
    public class ArtifactLinkSelfReferentialException : System.ApplicationException
    {
        public ArtifactLinkSelfReferentialException()
        { }
        public ArtifactLinkSelfReferentialException(System.String message)
            : base(message)
        { }
        public ArtifactLinkSelfReferentialException(System.String message, System.Exception inner)
            : base(message, inner)
        { }
    }
    public class ArtifactLinkDestNotFoundException : System.ApplicationException
    {
        public ArtifactLinkDestNotFoundException()
        { }
        public ArtifactLinkDestNotFoundException(System.String message)
            : base(message)
        { }
        /// <summary>
        /// Mirrors the other two types' constructors.
        /// </summary>
        public ArtifactLinkDestNotFoundException(System.String message, System.Exception inner)
            : base(message, inner)
        { }
    }
}
