using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Runtime.Serialization;

//Data Model
using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Web.Services.Utils;

//Alias the classes that need it
using ConfigurationSetting = Branonor.ElsaLix.Common.Configuration.ConfigurationSetting;
using ConfigurationSettings = Branonor.ElsaLix.Common.Configuration.ConfigurationSettings;
using DataSourceParameters = Branonor.ElsaLix.Common.DataSourceParameters;
using SortDirection = Branonor.ElsaLix.Common.SortDirection;
using FilterOperator = Branonor.ElsaLix.Common.FilterOperator;
using TimeZone = Branonor.ElsaLix.Common.TimeZone;

namespace Branonor.ElsaLix.Web.Services.v6_0.DataObjects
{
    /// <summary>
    /// Represents any artifact that can have attachments/custom properties
    /// </summary>
    public class RemoteArtifact
    {
        /// <summary>
        /// The ID of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The artifact type ID -- used in routing
        /// </summary>
        [ReadOnly]
        public int ArtifactTypeId;

        /// <summary>
        /// Used for concurrency checking
        /// </summary>
        public DateTime ConcurrencyDate;

        /// <summary>
        /// The set of custom properties for the artifact.
        /// </summary>
        /// <remarks>
        /// When adding/updating test cases we need to send all of the custom properties, not just those with values.
        /// </remarks>
        public List<RemoteArtifactCustomProperty> CustomProperties;

        /// <summary>
        /// Indicates if the artifact has attachments
        /// </summary>
        [ReadOnly]
        public bool IsAttachments;

        /// <summary>
        /// Any tags associated with the artifact
        /// </summary>
        public string Tags;
    }

    /// <summary>
    /// Represents a custom property on an artifact
    /// </summary>
    public class RemoteArtifactCustomProperty
    {
        /// <summary>
        /// Identifies  the custom property
        /// </summary>
        public int PropertyNumber;

        /// <summary>
        /// Used if it's a string property
        /// </summary>
        public string StringValue;

        /// <summary>
        /// Used if it's an integer property
        /// </summary>
        public int? IntegerValue;

        /// <summary>
        /// Used if it's a boolean (bit) property
        /// </summary>
        public bool? BooleanValue;

        /// <summary>
        /// Used if it's a date/time property
        /// </summary>
        public DateTime? DateTimeValue;

        /// <summary>
        /// Used if it's a decimal property
        /// </summary>
        public decimal? DecimalValue;

        /// <summary>
        /// Used if it's a multi-valued integer property
        /// </summary>
        public List<int> IntegerListValue;
        
        /// <summary>
        /// The definition of the custom property
        /// </summary>
        public RemoteCustomProperty Definition;
    }

    /// <summary>
    /// Represents automated test run.
    /// </summary>
    public class RemoteAutomatedTestRun : RemoteTestRun
    {
        /// <summary>
        /// Gets or sets the id of a test run's format. (e.g. XML result schema)
        /// </summary>
        public int TestRunFormatId;

        /// <summary>
        /// Gets or sets the name of the agent that ran this test.
        /// </summary>
        public string RunnerName;

        /// <summary>
        /// Gets or sets the name identifying a result of an automated test run.
        /// </summary>
        public string RunnerTestName;

        /// <summary>
        /// Gets or sets the total number of assertions 
        /// </summary>
        public int? RunnerAssertCount;

        /// <summary>
        /// Gets or sets the load test runner message (used by various test runners)
        /// </summary>
        public string RunnerMessage;

        /// <summary>
        /// Gets or sets the load test runner stack trace (used by various test runners)
        /// </summary>
        public string RunnerStackTrace;

        /// <summary>
        /// The unique ID of the automation host that ran this test run.
        /// </summary>
        public int? AutomationHostId;

        /// <summary>
        /// The unique ID of the automation engine that ran this test run.
        /// </summary>
        public int? AutomationEngineId;

        /// <summary>
        /// The token associated with the automation engine.
        /// </summary>
        public string AutomationEngineToken;

        /// <summary>
        /// The ID of the automation attachment containing the full detailed XML (schema based)
        /// </summary>
        public int? AutomationAttachmentId;

        /// <summary>
        /// Gets or sets the parameters for the test run.
        /// </summary>
        public List<RemoteTestSetTestCaseParameter> Parameters;

        /// <summary>
        /// Gets or sets the scheduled date of a test run.
        /// </summary>
        /// <remarks>
        /// If no date is provided the test run is live.
        /// </remarks>
        public DateTime? ScheduledDate;

