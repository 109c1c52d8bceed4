using Branonor.ElsaLix.DataModel;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a build
    /// </summary>
    public class RemoteBuild
    {
        /// <summary>
        /// 	Primary Key for this table/entity.
        /// </summary>
        public int? BuildId;

        /// <summary>
        /// Plain int, so an omitted status arrives as 0 rather than null.
        /// </summary>
        public int BuildStatusId;

        public int ProjectId;

        /// <summary>
        /// 	The ID of the release or iteration	
        /// </summary>
        public int ReleaseId;

        public string Name;

        public string Description;

        public System.DateTime LastUpdateDate;

        /// <summary>
        /// CreationDate may be null, but LastUpdateDate cannot and reads DateTime.MinValue when
        /// unset.
        /// </summary>
        public System.DateTime? CreationDate;

        public string BuildStatusName;

        /// <summary>
        /// Holds the list of source code revisions for this build
        /// </summary>
        public List<RemoteBuildSourceCode> Revisions;
    }
}
