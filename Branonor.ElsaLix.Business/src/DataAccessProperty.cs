/*
 * Holds one named value tagged with an access kind (insert, update, delete or select, as data or
 * key), all readable and writable through plain properties, with no validation of name, kind or
 * value.
 */
namespace Branonor.ElsaLix.Business
{
    public class DataAccessProperty
    {
        protected string name;
        protected DataAccessPropertyType propertyType;
        protected object propertyValue;

        /// <summary>
        /// Numbering starts at 1, so a default-initialized value is 0 and matches no named member.
        /// </summary>
        public enum DataAccessPropertyType
        {
            InsertData = 1,
            InsertKey = 2,
            UpdateData = 3,
            UpdateKey = 4,
            DeleteKey = 5,
            SelectData = 6,
            SelectKey = 7
        }

        /// <summary>
        /// Leaves propertyValue null until PropertyValue is set.
        /// </summary>
        public DataAccessProperty(string name, DataAccessPropertyType propertyType)
        {
            this.propertyType = propertyType;
            this.name = name;
        }

        public DataAccessProperty(string name, DataAccessPropertyType propertyType, object propertyValue)
        {
            this.propertyType = propertyType;
            this.name = name;
            this.propertyValue = propertyValue;
        }

        public object PropertyValue
        {
            get { return propertyValue; }
            set { propertyValue = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public DataAccessPropertyType PropertyType
        {
            get { return propertyType; }
            set { propertyType = value; }
        }
    }
}
