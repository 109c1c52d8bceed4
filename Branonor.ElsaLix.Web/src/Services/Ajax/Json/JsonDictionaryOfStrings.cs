using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services.Ajax.Json
{
    /// <summary>
    /// A dictionary of strings that is serialized as one JSON object (each key a member), not as a list of key/value pairs
    /// </summary>
    [Serializable]
    public class JsonDictionaryOfStrings : Dictionary<string, string>, ISerializable
    {
        /// <summary>
        /// Creates an empty dictionary
        /// </summary>
        public JsonDictionaryOfStrings()
        {
        }

        /// <summary>
        /// Reads the dictionary back from its serialized members
        /// </summary>
        protected JsonDictionaryOfStrings(SerializationInfo info, StreamingContext context)
        {
            foreach (SerializationEntry entry in info)
            {
                this.Add(entry.Name, (entry.Value == null) ? null : entry.Value.ToString());
            }
        }

        /// <summary>
        /// Writes each entry as a member of the serialized object
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            foreach (KeyValuePair<string, string> entry in this)
            {
                info.AddValue(entry.Key, entry.Value);
            }
        }
    }
}
