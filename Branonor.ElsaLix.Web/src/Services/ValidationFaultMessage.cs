using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Branonor.ElsaLix.Web.Services
{
    /// <summary>
    /// The detail of a fault raised when data sent to the web services fails validation
    /// </summary>
    [DataContract(Namespace = "http://www.branonor.com/ElsaLix/Services/Fault/")]
    public class ValidationFaultMessage
    {
        /// <summary>
        /// Creates an empty validation fault message
        /// </summary>
        public ValidationFaultMessage()
        {
            this.Messages = new List<ValidationFaultMessageItem>();
        }

        /// <summary>
        /// The summary of the validation failure
        /// </summary>
        [DataMember]
        public string Summary { get; set; }

        /// <summary>
        /// The failure of each field that was not valid
        /// </summary>
        [DataMember]
        public List<ValidationFaultMessageItem> Messages { get; set; }
    }

    /// <summary>
    /// The validation failure of one field
    /// </summary>
    [DataContract(Namespace = "http://www.branonor.com/ElsaLix/Services/Fault/")]
    public class ValidationFaultMessageItem
    {
        /// <summary>
        /// The name of the field that failed validation
        /// </summary>
        [DataMember]
        public string FieldName { get; set; }

        /// <summary>
        /// Why the field failed validation
        /// </summary>
        [DataMember]
        public string Message { get; set; }
    }
}
