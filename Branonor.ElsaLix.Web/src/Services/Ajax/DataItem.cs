/*
 * Holds one row for the Ajax services: display flags and paging counts as public fields, plus
 * DataItemField entries keyed by field name. Clone builds a new item with fresh copies of each
 * field definition, so the copy and the original share no field objects. The copy keeps the
 * constructor defaults for the flags, counts and keys, so primaryKey and childCount stay -1.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Services;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.Common;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    public class DataItem
    {
        public bool summary;
        public bool expanded;
        public bool attachment;
        public bool alternate;
        public int indent;
        public int pageCount;
        public int currPage;
        public int visibleCount;
        public int totalCount;
        public int primaryKey = -1;
        public int childCount = -1;

        protected System.Collections.Generic.Dictionary<string, DataItemField> fields;

        public DataItem()
		{
            // The dictionary is created here, so Fields and Clone only see null if the setter
            // assigns it.
            fields = new System.Collections.Generic.Dictionary<string, DataItemField>();
		}

        //This is needed because the default implementation uses value
        //semantics on a pointer
        public DataItem Clone()
        {
            DataItem result = new DataItem();
            foreach (System.Collections.Generic.KeyValuePair<string, DataItemField> originalField in this.fields)
            {
                DataItemField clonedField = new DataItemField();
                DataItemField original = originalField.Value;
                clonedField.fieldName = original.fieldName;
                clonedField.lookupName = original.lookupName;
                clonedField.caption = original.caption;
                clonedField.fieldType = original.fieldType;
                clonedField.allowDragAndDrop = original.allowDragAndDrop;
                // Each copy is keyed by its own fieldName, not the source key. Dictionary.Add
                // throws if two fields share a name or a name is null.
                result.Fields.Add(clonedField.fieldName, clonedField);
            }
            return result;
        }

        public System.Collections.Generic.Dictionary<string, DataItemField> Fields
        {
            get
            {
                return fields;
            }
            set
            {
                fields = value;
            }
        }

        /// <summary>
        /// The id of the artifact of the row (-1 if none)
        /// </summary>
        public int PrimaryKey
        {
            get
            {
                return primaryKey;
            }
            set
            {
                primaryKey = value;
            }
        }
    }
}
