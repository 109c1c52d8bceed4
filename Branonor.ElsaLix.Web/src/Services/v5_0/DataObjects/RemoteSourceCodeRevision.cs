using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a Source-Code commit/revision in the SCM repository
    /// </summary>
    public class RemoteSourceCodeRevision
    {
        /// <summary>
        /// The id of the revision (the commit id)
        /// </summary>
        public string Id;

        /// <summary>
        /// The name/identifier of the revision (same usually as id)
        /// </summary>
        public string Name;

        /// <summary>
        /// The name of the author of the commit
        /// </summary>
        public String AuthorName;

        /// <summary>
        /// The detailed commit message
        /// </summary>
        public String Message;

        /// <summary>
        /// When the commit was made (converted to server timezone)
        /// </summary>
        public DateTime UpdateDate;

        /// <summary>
        /// Has the content actually changed with this commit
        /// </summary>
        public Boolean ContentChanged;

        /// <summary>
        /// Have the properties actually changed with this commit
        /// </summary>
        public Boolean PropertiesChanged;

        /// <summary>
        /// The files within this commit/revision (if we've synced them to ElsaLix)
        /// </summary>
        public List<RemoteSourceCodeFile> Files;
    }
}