        /// <summary>
        /// Gets or sets the test run steps.
        /// </summary>
        public List<RemoteTestRunStep> TestRunSteps;
    }

    /// <summary>
    /// Represents an automation engine
    /// </summary>
    public class RemoteAutomationEngine
    {
        /// <summary>
        /// Gets or sets the id of an automation engine.
        /// </summary>
        public int? AutomationEngineId;

        /// <summary>
        /// Gets or sets an automation engine's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets the unique token identifying the automation engine type.
        /// </summary>
        public string Token;

        /// <summary>
        /// Gets or sets an engine's description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets if an automation's engine is active.
        /// </summary>
        public bool Active;
    }

    /// <summary>
    /// Represents an automation host
    /// </summary>
    public class RemoteAutomationHost : RemoteArtifact
    {
        /// <summary>
        /// The ID of the automation host.
        /// </summary>
        public int? AutomationHostId;

        /// <summary>
        /// Gets or sets the host's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// The token for the automation host.
        /// </summary>
        public string Token;

        /// <summary>
        /// Gets or sets the host's description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets a host's last update date.
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// Gets or sets if a host is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets a host's last contact date.
        /// </summary>
        public DateTime? LastContactDate;
    }

    /// <summary>
    /// Represents a single project build
    /// </summary>
    public class RemoteBuild
    {
        /// <summary>
        /// Gets or sets a build's ID.
        /// </summary>
        public int? BuildId;

        /// <summary>
        /// Gets or sets a build's build status ID.
        /// </summary>
        public int BuildStatusId;

        /// <summary>
        /// Gets or sets the build's Project ID.
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// Gets or sets the build's release ID.
        /// </summary>
        public int ReleaseId;

        /// <summary>
        /// Gets or sets a build's Name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets a build's description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets a build's last update date.
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// Gets or sets a build's creation date.
        /// </summary>
        public DateTime? CreationDate;

        /// <summary>
        /// Gets the build status name - used when sending information to the client
        /// </summary>
        public string BuildStatusName;

        /// <summary>
        /// Gets the revisions that belong to the build
        /// </summary>
        public List<RemoteBuildSourceCode> Revisions;
    }

    /// <summary>
    /// Represents a source code revision associated with a build
    /// </summary>
    public class RemoteBuildSourceCode
    {
        /// <summary>
        /// Gets the build id associated with the source code key
        /// </summary>
        public int BuildId;
        
        /// <summary>
        /// Gets the source code revision key
        /// </summary>
        public string RevisionKey;

        /// <summary>
        /// Gets the creation date of the source code revision
        /// </summary>
        public DateTime? CreationDate;
    }

    /// <summary>
    /// Represents a single artifact comment
    /// </summary>
    public class RemoteComment
    {
        /// <summary>
        /// Gets or sets a comment's ID.
        /// </summary>
        public int? CommentId;

        /// <summary>
        /// Gets or sets a ArtifactID.
        /// </summary>
        public int ArtifactId;

        /// <summary>
        /// Gets or sets a comment's author's user ID.
        /// </summary>
        public int? UserId;

        /// <summary>
        /// Gets or sets an optional comment author's name
        /// </summary>
        public string UserName;

        /// <summary>
        /// Gets or sets comment's text.
        /// </summary>
        public string Text;

        /// <summary>
        /// Gets or sets a comment's creation date.
        /// </summary>
        public DateTime? CreationDate;

        /// <summary>
        /// Gets or sets if a comment is deleted.
        /// </summary>
        public bool IsDeleted;

        /// <summary>
        /// Gets or sets if a comment is permanent.
        /// </summary>
        public bool IsPermanent;
    }

    /// <summary>
    /// Represents a single project component
    /// </summary>
    public class RemoteComponent
    {
        /// <summary>
        /// Gets or sets a component's ID.
        /// </summary>
        public int? ComponentId;

        /// <summary>
        /// Gets or sets the component's Project ID.
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// Gets or sets a component's Name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if a component is deleted.
        /// </summary>
        public bool IsDeleted;

        /// <summary>
        /// Gets or sets if a component is active.
        /// </summary>
        public bool IsActive = true;
    }

    /// <summary>
    /// Represents a set of access credentials
    /// </summary>
    public class RemoteCredentials
    {
        /// <summary>
        /// The internal user id of the user who has been authenticated
        /// </summary>
        [ReadOnly]
        public int UserId;

        /// <summary>
        /// Gets the username of the authenticated user
        /// </summary>
        public string UserName;

        /// <summary>
        /// Gets the password of the authenticated user
        /// </summary>
        public string Password;

        /// <summary>
        /// The api security key
        /// </summary>
        public string ApiKey;

