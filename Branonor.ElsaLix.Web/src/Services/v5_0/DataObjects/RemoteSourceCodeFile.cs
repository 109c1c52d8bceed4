using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a Source-Code file in the SCM repository
    /// </summary>
    public class RemoteSourceCodeFile
    {
        /// <summary>
        /// The id of the file
        /// </summary>
        public String Id;

        /// <summary>
        /// The name of the file (not path)
        /// </summary>
        public String Name;

        /// <summary>
        /// The parent directory/folder of the file
        /// </summary>
        public RemoteSourceCodeFolder ParentFolder;

        /// <summary>
        /// THe size of the file
        /// </summary>
        public int Size;

        /// <summary>
        /// The last author who made the change (if appropriate)
        /// </summary>
        public String AuthorName;

        /// <summary>
        /// The last revision applied to the file. Maybe null for files we haven't seen before
        /// </summary>
        public RemoteSourceCodeRevision LastRevision;

        /// <summary>
        /// When the file/metadata was last updated since we last checked
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// If we've synced this file, what was the last action
        /// </summary>
        public String Action;

        /// <summary>
        /// The optional path of the file. Will be appended to the parent folder
        /// </summary>
        public String Path;

        /// <summary>
        /// Holds the list of linked artifacts that are linked to this source code file
        /// </summary>
        public List<RemoteLinkedArtifact> LinkedArtifacts;
    }
}
