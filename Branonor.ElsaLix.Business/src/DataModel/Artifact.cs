using System;
using System.Collections.Generic;
using System.Reflection;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// The base of the entities that are artifacts (requirements, test cases, incidents, releases, ...)
    /// </summary>
    public abstract class Artifact : Entity
    {
        /// <summary>
        /// The types of artifact. The numbers 0-10 are those of the first commit's DataAccess.ArtifactType;
        /// the later types follow on. They are the ARTIFACT_TYPE_ID values of TST_ARTIFACT_TYPE.
        /// </summary>
        public enum ArtifactTypeEnum
        {
            None = 0,
            Requirement = 1,
            TestCase = 2,
            /// <summary>Same as TestCase</summary>
            Test = 2,
            /// <summary>Same as TestCase</summary>
            Test_Case = 2,
            Incident = 3,
            Release = 4,
            TestRun = 5,
            Task = 6,
            TestStep = 7,
            TestSet = 8,
            AutomationHost = 9,
            AutomationEngine = 10,
            RequirementStep = 11,
            TestRunStep = 12,
            Document = 13,
            /// <summary>Same as Document</summary>
            Documents = 13,
            Risk = 14
        }

        /// <summary>
        /// The types of artifact field. The numbers 1-12 are those of the first commit's
        /// DataAccess.ArtifactFieldType; they are the ARTIFACT_FIELD_TYPE_ID values of TST_ARTIFACT_FIELD_TYPE.
        /// </summary>
        public enum ArtifactFieldTypeEnum
        {
            Text = 1,
            Lookup = 2,
            /// <summary>A lookup against a list, same as Lookup</summary>
            List = 2,
            DateTime = 3,
            Identifier = 4,
            Equalizer = 5,
            NameDescription = 6,
            CustomPropertyLookup = 7,
            Integer = 8,
            TimeInterval = 9,
            Flag = 10,
            HierarchyLookup = 11,
            Html = 12,
            ArtifactLink = 13
        }

        /// <summary>
        /// The two-letter prefixes of the artifact tokens (e.g. RQ12), by artifact type
        /// </summary>
        private static readonly Dictionary<ArtifactTypeEnum, string> artifactPrefixes = new Dictionary<ArtifactTypeEnum, string>()
        {
            { ArtifactTypeEnum.Requirement, "RQ" },
            { ArtifactTypeEnum.TestCase, "TC" },
            { ArtifactTypeEnum.Incident, "IN" },
            { ArtifactTypeEnum.Release, "RL" },
            { ArtifactTypeEnum.TestRun, "TR" },
            { ArtifactTypeEnum.Task, "TK" },
            { ArtifactTypeEnum.TestStep, "TS" },
            { ArtifactTypeEnum.TestSet, "TX" },
            { ArtifactTypeEnum.AutomationHost, "AH" },
            { ArtifactTypeEnum.AutomationEngine, "AE" },
            { ArtifactTypeEnum.RequirementStep, "RS" },
            { ArtifactTypeEnum.TestRunStep, "RN" },
            { ArtifactTypeEnum.Document, "DC" },
            { ArtifactTypeEnum.Risk, "RK" }
        };

        /// <summary>
        /// The names of the key properties of the artifacts, by artifact type
        /// </summary>
        private static readonly Dictionary<ArtifactTypeEnum, string> artifactIdProperties = new Dictionary<ArtifactTypeEnum, string>()
        {
            { ArtifactTypeEnum.Requirement, "RequirementId" },
            { ArtifactTypeEnum.TestCase, "TestCaseId" },
            { ArtifactTypeEnum.Incident, "IncidentId" },
            { ArtifactTypeEnum.Release, "ReleaseId" },
            { ArtifactTypeEnum.TestRun, "TestRunId" },
            { ArtifactTypeEnum.Task, "TaskId" },
            { ArtifactTypeEnum.TestStep, "TestStepId" },
            { ArtifactTypeEnum.TestSet, "TestSetId" },
            { ArtifactTypeEnum.AutomationHost, "AutomationHostId" },
            { ArtifactTypeEnum.AutomationEngine, "AutomationEngineId" },
            { ArtifactTypeEnum.RequirementStep, "RequirementStepId" },
            { ArtifactTypeEnum.TestRunStep, "TestRunStepId" },
            { ArtifactTypeEnum.Document, "AttachmentId" },
            { ArtifactTypeEnum.Risk, "RiskId" }
        };

        /// <summary>
        /// The type of the artifact, taken from the name of the entity class (Requirement, TestCase, ...; a view
        /// class such as RequirementView gives the type of its artifact)
        /// </summary>
        public virtual ArtifactTypeEnum ArtifactType
        {
            get
            {
                string typeName = GetType().Name;
                if (typeName.EndsWith("View") && typeName.Length > 4)
                {
                    typeName = typeName.Substring(0, typeName.Length - 4);
                }
                ArtifactTypeEnum artifactType;
                if (Enum.TryParse<ArtifactTypeEnum>(typeName, out artifactType) && Enum.IsDefined(typeof(ArtifactTypeEnum), artifactType))
                {
                    return artifactType;
                }
                return ArtifactTypeEnum.None;
            }
        }

        /// <summary>
        /// The id of the artifact: the value of the entity's key property (e.g. RequirementId for a requirement
        /// and for a requirement's view row)
        /// </summary>
        public virtual int ArtifactId
        {
            get
            {
                string idPropertyName;
                if (!artifactIdProperties.TryGetValue(ArtifactType, out idPropertyName))
                {
                    idPropertyName = GetType().Name + "Id";
                }
                PropertyInfo idProperty = GetType().GetProperty(idPropertyName, BindingFlags.Public | BindingFlags.Instance);
                if (idProperty != null)
                {
                    object value = idProperty.GetValue(this, null);
                    if (value is int)
                    {
                        return (int)value;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// The token that identifies the artifact to the user: its type's prefix and its id (e.g. RQ12)
        /// </summary>
        public string ArtifactToken
        {
            get
            {
                string prefix;
                if (!artifactPrefixes.TryGetValue(ArtifactType, out prefix))
                {
                    prefix = "";
                }
                return prefix + ArtifactId;
            }
        }

        /// <summary>
        /// Does the entity have a field (property) of the given name
        /// </summary>
        /// <param name="propertyName">The name of the field</param>
        /// <returns>True if it has</returns>
        public bool ContainsProperty(string propertyName)
        {
            if (String.IsNullOrEmpty(propertyName))
            {
                return false;
            }
            return GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance) != null;
        }

        /// <summary>
        /// Makes a copy of the artifact's field values (a shallow copy that is not tracked), used to keep the
        /// state before a change (e.g. for the notifications)
        /// </summary>
        /// <returns>The copy</returns>
        public Artifact Clone()
        {
            return ArtifactHelper.Clone(this);
        }

        /// <summary>
        /// Makes a copy of the artifact's field values, as the given type
        /// </summary>
        /// <typeparam name="T">The type of the artifact</typeparam>
        /// <returns>The copy</returns>
        public T Clone<T>() where T : Artifact
        {
            return (T)ArtifactHelper.Clone(this);
        }
    }

    /// <summary>
    /// The row of an artifact's list view with the values of the artifact's custom properties (the columns
    /// CUSTOM_01 ... CUSTOM_30 of TST_ARTIFACT_CUSTOM_PROPERTY, serialized as text), as the services and
    /// the list filters read them by field name
    /// </summary>
    public abstract class ArtifactListView : Artifact
    {
        public string Custom_01 { get; set; }
        public string Custom_02 { get; set; }
        public string Custom_03 { get; set; }
        public string Custom_04 { get; set; }
        public string Custom_05 { get; set; }
        public string Custom_06 { get; set; }
        public string Custom_07 { get; set; }
        public string Custom_08 { get; set; }
        public string Custom_09 { get; set; }
        public string Custom_10 { get; set; }
        public string Custom_11 { get; set; }
        public string Custom_12 { get; set; }
        public string Custom_13 { get; set; }
        public string Custom_14 { get; set; }
        public string Custom_15 { get; set; }
        public string Custom_16 { get; set; }
        public string Custom_17 { get; set; }
        public string Custom_18 { get; set; }
        public string Custom_19 { get; set; }
        public string Custom_20 { get; set; }
        public string Custom_21 { get; set; }
        public string Custom_22 { get; set; }
        public string Custom_23 { get; set; }
        public string Custom_24 { get; set; }
        public string Custom_25 { get; set; }
        public string Custom_26 { get; set; }
        public string Custom_27 { get; set; }
        public string Custom_28 { get; set; }
        public string Custom_29 { get; set; }
        public string Custom_30 { get; set; }
    }
}
