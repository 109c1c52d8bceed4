using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// The definition of a custom property of a type of artifact in a project template (TST_CUSTOM_PROPERTY)
    /// </summary>
    public class CustomProperty : Entity
    {
        /// <summary>
        /// The types of custom property (TST_CUSTOM_PROPERTY_TYPE). Text = 1 and List = 2 are the numbers of
        /// the first commit's CustomProperty.CustomPropertyType; the others follow on.
        /// </summary>
        public enum CustomPropertyTypeEnum
        {
            Text = 1,
            List = 2,
            Number = 3,
            /// <summary>Same as Number</summary>
            Integer = 3,
            Decimal = 4,
            YesNo = 5,
            /// <summary>Same as YesNo</summary>
            Boolean = 5,
            Date = 6,
            MultiList = 7,
            User = 8,
            DateList = 9,
            IntegerList = 10
        }

        /// <summary>The highest property number an artifact can hold (Custom_01 ... Custom_30)</summary>
        public const int MAX_PROPERTY_NUMBER = 30;

        public CustomProperty()
        {
            Options = new TrackableCollection<CustomPropertyOptionValue>();
        }

        /// <summary>Custom property id</summary>
        public int CustomPropertyId { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Custom property type id</summary>
        public int CustomPropertyTypeId { get; set; }
        /// <summary>Custom property list id</summary>
        public int? CustomPropertyListId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Legacy name</summary>
        public string LegacyName { get; set; }
        /// <summary>Property number</summary>
        public int PropertyNumber { get; set; }
        /// <summary>Is deleted</summary>
        public bool IsDeleted { get; set; }

        /// <summary>The name of the artifact field that holds the value (Custom_01 ... Custom_30)</summary>
        public string CustomPropertyFieldName
        {
            get { return "Custom_" + PropertyNumber.ToString("00", CultureInfo.InvariantCulture); }
        }

        /// <summary>The name of the type of custom property</summary>
        public string CustomPropertyTypeName
        {
            get
            {
                if (Type != null)
                {
                    return Type.Name;
                }
                return Enum.GetName(typeof(CustomPropertyTypeEnum), CustomPropertyTypeId);
            }
        }

        /// <summary>The type of custom property</summary>
        public CustomPropertyType Type { get; set; }

        /// <summary>The custom list of a list property</summary>
        public CustomPropertyList List { get; set; }

        /// <summary>The option values set on the property</summary>
        public TrackableCollection<CustomPropertyOptionValue> Options { get; set; }
    }

    /// <summary>
    /// A type of custom property (TST_CUSTOM_PROPERTY_TYPE)
    /// </summary>
    public class CustomPropertyType : Entity
    {
        /// <summary>Custom property type id</summary>
        public int CustomPropertyTypeId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }

        /// <summary>The .NET type that holds a value of the type (e.g. System.Int32)</summary>
        public string SystemType { get; set; }
    }

    /// <summary>
    /// An option that a custom property can have (TST_CUSTOM_PROPERTY_OPTION)
    /// </summary>
    public class CustomPropertyOption : Entity
    {
        /// <summary>Custom property option id</summary>
        public int CustomPropertyOptionId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// The value of an option set on a custom property (TST_CUSTOM_PROPERTY_OPTION_VALUE)
    /// </summary>
    public class CustomPropertyOptionValue : Entity
    {
        /// <summary>Custom property option id</summary>
        public int CustomPropertyOptionId { get; set; }
        /// <summary>Custom property id</summary>
        public int CustomPropertyId { get; set; }

        /// <summary>The value of the option (serialized as text)</summary>
        public string Value { get; set; }
    }

    /// <summary>
    /// A custom list of values, used by the list custom properties (TST_CUSTOM_PROPERTY_LIST)
    /// </summary>
    public class CustomPropertyList : Entity
    {
        public CustomPropertyList()
        {
            Values = new TrackableCollection<CustomPropertyValue>();
        }

        /// <summary>Custom property list id</summary>
        public int CustomPropertyListId { get; set; }
        /// <summary>Project template id</summary>
        public int ProjectTemplateId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
        /// <summary>Is sorted on value</summary>
        public bool IsSortedOnValue { get; set; }

        /// <summary>The values of the list</summary>
        public TrackableCollection<CustomPropertyValue> Values { get; set; }
    }

    /// <summary>
    /// A value of a custom list (TST_CUSTOM_PROPERTY_VALUE)
    /// </summary>
    public class CustomPropertyValue : Entity
    {
        /// <summary>Custom property value id</summary>
        public int CustomPropertyValueId { get; set; }
        /// <summary>Custom property list id</summary>
        public int CustomPropertyListId { get; set; }
        /// <summary>Name</summary>
        public string Name { get; set; }
        /// <summary>Is active</summary>
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// The custom property values of one artifact (TST_ARTIFACT_CUSTOM_PROPERTY), with the definitions
    /// of the properties of its artifact type
    /// </summary>
    public class ArtifactCustomProperty : Entity
    {
        public ArtifactCustomProperty()
        {
            CustomPropertyDefinitions = new List<CustomProperty>();
        }

        /// <summary>Artifact id</summary>
        public int ArtifactId { get; set; }
        /// <summary>Artifact type id</summary>
        public int ArtifactTypeId { get; set; }
        /// <summary>Project id</summary>
        public int ProjectId { get; set; }

        /// <summary>The value of custom property 1 (serialized as text)</summary>
        public string Custom_01 { get; set; }

        /// <summary>The value of custom property 2 (serialized as text)</summary>
        public string Custom_02 { get; set; }

        /// <summary>The value of custom property 3 (serialized as text)</summary>
        public string Custom_03 { get; set; }

        /// <summary>The value of custom property 4 (serialized as text)</summary>
        public string Custom_04 { get; set; }

        /// <summary>The value of custom property 5 (serialized as text)</summary>
        public string Custom_05 { get; set; }

        /// <summary>The value of custom property 6 (serialized as text)</summary>
        public string Custom_06 { get; set; }

        /// <summary>The value of custom property 7 (serialized as text)</summary>
        public string Custom_07 { get; set; }

        /// <summary>The value of custom property 8 (serialized as text)</summary>
        public string Custom_08 { get; set; }

        /// <summary>The value of custom property 9 (serialized as text)</summary>
        public string Custom_09 { get; set; }

        /// <summary>The value of custom property 10 (serialized as text)</summary>
        public string Custom_10 { get; set; }

        /// <summary>The value of custom property 11 (serialized as text)</summary>
        public string Custom_11 { get; set; }

        /// <summary>The value of custom property 12 (serialized as text)</summary>
        public string Custom_12 { get; set; }

        /// <summary>The value of custom property 13 (serialized as text)</summary>
        public string Custom_13 { get; set; }

        /// <summary>The value of custom property 14 (serialized as text)</summary>
        public string Custom_14 { get; set; }

        /// <summary>The value of custom property 15 (serialized as text)</summary>
        public string Custom_15 { get; set; }

        /// <summary>The value of custom property 16 (serialized as text)</summary>
        public string Custom_16 { get; set; }

        /// <summary>The value of custom property 17 (serialized as text)</summary>
        public string Custom_17 { get; set; }

        /// <summary>The value of custom property 18 (serialized as text)</summary>
        public string Custom_18 { get; set; }

        /// <summary>The value of custom property 19 (serialized as text)</summary>
        public string Custom_19 { get; set; }

        /// <summary>The value of custom property 20 (serialized as text)</summary>
        public string Custom_20 { get; set; }

        /// <summary>The value of custom property 21 (serialized as text)</summary>
        public string Custom_21 { get; set; }

        /// <summary>The value of custom property 22 (serialized as text)</summary>
        public string Custom_22 { get; set; }

        /// <summary>The value of custom property 23 (serialized as text)</summary>
        public string Custom_23 { get; set; }

        /// <summary>The value of custom property 24 (serialized as text)</summary>
        public string Custom_24 { get; set; }

        /// <summary>The value of custom property 25 (serialized as text)</summary>
        public string Custom_25 { get; set; }

        /// <summary>The value of custom property 26 (serialized as text)</summary>
        public string Custom_26 { get; set; }

        /// <summary>The value of custom property 27 (serialized as text)</summary>
        public string Custom_27 { get; set; }

        /// <summary>The value of custom property 28 (serialized as text)</summary>
        public string Custom_28 { get; set; }

        /// <summary>The value of custom property 29 (serialized as text)</summary>
        public string Custom_29 { get; set; }

        /// <summary>The value of custom property 30 (serialized as text)</summary>
        public string Custom_30 { get; set; }

        /// <summary>The definitions of the custom properties of the artifact's type</summary>
        public List<CustomProperty> CustomPropertyDefinitions { get; set; }

        /// <summary>
        /// The value of the custom property with the given number
        /// </summary>
        /// <param name="propertyNumber">The number of the property (1 for Custom_01)</param>
        /// <returns>The serialized value, null if not set</returns>
        public object CustomProperty(int propertyNumber)
        {
            PropertyInfo property = FieldProperty(propertyNumber);
            return property.GetValue(this, null);
        }

        /// <summary>
        /// Sets the value of the custom property with the given number
        /// </summary>
        /// <param name="propertyNumber">The number of the property (1 for Custom_01)</param>
        /// <param name="value">The value (a serialized string, or a value that is serialized here)</param>
        public void SetCustomProperty(int propertyNumber, object value)
        {
            PropertyInfo property = FieldProperty(propertyNumber);
            property.SetValue(this, DatabaseExtensions.ToDatabaseSerialization(value), null);
        }

        /// <summary>
        /// Does the artifact have a custom property field of the given name (e.g. Custom_01)
        /// </summary>
        /// <param name="fieldName">The field name</param>
        /// <returns>True if it has</returns>
        public bool ContainsProperty(string fieldName)
        {
            if (String.IsNullOrEmpty(fieldName))
            {
                return false;
            }
            return GetType().GetProperty(fieldName, BindingFlags.Public | BindingFlags.Instance) != null;
        }

        /// <summary>
        /// Makes an untracked copy of the values (keeping the same definitions list)
        /// </summary>
        /// <returns>The copy</returns>
        public ArtifactCustomProperty Clone()
        {
            return CustomPropertyHelper.Clone(this);
        }

        private PropertyInfo FieldProperty(int propertyNumber)
        {
            if (propertyNumber < 1 || propertyNumber > DataModel.CustomProperty.MAX_PROPERTY_NUMBER)
            {
                throw new ArgumentOutOfRangeException("propertyNumber", propertyNumber, "Custom property numbers run from 1 to " + DataModel.CustomProperty.MAX_PROPERTY_NUMBER);
            }
            return GetType().GetProperty("Custom_" + propertyNumber.ToString("00", CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Copies the custom property values of an artifact
    /// </summary>
    public static class CustomPropertyHelper
    {
        /// <summary>
        /// Makes an untracked copy of an artifact's custom property values (keeping the same definitions list)
        /// </summary>
        /// <param name="artifactCustomProperty">The custom property values</param>
        /// <returns>The copy (null if null is passed)</returns>
        public static ArtifactCustomProperty Clone(ArtifactCustomProperty artifactCustomProperty)
        {
            if (artifactCustomProperty == null)
            {
                return null;
            }
            ArtifactCustomProperty copy = ArtifactHelper.Clone(artifactCustomProperty);
            copy.CustomPropertyDefinitions = artifactCustomProperty.CustomPropertyDefinitions;
            return copy;
        }
    }
}