        /// <summary>
        /// Only used by plug-ins
        /// </summary>
        [Optional]
        public string PlugInName;

        /// <summary>
        /// Indicates if the authenticated user is a system administrator.
        /// </summary>
        [ReadOnly]
        public bool IsSystemAdmin;
    }

    /// <summary>
    /// Represents a custom property option
    /// </summary>
    public class RemoteCustomPropertyOption
    {
        /// <summary>
        /// The unique ID of the option
        /// </summary>
        public int CustomPropertyOptionId;

        /// <summary>
        /// The string value
        /// </summary>
        public string Value;

        /// <summary>
        /// Declaring the internal constructor below removes the compiler's implicit parameterless
        /// one. This explicit constructor is kept so the type can still be created by the
        /// serializer and by clients with no arguments.
        /// </summary>
        public RemoteCustomPropertyOption()
        {
        }

        /// <summary>
        /// This is the server-side conversion from the data model and is visible only inside this
        /// assembly. A null argument throws on the first field access.
        /// </summary>
        internal RemoteCustomPropertyOption(CustomPropertyOptionValue customPropertyOptionValue)
        {
            // The ID is copied as it stands, so the option can be matched back to the same record
            // when it is sent to the server again.
            CustomPropertyOptionId = customPropertyOptionValue.CustomPropertyOptionId;
            // Only the ID and the display value are carried over. Any other data on the source
            // option stays on the server.
            Value = customPropertyOptionValue.Value;
        }
    }

    /// <summary>
    /// Represents a data synchronization mapping
    /// </summary>
    public class RemoteDataMapping
    {
        /// <summary>
        /// The optional project id for project-level artifacts
        /// </summary>
        public int? ProjectId;

        /// <summary>
        /// The program's primary key
        /// </summary>
        public int InternalId = -1;

        /// <summary>
        /// The external program's primary key (varchar)
        /// </summary>
        public string ExternalKey = "";

        /// <summary>
        /// If this is the primary or unique id
        /// </summary>
        public bool Primary = true;
    }

    /// <summary>
    /// Represents an uploaded file/document
    /// </summary>
    public class RemoteDocumentFile : RemoteDocument
    {
        /// <summary>
        /// The binary contents of the file
        /// </summary>
        public byte[] BinaryData;
    }

    /// <summary>
    /// Represents a document folder
    /// </summary>
    public class RemoteDocumentFolder
    {
        /// <summary>
        /// Gets or sets a document folder's ID.
        /// </summary>
        public int? ProjectAttachmentFolderId;

        /// <summary>
        /// The ID of the project the folder belongs to
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// Gets or sets a document folder's parent project attachment folder ID (optional).
        /// </summary>
        public int? ParentProjectAttachmentFolderId;

        /// <summary>
        /// Gets or sets a document folder's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets a document folder's indent level.
        /// </summary>
        public string IndentLevel;
    }

    /// <summary>
    /// Represents a single document type
    /// </summary>
    public class RemoteDocumentType
    {
        /// <summary>
        /// Gets or sets a document type's document type ID.
        /// </summary>
        public int? DocumentTypeId;

        /// <summary>
        /// Gets or sets a document type's project template ID.
        /// </summary>
        public int ProjectTemplateId;

        /// <summary>
        /// Gets or sets a document type's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets a document type's description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets if a document type is active
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets if this is the default document type.
        /// </summary>
        public bool Default;
    }
    
    /// <summary>
    /// Represents a specific version of a document
    /// </summary>
    public class RemoteDocumentVersion
    {
        /// <summary>
        /// The ID of the version
        /// </summary>
        public int? AttachmentVersionId;

        /// <summary>
        /// The ID of the attachment
        /// </summary>
        public int AttachmentId;

        /// <summary>
        /// The ID of the user who uploaded it
        /// </summary>
        public int? AuthorId;

        /// <summary>
        /// The name of the file or URL
        /// </summary>
        public string FilenameOrUrl;

        /// <summary>
        /// The description for the version
        /// </summary>
        public string Description;

        /// <summary>
        /// When it was uploaded
        /// </summary>
        public DateTime UploadDate;

        /// <summary>
        /// The size in bytes
        /// </summary>
        public int Size;

        /// <summary>
        /// The version number
        /// </summary>
        public string VersionNumber;

        /// <summary>
        /// Holds the name of the user who uploaded it (used when retrieving the data)
        /// </summary>
        public string AuthorName;
    }

