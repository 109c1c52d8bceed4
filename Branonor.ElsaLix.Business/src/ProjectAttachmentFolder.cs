using System;

using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Business
{
    #region Custom Exceptions

    /// <summary>Occurs when we can't find a default attachment folder in a project</summary>
    public class ProjectDefaultAttachmentFolderException : System.ApplicationException
    {
        /// <summary>Constructor</summary>
        public ProjectDefaultAttachmentFolderException()
            : base()
        {
        }

        /// <summary>Constructor with message</summary>
        public ProjectDefaultAttachmentFolderException(string message)
            : base(message)
        {
        }

        /// <summary>Constructor with message and inner exception</summary>
        public ProjectDefaultAttachmentFolderException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>Occurs when we can't find a default attachment type in a project</summary>
    public class ProjectDefaultAttachmentTypeException : System.ApplicationException
    {
        /// <summary>Constructor</summary>
        public ProjectDefaultAttachmentTypeException()
            : base()
        {
        }

        /// <summary>Constructor with message</summary>
        public ProjectDefaultAttachmentTypeException(string message)
            : base(message)
        {
        }

        /// <summary>Constructor with message and inner exception</summary>
        public ProjectDefaultAttachmentTypeException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>Occurs when we can't find a default attachment version</summary>
    public class AttachmentDefaultVersionException : System.ApplicationException
    {
        /// <summary>Constructor</summary>
        public AttachmentDefaultVersionException()
            : base()
        {
        }

        /// <summary>Constructor with message</summary>
        public AttachmentDefaultVersionException(string message)
            : base(message)
        {
        }

        /// <summary>Constructor with message and inner exception</summary>
        public AttachmentDefaultVersionException(string message, System.Exception inner)
            : base(message, inner)
        {
        }
    }
    #endregion
}
