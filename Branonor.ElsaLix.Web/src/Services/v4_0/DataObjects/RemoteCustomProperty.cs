using System;
using System.Collections.Generic;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a custom property definition for a particular artifact type
    /// </summary>
    public class RemoteCustomProperty
    {
        /// <summary>
        /// The id of the custom property. Can be null for creation operations.
        /// </summary>
        public int? CustomPropertyId;

        /// <summary>
        /// The project that the custom property is returned for
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The type of artifact that the custom property belongs to
        /// </summary>
        public int ArtifactTypeId;

        /// <summary>
        /// The name of the custom property
        /// </summary>
        public string Name;

        /// <summary>
        /// The custom list that this property is assigned to (null if not a list type)
        /// </summary>
        public RemoteCustomList CustomList;

        /// <summary>
        /// The numeric id of the type of custom property
        /// </summary>
        public int CustomPropertyTypeId;

        /// <summary>
        /// Has the custom property been deleted?
        /// </summary>
        public bool IsDeleted;

        /// <summary>
        /// The position number of the custom property
        /// </summary>
        public int PropertyNumber;

        /// <summary>
        /// The options set on the custom property
        /// </summary>
        public List<RemoteCustomPropertyOption> Options;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteCustomProperty()
        {
        }

        /// <summary>
        /// Constructor for use when being returned by service calls
        /// </summary>
        /// <param name="projectId">The ID of the project in which the custom property is being returned</param>
        /// <param name="customProperty">The custom property being converted into a Remote version</param>
        internal RemoteCustomProperty(int projectId, CustomProperty customProperty)
        {
            this.CustomPropertyId = customProperty.CustomPropertyId;
            this.CustomPropertyTypeId = customProperty.CustomPropertyTypeId;
            this.ProjectId = projectId;
            this.ArtifactTypeId = customProperty.ArtifactTypeId;
            this.PropertyNumber = customProperty.PropertyNumber;
            this.Name = customProperty.Name;
            this.IsDeleted = customProperty.IsDeleted;

            //Copy over the options if they exist
            if (customProperty.Options != null && customProperty.Options.Count > 0)
            {
                this.Options = new List<RemoteCustomPropertyOption>();
                foreach (CustomPropertyOptionValue option in customProperty.Options)
                {
                    RemoteCustomPropertyOption remoteOption = new RemoteCustomPropertyOption();
                    remoteOption.CustomPropertyOptionId = option.CustomPropertyOptionId;
                    remoteOption.Value = option.Value;
                    this.Options.Add(remoteOption);
                }
            }
        }
    }
}