    /// <summary>
    /// Represents a file uploaded as a specific version of a document
    /// </summary>
    public class RemoteDocumentVersionFile : RemoteDocumentVersion
    {
        /// <summary>
        /// This holds the raw contents of the uploaded file for this version, in the same way that
        /// RemoteDocumentFile.BinaryData holds the contents for the document itself. The other
        /// version details come from RemoteDocumentVersion.
        /// </summary>
        public byte[] BinaryData;
    }

    /// <summary>
    /// Represents a basic event
    /// </summary>
    public class RemoteEvent
    {
        /// <summary>
        /// Gets or sets an event's log entry type.
        /// </summary>
        /// <remarks>
        /// For more information on log entry types see <see cref="Branonor.ElsaLix.Common.LogEntryType"/> enumeration.
        /// </remarks>
        public int EventLogEntryType;

        /// <summary>
        /// Gets or sets an event's message.
        /// </summary>
        public string Message;

        /// <summary>
        /// Gets or sets an event's details.
        /// </summary>
        public string Details;
    }

    /// <summary>
    /// Represents a single filter expression
    /// </summary>
    [DataContract()]
    public class RemoteFilter
    {
        /// <summary>
        /// Gets or sets a filter expression's property name.
        /// </summary>
        [DataMember()]
        public string PropertyName;

        /// <summary>
        /// Gets or sets a filter expression's int value.
        /// </summary>
        [DataMember()]
        public int? IntValue;

        /// <summary>
        /// Gets or sets a filter expression's string value.
        /// </summary>
        [DataMember()]
        public string StringValue;

        /// <summary>
        /// Multi Value Automated Filter.
        /// </summary>
        [DataMember()]
        public MultiValueFilter MultiValue;

        /// <summary>
        /// Filter By Date Range.
        /// </summary>
        [DataMember()]
        public DateRange DateRangeValue;
    }

    /// <summary>
    /// Represents a multi-value filter
    /// </summary>
    [DataContract()]
    public class MultiValueFilter
    {
        /// <summary>
        /// This field has no DataMember attribute, so it is never sent over the wire. The filter's
        /// state travels only through the Values and IsNone properties, which read and write this
        /// object.
        /// </summary>
        Common.MultiValueFilter internalMultiValueFilter;

        /// <summary>
        /// Initializes an empty instance of the <see cref="MultiValueFilter"/> class.
        /// </summary>
        public MultiValueFilter()
        {
            // Clients that build a filter themselves go through this constructor. It gives the
            // properties below a non-null filter to write into.
            this.internalMultiValueFilter = new Common.MultiValueFilter();
        }
        /// <summary>
        /// This wraps the given server-side filter directly instead of copying it, so changes made
        /// through this wrapper also change the caller's filter. Passing null leaves the wrapper
        /// unusable, because Values, IsNone and Internal all dereference the field.
        /// </summary>
        public MultiValueFilter(Common.MultiValueFilter multiValueFilter)
        {
            // The reference is shared, so the caller and this wrapper see the same values from
            // here on.
            this.internalMultiValueFilter = multiValueFilter;
        }

        /// <summary>
        /// The data contract serializer creates this object without running any constructor, so
        /// without this hook the wrapped filter would still be null when the Values and IsNone
        /// setters run during deserialization, and they would throw. OnDeserializing runs before
        /// any member is assigned, which is what makes this ordering work.
        /// </summary>
        [OnDeserializing]
        void EnsureInternalObjectCreated(StreamingContext sc)
        {
            // A fresh, empty server-side filter is set up first, and the incoming members are then
            // written into it. If the message leaves out Values or IsNone, that member keeps
            // whatever a newly constructed Common.MultiValueFilter holds.
            this.internalMultiValueFilter = new Common.MultiValueFilter();
        }

        /// <summary>
        /// The internal (server-side filter)
        /// </summary>
        internal Common.MultiValueFilter Internal
        {
            // Server code reads the filter that client-supplied values were written into. It gets
            // that same instance back, not a copy.
            get
            {
                // The stored instance itself is returned, so server code that changes it also
                // changes what Values and IsNone report.
                return this.internalMultiValueFilter;
            }
        }

        /// <summary>
        /// Gets or sets a list of multi-value filter values.
        /// </summary>
        [DataMember()]
        public int[] Values
        {
            // Reading gives a new array each time. Changing an element of the returned array does
            // not change the filter, so a caller has to assign the array back through the setter
            // for the change to stick.
            get
            {
                // The copy keeps the wire representation a plain int array while the server-side
                // filter keeps its own collection.
                return this.internalMultiValueFilter.Values.ToArray();
            }
            // Assigning replaces the whole set of values; it never appends. For example, setting
            // {3, 5} on a filter that holds {1} leaves exactly {3, 5}.
            set
            {
                // Clearing first is what makes the assignment a replacement. Without it, values
                // from an earlier assignment would stay mixed in with the new ones.
                this.internalMultiValueFilter.Values.Clear();
                // The new values keep the order they came in. Nothing is de-duplicated here, so
                // {2, 2} is stored as two entries.
                if (value != null)
                    this.internalMultiValueFilter.Values.AddRange(value);
            }
        }

