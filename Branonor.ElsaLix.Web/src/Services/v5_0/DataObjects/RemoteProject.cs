using System;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a project in the system. All artifacts in ElsaLix
    /// belong to a project (like a bug, task, requirement, etc.)..
    /// </summary>
    /// <remarks>
    /// Artifact Type Id: 1
    /// </remarks>
    public class RemoteProject
    {
        /// <summary>
        /// The id of the project. DO NOT specify on create operations
        /// </summary>
        public Nullable<int> ProjectId;

        /// <summary>
        /// The name of the project, required. Editable.
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the project. Editable.
        /// </summary>
        public string Description;

        /// <summary>
        /// The URL to the home-page of the project, if any.
        /// </summary>
        public string Website;

        /// <summary>
        /// The date the project was created
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// The constant number of total hours in a working day for this project, used for calculating durations
        /// </summary>
        public Int32 WorkingHours;

        /// <summary>
        /// The constant number of total days in a working week for this project, used for calculating durations
        /// </summary>
        public Int32 WorkingDays;

        /// <summary>
        /// The constant number of hours considered a "non-working-day" for this project, used for calculating durations
        /// </summary>
        public Int32 NonWorkingHours;

        /// <summary>
        /// Is the project active or not. Required. Editable.
        /// </summary>
        public bool Active = true;
    }
}
