using System;
using System.IO;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// A branch of a project's source code repository
    /// </summary>
    public class SourceCodeBranch
    {
        /// <summary>The key of the branch (its name in the repository)</summary>
        public string BranchKey { get; set; }
        /// <summary>The name shown</summary>
        public string Name { get; set; }
        /// <summary>Is it the branch shown when none is chosen</summary>
        public bool IsDefault { get; set; }
    }

    /// <summary>
    /// A folder of a project's source code repository
    /// </summary>
    public class SourceCodeFolder
    {
        /// <summary>The number of the folder</summary>
        public int FolderId { get; set; }
        /// <summary>The key of the folder (its path, "/" for the root folder)</summary>
        public string FolderKey { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The number of the folder holding it (null for the root folder)</summary>
        public int? ParentFolderId { get; set; }
        /// <summary>Is it the root folder</summary>
        public bool IsRoot { get; set; }
    }

    /// <summary>
    /// A file of a project's source code repository, with the last revision that changed it
    /// </summary>
    public class SourceCodeFile
    {
        /// <summary>The number of the file</summary>
        public int FileId { get; set; }
        /// <summary>The key of the file (its path)</summary>
        public string FileKey { get; set; }
        /// <summary>The name</summary>
        public string Name { get; set; }
        /// <summary>The path from the root folder</summary>
        public string Path { get; set; }
        /// <summary>The size in bytes</summary>
        public int Size { get; set; }
        /// <summary>The author of the revision</summary>
        public string AuthorName { get; set; }
        /// <summary>When the revision was made</summary>
        public DateTime LastUpdateDate { get; set; }
        /// <summary>The number of the revision</summary>
        public int RevisionId { get; set; }
        /// <summary>The key of the revision</summary>
        public string RevisionKey { get; set; }
        /// <summary>The name of the revision</summary>
        public string RevisionName { get; set; }
        /// <summary>What the revision did to the file (Added, Modified, Deleted, ...)</summary>
        public string Action { get; set; }
        /// <summary>The number of the folder holding it</summary>
        public int? ParentFolderId { get; set; }
        /// <summary>The branch it was read from</summary>
        public string BranchKey { get; set; }
    }

    /// <summary>
    /// A revision (commit) of a project's source code repository
    /// </summary>
    public class SourceCodeCommit
    {
        /// <summary>The number of the revision</summary>
        public int RevisionId { get; set; }
        /// <summary>The key of the revision</summary>
        public string RevisionKey { get; set; }
        /// <summary>The name shown</summary>
        public string Name { get; set; }
        /// <summary>The author</summary>
        public string AuthorName { get; set; }
        /// <summary>The message</summary>
        public string Message { get; set; }
        /// <summary>When it was made</summary>
        public DateTime UpdateDate { get; set; }
        /// <summary>Did it change the content of files</summary>
        public bool ContentChanged { get; set; }
        /// <summary>Did it change the properties (modes) of files</summary>
        public bool PropertiesChanged { get; set; }
    }

    /// <summary>
    /// A file of a project's source code repository opened for reading
    /// </summary>
    public class SourceCodeFileStream
    {
        /// <summary>The key of the file</summary>
        public string FileKey { get; set; }
        /// <summary>The revision it was read from (null for the branch's version)</summary>
        public string RevisionKey { get; set; }
        /// <summary>The branch it was read from</summary>
        public string BranchKey { get; set; }
        /// <summary>The content</summary>
        public Stream DataStream { get; set; }
    }

    /// <summary>
    /// Thrown when the source code provider cannot be loaded (no repository set, or it cannot be read)
    /// </summary>
    public class SourceCodeProviderLoadingException : ApplicationException
    {
        public SourceCodeProviderLoadingException()
        {
        }

        public SourceCodeProviderLoadingException(string message)
            : base(message)
        {
        }

        public SourceCodeProviderLoadingException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Thrown when the source code provider reports an error
    /// </summary>
    public class SourceCodeProviderGeneralException : ApplicationException
    {
        public SourceCodeProviderGeneralException()
        {
        }

        public SourceCodeProviderGeneralException(string message)
            : base(message)
        {
        }

        public SourceCodeProviderGeneralException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Thrown when the source code provider refuses the credentials it was given
    /// </summary>
    public class SourceCodeProviderAuthenticationException : ApplicationException
    {
        public SourceCodeProviderAuthenticationException()
        {
        }

        public SourceCodeProviderAuthenticationException(string message)
            : base(message)
        {
        }

        public SourceCodeProviderAuthenticationException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Thrown when the source code provider refuses access to a file, folder or revision
    /// </summary>
    public class SourceCodeProviderArtifactPermissionDeniedException : ApplicationException
    {
        public SourceCodeProviderArtifactPermissionDeniedException()
        {
        }

        public SourceCodeProviderArtifactPermissionDeniedException(string message)
            : base(message)
        {
        }

        public SourceCodeProviderArtifactPermissionDeniedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Thrown when the stored numbers of source code files, folders or revisions no longer match the repository
    /// </summary>
    public class SourceCodeCacheInvalidException : ApplicationException
    {
        public SourceCodeCacheInvalidException()
        {
        }

        public SourceCodeCacheInvalidException(string message)
            : base(message)
        {
        }

        public SourceCodeCacheInvalidException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