        /// <summary>
        /// Gets or sets whether to include a value of <c>None</c>
        /// </summary>
        [DataMember()]
        public bool IsNone
        {
            // This is a pass-through to the server-side filter with no state of its own, so it
            // always agrees with what Internal reports.
            get
            {
                // This reads straight from the wrapped filter.
                return this.internalMultiValueFilter.IsNone;
            }
            // On the wire this member is independent of Values, so the order in which the
            // serializer assigns the two does not affect the result.
            set
            {
                // The value goes straight into the wrapped filter and is stored nowhere else.
                this.internalMultiValueFilter.IsNone = value;
            }
        }
    }

    /// <summary>
    /// Represents a single change in the change-set history
    /// </summary>
    public class RemoteHistoryChange
    {
        /// <summary>
        /// Gets or sets the history change's ID.
        /// </summary>
        public long HistoryChangeId;

        /// <summary>
        /// Gets or sets the ID of the change-set the change belongs to.
        /// </summary>
        public long ChangeSetId;

        /// <summary>
        /// Gets or sets the custom property id.
        /// </summary>
        /// <remarks>Either this or <see cref="ArtifactFieldId"/> is set if change is custom property based.</remarks>
        public int? CustomPropertyId;

        /// <summary>
        /// Gets or sets the artifact field id.
        /// </summary>
        /// <remarks>Either this or <see cref="CustomPropertyId"/> is set if change is based on artifact field.</remarks>
        public int? ArtifactFieldId;

        /// <summary>
        /// Gets or sets the name of the field that was changed.
        /// </summary>
        public string FieldName;

        /// <summary>
        /// Gets or sets the value of the field before the change.
        /// </summary>
        public string OldValue;

        /// <summary>
        /// Gets or sets the value of the field after the change was made.
        /// </summary>
        public string NewValue;

        /// <summary>
        /// Gets or sets the caption (friendly name) for the field.
        /// </summary>
        public string FieldCaption;

        /// <summary>
        /// The optional associated change-set
        /// </summary>
        public RemoteHistoryChangeSet ChangeSet;
    }
    
    /// <summary>
    /// Represents a single project template
    /// </summary>
    public class RemoteProjectTemplate
    {
        /// <summary>
        /// Gets or sets a project template's ID.
        /// </summary>
        public int? ProjectTemplateId;

        /// <summary>
        /// Gets or sets a project template's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets a project template's description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets if the project template is active
        /// </summary>
        public bool IsActive;
    }

    /// <summary>
    /// Represents a single requirement importance level
    /// </summary>
    public class RemoteRequirementImportance  
    {
        /// <summary>
        /// Gets or sets a requirement importance level's ID.
        /// </summary>
        public int? ImportanceId;

        /// <summary>
        /// Gets or sets a requirement importance level's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if a requirement importance level is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets a requirement importance level's color.
        /// </summary>
        public string Color;

        /// <summary>
        /// Gets or sets a requirement importance level's score.
        /// </summary>
        public int? Score;
    }

    /// <summary>
    /// Represents a single test case priorty
    /// </summary>
    public class RemoteTestCasePriority
    {
        /// <summary>
        /// Gets or sets a test case priorty's ID.
        /// </summary>
        public int? PriorityId;

        /// <summary>
        /// Gets or sets a test case priorty's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if a test case priorty is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets a test case priorty's color.
        /// </summary>
        public string Color;

        /// <summary>
        /// Gets or sets a test case priorty's score.
        /// </summary>
        public int? Score;
    }

    /// <summary>
    /// Represents a single task priority
    /// </summary>
    public class RemoteTaskPriority
    {
        /// <summary>
        /// Gets or sets a task priority's ID.
        /// </summary>
        public int? PriorityId;

        /// <summary>
        /// Gets or sets a task priority's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if a task priority is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets a task priority's color.
        /// </summary>
        public string Color;

        /// <summary>
        /// Gets or sets a task priority's score.
        /// </summary>
        public int? Score;
    }

