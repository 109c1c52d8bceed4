using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an external system that data is synchronized with
    /// </summary>
    public class RemoteDataSyncSystem
    {
        /// <summary>
        /// The id of the data-sync system
        /// </summary>
        public int DataSyncSystemId;

        /// <summary>
        /// The status of the last synchronization
        /// </summary>
        public int DataSyncStatusId;

        /// <summary>
        /// The name of the plug-in
        /// </summary>
        public string Name;

        /// <summary>
        /// The display name of the plug-in
        /// </summary>
        public string DisplayName;

        /// <summary>
        /// The description of the plug-in
        /// </summary>
        public string Description;

        /// <summary>
        /// The connection string (usually an URL) of the external system
        /// </summary>
        public string ConnectionString;

        /// <summary>
        /// The login used to connect to the external system
        /// </summary>
        public string Login;

        /// <summary>
        /// The password used to connect to the external system
        /// </summary>
        public string Password;

        /// <summary>
        /// The time offset (in hours) between the servers
        /// </summary>
        public int TimeOffsetHours;

        /// <summary>
        /// The date of the last synchronization
        /// </summary>
        public DateTime? LastSyncDate;

        /// <summary>
        /// Custom plug-in setting 1
        /// </summary>
        public string Custom01;

        /// <summary>
        /// Custom plug-in setting 2
        /// </summary>
        public string Custom02;

        /// <summary>
        /// Custom plug-in setting 3
        /// </summary>
        public string Custom03;

        /// <summary>
        /// Custom plug-in setting 4
        /// </summary>
        public string Custom04;

        /// <summary>
        /// Custom plug-in setting 5
        /// </summary>
        public string Custom05;

        /// <summary>
        /// Should users be mapped automatically by login
        /// </summary>
        public bool AutoMapUsers;

        /// <summary>
        /// The name of the status of the last synchronization
        /// </summary>
        public string DataSyncStatusName;
    }
}
