using System;
using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents a specific custom property object for a particular artifact type
    /// </summary>
    /// <remarks>
    /// Artifact-Type-Id: 16
    /// </remarks>
    public class RemoteCustomProperty
    {
        /// <summary>
        /// The id of the custom property. Can be null for creation operations.
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public Nullable<int> CustomPropertyId;

        /// <summary>
        /// The project the custom property was defined in. Can be null to create a system defined custom property.
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public int ProjectId;

        /// <summary>
        /// The type of artifact that the custom property belongs to
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public int ArtifactTypeId;

        /// <summary>
        /// The name of the custom property
        /// </summary>
        public string Name;

        /// <summary>
        /// The custom list that this property is assigned to (null if not a custom list type)
        /// </summary>
        public RemoteCustomList CustomList;

        /// <summary>
        /// The name of the field that contains the custom property value inside the artifact
        /// </summary>
        public string CustomPropertyFieldName;

        /// <summary>
        /// The numeric id of the type of custom property field CustomPropertyTypeId
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public int CustomPropertyTypeId;

        /// <summary>
        /// The name of the the data type of the custom property
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public string CustomPropertyTypeName;

        /// <summary>
        /// Has the custom property been deleted?
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public bool IsDeleted;

        /// <summary>
        /// Used internally to determine how custom properties are ordered
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public int PropertyNumber;

        /// <summary>
        /// The system data-type string if this is a calculated field
        /// </summary>
        /// <remarks>
        /// Read-only (but required when updating)
        /// </remarks>
        public string SystemDataType;

        /// <summary>
        /// Holds the list of possible values for a calculated field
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
        /// <param name="projectId">The ID of the project in which the list value is being returned</param>
        /// <param name="customProperty">The custom property being converted into a Remote version</param>
        internal RemoteCustomProperty(int projectId, DataModel.CustomProperty customProperty)
        {
            this.CustomPropertyId = customProperty.CustomPropertyId;
            this.CustomPropertyTypeId = customProperty.CustomPropertyTypeId;
            this.CustomPropertyTypeName = customProperty.CustomPropertyTypeName;
            // ProjectId is the requesting project passed in, not read from the property. The same
            // definition returned for different projects carries each caller's id.
            this.ProjectId = projectId;
            this.ArtifactTypeId = customProperty.ArtifactTypeId;
            this.PropertyNumber = customProperty.PropertyNumber;
            this.CustomPropertyFieldName = customProperty.CustomPropertyFieldName;
            this.Name = customProperty.Name;
            this.IsDeleted = customProperty.IsDeleted;
            // This requires customProperty.Type to be loaded. A null Type throws
            // NullReferenceException here, before any options are copied.
            this.SystemDataType = customProperty.Type.SystemType;

            //Copy over the options if they exist
            if (customProperty.Options != null && customProperty.Options.Count > 0)
            {
                // A new list is built on every call, so changes to the remote copy never reach the
                // model's option collection.
                this.Options = new List<RemoteCustomPropertyOption>();
                foreach (DataModel.CustomPropertyOptionValue option in customProperty.Options)
                {
                    // Each option is wrapped so that only its id and text are sent to clients.
                    this.Options.Add(new RemoteCustomPropertyOption(option));
                }
            }
            else
            {
                // With 0 options, Options is null rather than an empty list, so consumers must
                // null-check it before iterating.
                this.Options = null;
            }
        }
    }
}
