using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents a project
    /// </summary>
    public class RemoteProject
    {
        /// <summary>
        /// 	Primary Key for this table/entity.
        /// </summary>
        public int? ProjectId;

        /// <summary>
        /// 	The name of this project
        /// </summary>
        public string Name;

        /// <summary>
        /// 	The description of the project
        /// </summary>
        public string Description;

        /// <summary>
        /// 	The website the project is presented from (for browser-based projects)
        /// </summary>
        public string Website;

        /// <summary>
        /// 	Whether this is an active project or an historical project
        /// </summary>
        public bool Active = true;

        /// <summary>
        /// 	When the project was created
        /// </summary>
        public System.DateTime CreationDate;

        /// <summary>
        /// Number of working hours in a working day
        /// </summary>
        public int WorkingHours;

        /// <summary>
        /// The number of working days in a working week
        /// </summary>
        public int WorkingDays;

        /// <summary>
        /// Number of non-working hours assigned to each person for things like meetings, maintenance, etc.
        /// </summary>
        public int NonWorkingHours;
   }
}
