using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

//Data Model
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v6_0.DataObjects
{
    /// <summary>
    /// Represents a date range passed to the web service
    /// </summary>
    [DataContract()]
    public class DateRange
    {
        /// <summary>
        /// The start of the range (null leaves the range open at the start)
        /// </summary>
        [DataMember()]
        public DateTime? StartDate;

        /// <summary>
        /// The end of the range (null leaves the range open at the end)
        /// </summary>
        [DataMember()]
        public DateTime? EndDate;
    }

    /// <summary>
    /// This class is used for passing in sort order parameters to the web service
    /// </summary>
    [DataContract()]
    public class RemoteSort
    {
        /// <summary>
        /// The name of the property to sort on
        /// </summary>
        [DataMember()]
        public string PropertyName = "";

        /// <summary>
        /// Should the sort be ascending (true) or descending (false)
        /// </summary>
        [DataMember()]
        public bool SortAscending = true;
    }

    /// <summary>
    /// Represents a system field of an artifact type
    /// </summary>
    public class RemoteArtifactField
    {
        /// <summary>
        /// The id of the field
        /// </summary>
        public int ArtifactFieldId;

        /// <summary>
        /// The type of artifact the field belongs to
        /// </summary>
        public int ArtifactTypeId;

        /// <summary>
        /// The name of the field
        /// </summary>
        public string Name;

        /// <summary>
        /// The display caption of the field
        /// </summary>
        public string Caption;
    }

    /// <summary>
    /// Represents a specific custom list object that can be assigned to a custom property
    /// </summary>
    public class RemoteCustomList
    {
        /// <summary>
        /// The id of the list. Can be null for creation operations.
        /// </summary>
        public int? CustomPropertyListId;

        /// <summary>
        /// The project template that the list belongs to
        /// </summary>
        public int ProjectTemplateId;

        /// <summary>
        /// The name of the custom list
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the list active or not
        /// </summary>
        public bool Active;

        /// <summary>
        /// Should the values be sorted on their name (the default is to sort on the position)
        /// </summary>
        public bool SortedOnValue;

        /// <summary>
        /// The values of the list
        /// </summary>
        public List<RemoteCustomListValue> Values;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteCustomList()
        {
        }

        /// <summary>
        /// Constructor for use when being returned by service calls
        /// </summary>
        /// <param name="customList">The custom list being converted into a Remote version</param>
        /// <remarks>The values are not copied, the caller adds them when needed</remarks>
        internal RemoteCustomList(CustomPropertyList customList)
        {
            this.CustomPropertyListId = customList.CustomPropertyListId;
            this.ProjectTemplateId = customList.ProjectTemplateId;
            this.Name = customList.Name;
            this.Active = customList.IsActive;
            this.SortedOnValue = customList.IsSortedOnValue;
        }
    }

    /// <summary>
    /// Represents a value contained in a custom property list
    /// </summary>
    public class RemoteCustomListValue
    {
        /// <summary>
        /// The id of the list value. Can be null for creation operations.
        /// </summary>
        public int? CustomPropertyValueId;

        /// <summary>
        /// The id of the custom list that the value belongs to
        /// </summary>
        public int CustomPropertyListId;

        /// <summary>
        /// The name of the custom list value
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the list value active or not
        /// </summary>
        public bool Active;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteCustomListValue()
        {
        }

        /// <summary>
        /// Constructor for use when being returned by service calls
        /// </summary>
        /// <param name="customPropertyValue">The custom property value being converted into a Remote version</param>
        internal RemoteCustomListValue(CustomPropertyValue customPropertyValue)
        {
            this.CustomPropertyValueId = customPropertyValue.CustomPropertyValueId;
            this.CustomPropertyListId = customPropertyValue.CustomPropertyListId;
            this.Name = customPropertyValue.Name;
            this.Active = customPropertyValue.IsActive;
        }
    }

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
        /// The project template the custom property is defined in
        /// </summary>
        public int ProjectTemplateId;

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
        /// The name of the field that holds the custom property value inside the artifact
        /// </summary>
        public string CustomPropertyFieldName;

        /// <summary>
        /// The numeric id of the type of custom property
        /// </summary>
        public int CustomPropertyTypeId;

        /// <summary>
        /// The name of the type of custom property
        /// </summary>
        public string CustomPropertyTypeName;

        /// <summary>
        /// Has the custom property been deleted?
        /// </summary>
        public bool IsDeleted;

        /// <summary>
        /// The position number of the custom property
        /// </summary>
        public int PropertyNumber;

        /// <summary>
        /// The system data type of the custom property
        /// </summary>
        public string SystemDataType;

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
        /// <param name="customProperty">The custom property being converted into a Remote version</param>
        internal RemoteCustomProperty(CustomProperty customProperty)
        {
            this.CustomPropertyId = customProperty.CustomPropertyId;
            this.CustomPropertyTypeId = customProperty.CustomPropertyTypeId;
            this.CustomPropertyTypeName = customProperty.CustomPropertyTypeName;
            this.ProjectTemplateId = customProperty.ProjectTemplateId;
            this.ArtifactTypeId = customProperty.ArtifactTypeId;
            this.PropertyNumber = customProperty.PropertyNumber;
            this.CustomPropertyFieldName = customProperty.CustomPropertyFieldName;
            this.Name = customProperty.Name;
            this.IsDeleted = customProperty.IsDeleted;
            if (customProperty.Type != null)
            {
                this.SystemDataType = customProperty.Type.SystemType;
            }

            //Copy over the options if they exist
            if (customProperty.Options != null && customProperty.Options.Count > 0)
            {
                this.Options = new List<RemoteCustomPropertyOption>();
                foreach (CustomPropertyOptionValue option in customProperty.Options)
                {
                    this.Options.Add(new RemoteCustomPropertyOption(option));
                }
            }
        }
    }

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

    /// <summary>
    /// Represents a branch of a source code repository
    /// </summary>
    public class RemoteSourceCodeBranch
    {
        /// <summary>
        /// The key of the branch
        /// </summary>
        public string Id;

        /// <summary>
        /// The name of the branch
        /// </summary>
        public string Name;

        /// <summary>
        /// Is this the default branch
        /// </summary>
        public bool IsDefault;
    }

    /// <summary>
    /// Represents a file in a source code repository
    /// </summary>
    public class RemoteSourceCodeFile
    {
        /// <summary>
        /// The key of the file
        /// </summary>
        public string Id;

        /// <summary>
        /// The name of the file
        /// </summary>
        public string Name;

        /// <summary>
        /// The folder the file is in
        /// </summary>
        public RemoteSourceCodeFolder ParentFolder;

        /// <summary>
        /// The size of the file
        /// </summary>
        public int Size;

        /// <summary>
        /// The name of the author of the last change
        /// </summary>
        public string AuthorName;

        /// <summary>
        /// The last revision that changed the file
        /// </summary>
        public RemoteSourceCodeRevision LastRevision;

        /// <summary>
        /// The date the file was last changed
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The action of the revision on the file (added, modified, deleted)
        /// </summary>
        public string Action;

        /// <summary>
        /// The path of the file in the repository
        /// </summary>
        public string Path;

        /// <summary>
        /// The artifacts linked to the file
        /// </summary>
        public List<RemoteLinkedArtifact> LinkedArtifacts;
    }

    /// <summary>
    /// Represents a folder in a source code repository
    /// </summary>
    public class RemoteSourceCodeFolder
    {
        /// <summary>
        /// The key of the folder
        /// </summary>
        public string Id;

        /// <summary>
        /// The name of the folder
        /// </summary>
        public string Name;

        /// <summary>
        /// The parent folder
        /// </summary>
        public RemoteSourceCodeFolder ParentFolder;

        /// <summary>
        /// The files in the folder
        /// </summary>
        public List<RemoteSourceCodeFile> Files;

        /// <summary>
        /// The folders in the folder
        /// </summary>
        public List<RemoteSourceCodeFolder> Folders;

        /// <summary>
        /// Is this the root folder
        /// </summary>
        public bool IsRoot;
    }

    /// <summary>
    /// Represents a revision (commit) in a source code repository
    /// </summary>
    public class RemoteSourceCodeRevision
    {
        /// <summary>
        /// The key of the revision
        /// </summary>
        public string Id;

        /// <summary>
        /// The name of the revision
        /// </summary>
        public string Name;

        /// <summary>
        /// The name of the author
        /// </summary>
        public string AuthorName;

        /// <summary>
        /// The commit message
        /// </summary>
        public string Message;

        /// <summary>
        /// The date of the revision
        /// </summary>
        public DateTime UpdateDate;

        /// <summary>
        /// Did the revision change content
        /// </summary>
        public bool ContentChanged;

        /// <summary>
        /// Did the revision change properties
        /// </summary>
        public bool PropertiesChanged;

        /// <summary>
        /// The files changed by the revision
        /// </summary>
        public List<RemoteSourceCodeFile> Files;
    }

    /// <summary>
    /// Represents a task status
    /// </summary>
    public class RemoteTaskStatus
    {
        /// <summary>
        /// The id of the status
        /// </summary>
        public int TaskStatusId;

        /// <summary>
        /// The name of the status
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the status active
        /// </summary>
        public bool Active;

        /// <summary>
        /// The display position of the status
        /// </summary>
        public int Position;
    }

    /// <summary>
    /// Represents a task type
    /// </summary>
    public class RemoteTaskType
    {
        /// <summary>
        /// The id of the type
        /// </summary>
        public int TaskTypeId;

        /// <summary>
        /// The name of the type
        /// </summary>
        public string Name;

        /// <summary>
        /// The workflow used by the type
        /// </summary>
        public int? WorkflowId;

        /// <summary>
        /// Is the type active
        /// </summary>
        public bool Active;

        /// <summary>
        /// The display position of the type
        /// </summary>
        public int Position;
    }

    /// <summary>
    /// Represents a test case status
    /// </summary>
    public class RemoteTestCaseStatus
    {
        /// <summary>
        /// The id of the status
        /// </summary>
        public int TestCaseStatusId;

        /// <summary>
        /// The name of the status
        /// </summary>
        public string Name;

        /// <summary>
        /// Is the status active
        /// </summary>
        public bool Active;

        /// <summary>
        /// The display position of the status
        /// </summary>
        public int Position;
    }

    /// <summary>
    /// Represents a test case type
    /// </summary>
    public class RemoteTestCaseType
    {
        /// <summary>
        /// The id of the type
        /// </summary>
        public int TestCaseTypeId;

        /// <summary>
        /// The name of the type
        /// </summary>
        public string Name;

        /// <summary>
        /// The workflow used by the type
        /// </summary>
        public int? WorkflowId;

        /// <summary>
        /// Is the type active
        /// </summary>
        public bool Active;

        /// <summary>
        /// The display position of the type
        /// </summary>
        public int Position;
    }

    /// <summary>
    /// Represents a set of test configurations
    /// </summary>
    public class RemoteTestConfigurationSet
    {
        /// <summary>
        /// The id of the configuration set
        /// </summary>
        public int TestConfigurationSetId;

        /// <summary>
        /// Is the configuration set active
        /// </summary>
        public bool IsActive;

        /// <summary>
        /// The date the configuration set was created
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// The date the configuration set was last updated
        /// </summary>
        public DateTime LastUpdatedDate;

        /// <summary>
        /// Used for concurrency checking
        /// </summary>
        public DateTime ConcurrencyDate;

        /// <summary>
        /// The id of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The name of the configuration set
        /// </summary>
        public string Name;

        /// <summary>
        /// The description of the configuration set
        /// </summary>
        public string Description;

        /// <summary>
        /// The configurations (entries) of the set
        /// </summary>
        public List<RemoteTestConfigurationEntry> Entries;
    }

    /// <summary>
    /// Represents one configuration (entry) of a test configuration set
    /// </summary>
    public class RemoteTestConfigurationEntry
    {
        /// <summary>
        /// The id of the entry
        /// </summary>
        public int TestConfigurationEntryId;

        /// <summary>
        /// The parameter values of the entry
        /// </summary>
        public List<RemoteTestConfigurationParameterValue> ParameterValues;
    }

    /// <summary>
    /// Represents a parameter value of a test configuration entry
    /// </summary>
    public class RemoteTestConfigurationParameterValue
    {
        /// <summary>
        /// The id of the test case parameter
        /// </summary>
        public int TestCaseParameterId;

        /// <summary>
        /// The name of the parameter
        /// </summary>
        public string Name;

        /// <summary>
        /// The value of the parameter
        /// </summary>
        public string Value;
    }

    /// <summary>
    /// Represents a user in the system
    /// </summary>
    public class RemoteUser
    {
        /// <summary>
        /// The id of the user (null when creating a new one)
        /// </summary>
        public int? UserId;

        /// <summary>
        /// The first name of the user
        /// </summary>
        public string FirstName;

        /// <summary>
        /// The last name of the user
        /// </summary>
        public string LastName;

        /// <summary>
        /// The middle initial of the user
        /// </summary>
        public string MiddleInitial;

        /// <summary>
        /// The login of the user
        /// </summary>
        public string UserName;

        /// <summary>
        /// The LDAP distinguished name of the user (for LDAP-managed users)
        /// </summary>
        public string LdapDn;

        /// <summary>
        /// The email address of the user
        /// </summary>
        public string EmailAddress;

        /// <summary>
        /// Is the user a system administrator
        /// </summary>
        public bool Admin;

        /// <summary>
        /// Is the user active
        /// </summary>
        public bool Active;

        /// <summary>
        /// The department of the user
        /// </summary>
        public string Department;

        /// <summary>
        /// Has the user been approved
        /// </summary>
        public bool Approved;

        /// <summary>
        /// Is the user locked out
        /// </summary>
        public bool Locked;

        /// <summary>
        /// The RSS token of the user
        /// </summary>
        public string RssToken;

        /// <summary>
        /// The full name of the user
        /// </summary>
        public string FullName;
    }

    /// <summary>
    /// Represents the count of unread messages from one user
    /// </summary>
    public class RemoteUserMessage
    {
        /// <summary>
        /// The id of the user that sent the messages
        /// </summary>
        public int UserId;

        /// <summary>
        /// The number of unread messages
        /// </summary>
        public int UnreadMessages;
    }

    /// <summary>
    /// Represents the version of the application
    /// </summary>
    public class RemoteVersion
    {
        /// <summary>
        /// The version number
        /// </summary>
        public string Version;

        /// <summary>
        /// The patch number
        /// </summary>
        public int? Patch;
    }

    /// <summary>
    /// Represents the workflow state of a custom property
    /// </summary>
    public class RemoteWorkflowCustomProperty
    {
        /// <summary>
        /// The display caption of the custom property
        /// </summary>
        public string FieldCaption;

        /// <summary>
        /// The field name of the custom property
        /// </summary>
        public string FieldName;

        /// <summary>
        /// The id of the custom property
        /// </summary>
        public int CustomPropertyId;

        /// <summary>
        /// The workflow state of the field (inactive, required, hidden)
        /// </summary>
        public int FieldStateId;
    }

    /// <summary>
    /// Represents the workflow state of a system field
    /// </summary>
    public class RemoteWorkflowField
    {
        /// <summary>
        /// The display caption of the field
        /// </summary>
        public string FieldCaption;

        /// <summary>
        /// The name of the field
        /// </summary>
        public string FieldName;

        /// <summary>
        /// The id of the field
        /// </summary>
        public int FieldId;

        /// <summary>
        /// The workflow state of the field (inactive, required, hidden)
        /// </summary>
        public int FieldStateId;
    }

    /// <summary>
    /// Represents a workflow transition between two statuses
    /// </summary>
    public class RemoteWorkflowTransition
    {
        /// <summary>
        /// Can the creator execute the transition
        /// </summary>
        public bool ExecuteByCreator;

        /// <summary>
        /// Can the owner execute the transition
        /// </summary>
        public bool ExecuteByOwner;

        /// <summary>
        /// The id of the status the transition starts from
        /// </summary>
        public int StatusId_Input;

        /// <summary>
        /// The name of the status the transition starts from
        /// </summary>
        public string StatusName_Input;

        /// <summary>
        /// The id of the status the transition leads to
        /// </summary>
        public int StatusId_Output;

        /// <summary>
        /// The name of the status the transition leads to
        /// </summary>
        public string StatusName_Output;

        /// <summary>
        /// The name of the transition
        /// </summary>
        public string Name;

        /// <summary>
        /// The id of the workflow
        /// </summary>
        public int WorkflowId;

        /// <summary>
        /// The id of the transition
        /// </summary>
        public int TransitionId;

        /// <summary>
        /// Does the transition require a digital signature
        /// </summary>
        public bool RequireSignature;
    }
}
