using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a project
    /// </summary>
    public class RemoteProject
    {
        /// <summary>
        /// The id of the project (null when creating a new one)
        /// </summary>
        public int? ProjectId;

        /// <summary>
        /// The name of the project
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the project
        /// </summary>
        public string Description;

        /// <summary>
        /// The web site of the project
        /// </summary>
        public string Website;

        /// <summary>
        /// Is the project active
        /// </summary>
        public bool Active = true;

        /// <summary>
        /// The date the project was created
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// The number of working hours per day
        /// </summary>
        public int WorkingHours;

        /// <summary>
        /// The number of working days per week
        /// </summary>
        public int WorkingDays;

        /// <summary>
        /// The number of non-working hours per month
        /// </summary>
        public int NonWorkingHours;
    }
}
