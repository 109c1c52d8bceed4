using System;
using System.Runtime.Serialization;

using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// One field (column) of a <see cref="DataItem"/>: its definition (name, caption, type, lookup) and its value
    /// </summary>
    [DataContract(Namespace = "Branonor.ElsaLix.Web.Services.Ajax")]
    public class DataItemField
    {
        [DataMember(Name = "LookupName", EmitDefaultValue = false)]
        public string lookupName;

        [DataMember(Name = "Caption", EmitDefaultValue = false)]
        public string caption;

        public string fieldName;
        public Artifact.ArtifactFieldTypeEnum fieldType;
        public bool allowDragAndDrop;

        protected string textValue;
        protected int? intValue;
        protected bool editable = true;

        /// <summary>
        /// The name of the field (the property of the artifact, e.g. ReleaseId or Custom_01)
        /// </summary>
        [DataMember]
        public string FieldName
        {
            get
            {
                return this.fieldName;
            }
            set
            {
                this.fieldName = value;
            }
        }

        /// <summary>
        /// The type of the field
        /// </summary>
        [DataMember]
        public Artifact.ArtifactFieldTypeEnum FieldType
        {
            get
            {
                return this.fieldType;
            }
            set
            {
                this.fieldType = value;
            }
        }

        /// <summary>
        /// Can the column be moved by drag and drop
        /// </summary>
        [DataMember]
        public bool AllowDragAndDrop
        {
            get
            {
                return this.allowDragAndDrop;
            }
            set
            {
                this.allowDragAndDrop = value;
            }
        }

        /// <summary>
        /// The value as text (the text of a text field, the display name of a lookup)
        /// </summary>
        [DataMember]
        public string TextValue
        {
            get
            {
                return this.textValue;
            }
            set
            {
                this.textValue = value;
            }
        }

        /// <summary>
        /// The value as an integer (the id of a lookup, an integer field)
        /// </summary>
        [DataMember]
        public int? IntValue
        {
            get
            {
                return this.intValue;
            }
            set
            {
                this.intValue = value;
            }
        }

        /// <summary>
        /// Can the user change the field
        /// </summary>
        [DataMember]
        public bool Editable
        {
            get
            {
                return this.editable;
            }
            set
            {
                this.editable = value;
            }
        }
    }
}
