using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a source code revision linked to a build
    /// </summary>
    public class RemoteBuildSourceCode
    {
        /// <summary>
        /// 	The ID of the build	
        /// </summary>
        public int BuildId;

        /// <summary>
        /// 	The unique key/hash/id of the revision	
        /// </summary>
        public string RevisionKey;

        /// <summary>
        /// 	The date/time the revision was created	
        /// </summary>
        public System.DateTime? CreationDate;
    }
}
