using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a test case folder
    /// </summary>
    public class RemoteTestCaseFolder
    {
        /// <summary>
        /// The id of the folder
        /// </summary>
        public int TestCaseFolderId;

        /// <summary>
        /// The id of the parent folder (null for a root folder)
        /// </summary>
        public int? ParentTestCaseFolderId;

        /// <summary>
        /// The name of the folder
        /// </summary>
        public string Name;

        /// <summary>
        /// The indent level of the folder
        /// </summary>
        public string IndentLevel;
    }
}