    /// <summary>
    /// Represents a single incident priority
    /// </summary>
    public class RemoteIncidentPriority
    {
        /// <summary>
        /// Gets or sets a incident priority's ID.
        /// </summary>
        public int? PriorityId;

        /// <summary>
        /// Gets or sets a incident priority's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if a incident priority is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets a incident priority's color.
        /// </summary>
        public string Color;

        /// <summary>
        /// Gets or sets a incident priority's score.
        /// </summary>
        public int? Score;
    }

    /// <summary>
    /// Represents a single incident severity
    /// </summary>
    public class RemoteIncidentSeverity
    {
        /// <summary>
        /// Gets or sets a incident severity's ID.
        /// </summary>
        public int? SeverityId;

        /// <summary>
        /// Gets or sets a incident severity's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if a incident severity is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets a incident severity's color.
        /// </summary>
        public string Color;

        /// <summary>
        /// Gets or sets a incident severity's score.
        /// </summary>
        public int? Score;
    }

    /// <summary>
    /// Represents a single incident status
    /// </summary>
    public class RemoteIncidentStatus
    {
        /// <summary>
        /// Gets or sets an incident status ID.
        /// </summary>
        public int? IncidentStatusId;

        /// <summary>
        /// Gets or sets a incident status' name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if a incident status is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets if a incident status is open.
        /// </summary>
        public bool Open;
    }
    
    /// <summary>
    /// Represents a single incident type
    /// </summary>
    public class RemoteIncidentType
    {
        /// <summary>
        /// Gets or sets an incident type's ID.
        /// </summary>
        public int? IncidentTypeId;

        /// <summary>
        /// Gets or sets a incident type' name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if the incident type is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets if the incident type is an issue.
        /// </summary>
        public bool Issue;

        /// <summary>
        /// Gets or sets if the incident type is a risk.
        /// </summary>
        public bool Risk;

        /// <summary>
        /// Gets or sets the associated workflow id for this incident type.
        /// </summary>
        public int WorkflowId;
    }

    /// <summary>
    /// Represents the name/status of a linked artifact
    /// </summary>
    public class RemoteLinkedArtifact
    {
        /// <summary>
        /// The ID of the artifact
        /// </summary>
        public int ArtifactId;

        /// <summary>
        /// The artifact type ID
        /// </summary>
        public int ArtifactTypeId;

        /// <summary>
        /// The name of the artifact
        /// </summary>
        [ReadOnly]
        public string Name;

        /// <summary>
        /// The status of the artifact
        /// </summary>
        [ReadOnly]
        public string Status;
    }

    /// <summary>
    /// Represents a manual test run.
    /// </summary>
    public class RemoteManualTestRun : RemoteTestRun
    {
        /// <summary>
        /// Gets or sets the test run steps.
        /// </summary>
        public List<RemoteTestRunStep> TestRunSteps;
    }
    
    /// <summary>
    /// Represents a single client message
    /// </summary>
    public class RemoteMessage
    {
        /// <summary>
        /// The internal id of the message
        /// </summary>
        public long MessageId;

        /// <summary>
        /// The user who sent the message (could be null)
        /// </summary>
        public RemoteUser SenderUser;

        /// <summary>
        /// The user the message is sent to (could be null)
        /// </summary>
        public RemoteUser RecipientUser;

        /// <summary>
        /// The message creation date
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// When the message was last updated
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// The actual message text
        /// </summary>
        public string Body;

        /// <summary>
        /// Is it read yet?
        /// </summary>
        public bool IsRead;

        /// <summary>
        /// An optional recipient artifact
        /// </summary>
        public RemoteLinkedArtifact RecipientArtifact;
    }

    /// <summary>
    /// Represents a single point-to-point message
    /// </summary>
    public class RemoteMessageIndividual
    {
        /// <summary>
        /// The user-id of the user the message is going to
        /// </summary>
        public int RecipientUserId;

        /// <summary>
        /// The actual text of the message
        /// </summary>
        public string MessageText;
    }
    
    /// <summary>
    /// Represents a the online user information
    /// </summary>
    public class RemoteMessageInfo
    {
        /// <summary>
        /// How many unread messages does the current user have
        /// </summary>
        public int? UnreadMessages;

        /// <summary>
        /// Gets the set of users who are currently online
        /// </summary>
        public List<int> OnlineUsers;
    }

    /// <summary>
    /// Represents a single project
    /// </summary>
    public class RemoteProject
    {
        /// <summary>
        /// Gets or sets a project's ID.
        /// </summary>
        public int? ProjectId;

        /// <summary>
        /// Gets or sets a project's template ID.
        /// </summary>
        public int? ProjectTemplateId;

