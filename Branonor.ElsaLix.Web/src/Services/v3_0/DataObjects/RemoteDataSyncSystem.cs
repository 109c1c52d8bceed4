using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a external system we sync with (e.g. Jira)
    /// </summary>
    public class RemoteDataSyncSystem
    {
        //This is a definition of a data sync system
        public int DataSyncSystemId;

        public int DataSyncStatusId;

        public string Name;

        public string Description;

        public string ConnectionString;

        public string Login;

        public string Password;

        /// <summary>
        /// Whole hours only, so fractional offsets cannot be expressed.
        /// </summary>
        public int TimeOffsetHours;

        public System.DateTime? LastSyncDate;

        /// <summary>
        /// Custom01 to Custom05 are free-form strings with no meaning fixed here.
        /// </summary>
        public string Custom01;

        public string Custom02;

        public string Custom03;

        public string Custom04;

        public string Custom05;

        public bool AutoMapUsers;

        //Sent back from server
        public string DataSyncStatusName;
    }
}
