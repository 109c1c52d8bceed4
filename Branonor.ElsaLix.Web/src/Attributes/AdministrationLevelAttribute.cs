using System;

namespace Branonor.ElsaLix.Web.Attributes
{
    /// <summary>
    /// Says who may open an administration page: any of the given levels grants access
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class AdministrationLevelAttribute : Attribute
    {
        /// <summary>
        /// The kinds of administrator (combinable)
        /// </summary>
        [Flags]
        public enum AdministrationLevels
        {
            /// <summary>The system administrator</summary>
            SystemAdministrator = 1,
            /// <summary>An administrator of the project template of the page</summary>
            ProjectTemplateAdmin = 2,
            /// <summary>An owner of the program (project group) of the page</summary>
            GroupOwner = 4
        }

        /// <summary>
        /// The levels that may open the page
        /// </summary>
        /// <param name="administrationLevel">The levels (combined with |)</param>
        public AdministrationLevelAttribute(AdministrationLevels administrationLevel)
        {
            this.AdministrationLevel = administrationLevel;
        }

        /// <summary>The levels that may open the page</summary>
        public AdministrationLevels AdministrationLevel { get; private set; }

        /// <summary>
        /// Whether a level is one of those that may open the page
        /// </summary>
        /// <param name="level">The level</param>
        /// <returns>True if it may</returns>
        public bool Allows(AdministrationLevels level)
        {
            return (this.AdministrationLevel & level) == level;
        }
    }
}