        /// <summary>
        /// Gets or sets a project's group ID.
        /// </summary>
        public int? ProjectGroupId;

        /// <summary>
        /// Gets or sets a project's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets a project's description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets a project's URL address.
        /// </summary>
        public string Website;

        /// <summary>
        /// Gets or sets a project's creation date.
        /// </summary>
        public DateTime CreationDate;

        /// <summary>
        /// Gets or sets the number of working hours in
        /// the typical work day for the project.
        /// </summary>
        public int WorkingHours;

        /// <summary>
        /// Gets or sets the number of working days in
        /// the typical calendar week for the project.
        /// </summary>
        public int WorkingDays;

        /// <summary>
        /// Gets or sets the number of non-working hours in
        /// the typical work day for the project.
        /// </summary>
        public int NonWorkingHours;

        /// <summary>
        /// Gets or sets the default date that tasks are
        /// scheduled to begin from.
        /// </summary>
        public DateTime? StartDate;

        /// <summary>
        /// Gets or sets the expected completion date
        /// for the project.
        /// </summary>
        public DateTime? EndDate;

        /// <summary>
        /// Gets or sets the percent complete for the project.
        /// </summary>
        public int PercentComplete;

        /// <summary>
        /// Gets or sets if a project is active.
        /// </summary>
        public bool Active = true;
    }

    /// <summary>
    /// Represents a link between a project and a set of artifacts
    /// </summary>
    public class RemoteProjectArtifact
    {
        /// <summary>
        /// The ID of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The IDs of all the associated artifacts
        /// </summary>
        public List<int> ArtifactIds;
    }
    
    /// <summary>
    /// Represents a single project role
    /// </summary>
    public class RemoteProjectRole
    {
        /// <summary>
        /// Gets or sets a project role's ID.
        /// </summary>
        public int? ProjectRoleId;

        /// <summary>
        /// Gets or sets a project role's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets a project role's description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets if a project role is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets if a project role can administrate a project.
        /// </summary>
        public bool Admin;

        /// <summary>
        /// Gets or sets if a project role can start discussion topics.
        /// </summary>
        public bool DiscussionsAdd;

        /// <summary>
        /// Gets or sets if a project role can view source code.
        /// </summary>
        public bool SourceCodeView;

        /// <summary>
        /// Gets or sets a project role's permission for each artifact.
        /// </summary>
        public List<RemoteRolePermission> Permissions;
    }

    /// <summary>
    /// Represents a single project user
    /// </summary>
    public class RemoteProjectUser : RemoteUser
    {
        /// <summary>
        /// Project ID
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// Gets or sets a project user's project role's ID.
        /// </summary>
        public int ProjectRoleId;

        /// <summary>
        /// The name of the project role associated
        /// with this user.
        /// </summary>
        public string ProjectRoleName;
    }
    
    /// <summary>
    /// Represents a single release status
    /// </summary>
    public class RemoteReleaseStatus
    {
        /// <summary>
        /// Gets or sets a release status ID.
        /// </summary>
        public int ReleaseStatusId;

        /// <summary>
        /// Gets or sets a release status's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if a release status is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets a release status position.
        /// </summary>
        public int Position;
    }

    /// <summary>
    /// Represents a single release test case mapping
    /// </summary>
    public class RemoteReleaseTestCaseMapping
    {
        /// <summary>
        /// Gets or sets a release test case mapping's release ID.
        /// </summary>
        public int ReleaseId;

        /// <summary>
        /// Gets or sets a release test case mapping's test case ID.
        /// </summary>
        public int TestCaseId;
    }
    
    /// <summary>
    /// Represents a single release type
    /// </summary>
    public class RemoteReleaseType
    {
        /// <summary>
        /// Gets or sets a release type's ID.
        /// </summary>
        public int ReleaseTypeId;

        /// <summary>
        /// Gets or sets a release type's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets a release type's workflow ID.
        /// </summary>
        public int? WorkflowId;

        /// <summary>
        /// Gets or sets if a release type is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets a release type's position.
        /// </summary>
        public int Position;
    }
    
    /// <summary>
    /// Represents a single requirement status
    /// </summary>
    public class RemoteRequirementStatus
    {
        /// <summary>
        /// Gets or sets a requirement status' ID.
        /// </summary>
        public int RequirementStatusId;

        /// <summary>
        /// Gets or sets a requirement status' name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets if a requirement status is active.
        /// </summary>
        public bool Active;

        /// <summary>
        /// Gets or sets a requirement status' position.
        /// </summary>
        public int Position;
    }

