using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a directory/folder for Source Code
    /// </summary>
    public class RemoteSourceCodeFolder
    {
        /// <summary>
        /// The id of the folder
        /// </summary>
        public String Id;

        /// <summary>
        /// The name of the folder in ElsaLix
        /// </summary>
        public String Name;

        /// <summary>
        /// The parent folder
        /// </summary>
        public RemoteSourceCodeFolder ParentFolder;

        /// <summary>
        /// The files associated with the folder (if they've been populated)
        /// </summary>
        public List<RemoteSourceCodeFile> Files;

        /// <summary>
        /// The subfolders associated with the folder (if they've been populated)
        /// </summary>
        public List<RemoteSourceCodeFolder> Folders;

        /// <summary>
        /// Is this the root folder?
        /// </summary>
        public bool IsRoot;
    }
}