    /// <summary>
    /// Represents a single requirement step
    /// </summary>
    public class RemoteRequirementStep
    {
        /// <summary>
        /// Gets or sets a requirement step's ID.
        /// </summary>
        public int? RequirementStepId;

        /// <summary>
        /// Gets or sets a requirement step's requirement ID.
        /// </summary>
        public int RequirementId;

        /// <summary>
        /// Gets or sets a requirement step's position.
        /// </summary>
        public int Position;

        /// <summary>
        /// Gets or sets a requirement step's description.
        /// </summary>
        public string Description;

        /// <summary>
        /// Gets or sets a requirement step's last update date.
        /// </summary>
        public DateTime LastUpdateDate;

        /// <summary>
        /// Gets or sets a requirement step's concurrency date.
        /// </summary>
        public DateTime ConcurrencyDate;

        /// <summary>
        /// Gets or sets a requirement step's creation date.
        /// </summary>
        public DateTime CreationDate;
    }

    /// <summary>
    /// Represents a single requirement test case mapping
    /// </summary>
    public class RemoteRequirementTestCaseMapping
    {
        /// <summary>
        /// Gets or sets a requirement test case mapping's requirement ID.
        /// </summary>
        public int RequirementId;

        /// <summary>
        /// Gets or sets a requirement test case mapping's test case ID.
        /// </summary>
        public int TestCaseId;
    }

    /// <summary>
    /// Represents a single requirement test step mapping
    /// </summary>
    public class RemoteRequirementTestStepMapping
    {
        /// <summary>
        /// Gets or sets a requirement test step mapping's requirement ID.
        /// </summary>
        public int RequirementId;

        /// <summary>
        /// Gets or sets a requirement test step mapping's test step ID.
        /// </summary>
        public int TestStepId;
    }
    
    /// <summary>
    /// Represents a single requirement type
    /// </summary>
    public class RemoteRequirementType
    {
        /// <summary>
        /// Gets or sets a requirement type's ID.
        /// </summary>
        public int RequirementTypeId;

        /// <summary>
        /// Gets or sets a requirement type's name.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets a requirement type's workflow ID.
        /// </summary>
        public int? WorkflowId;

        /// <summary>
        /// Gets or sets if a requirement type is active.
        /// </summary>
        public bool IsActive;

        /// <summary>
        /// Gets or sets if a requirement type is the default.
        /// </summary>
        public bool IsDefault;

        /// <summary>
        /// Gets or sets if a requirement type is steps based.
        /// </summary>
        public bool IsSteps;
    }

    /// <summary>
    /// Represents permission information for a specific artifact type
    /// </summary>
    public class RemoteRolePermission
    {
        /// <summary>
        /// This is the artifact type the permission entry applies to.
        /// </summary>
        public int ArtifactTypeId;
        /// <summary>
        /// This is the permission held for that artifact type.
        /// </summary>
        public int PermissionId;
        /// <summary>
        /// This is the project role holding the permission. RemoteProjectRole.Permissions holds a
        /// list of these entries, so each entry repeats the ID of the role it belongs to.
        /// </summary>
        public int ProjectRoleId;
    }

    /// <summary>
    /// Represents a saved filter
    /// </summary>
    public class RemoteSavedFilter
    {
        /// <summary>
        /// The ID of the saved filter
        /// </summary>
        public int SavedFilterId;

        /// <summary>
        /// The ID of the project
        /// </summary>
        public int ProjectId;

        /// <summary>
        /// The matching artifact type
        /// </summary>
        public int ArtifactTypeId;

        /// <summary>
        /// The name of the filter
        /// </summary>
        public string Name;

        /// <summary>
        /// If the filter is shared amongst users
        /// </summary>
        public bool IsShared;

        /// <summary>
        /// The sort order
        /// </summary>
        public RemoteSort Sort;

        /// <summary>
        /// The set of filters
        /// </summary>
        public List<RemoteFilter> Filters;

        /// <summary>
        /// Holds the name of the corresponding artifact type, used when displaying the list
        /// </summary>
        [ReadOnly]
        public string ArtifactTypeName;

        /// <summary>
        /// Holds the name of the corresponding project, used when displaying the list
        /// </summary>
        [ReadOnly]
        public string ProjectName;
    }

    /// <summary>
    /// Represents a single configuration setting
    /// </summary>
    public class RemoteSetting
    {
        /// <summary>
        /// Gets or sets the name of a configuration setting.
        /// </summary>
        public string Name;

        /// <summary>
        /// Gets or sets the value of a configuration setting.
        /// </summary>
        public string Value;
    }
}
