using System;
using System.Collections.Generic;
using System.Linq;

using Branonor.ElsaLix.Business;
using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.Ajax.DataObjects
{
    /// <summary>
    /// A data validation exception of an Ajax service that carries the validation messages (one per field) for the client
    /// </summary>
    public class DataValidationExceptionEx : DataValidationException
    {
        private List<ValidationMessage> messages;

        /// <summary>
        /// Creates the exception from its validation messages
        /// </summary>
        /// <param name="messages">The validation messages</param>
        public DataValidationExceptionEx(List<ValidationMessage> messages)
            : base(String.Join(" ", (messages ?? new List<ValidationMessage>()).Select(m => m.Message)))
        {
            this.messages = messages ?? new List<ValidationMessage>();
        }

        /// <summary>
        /// The validation messages
        /// </summary>
        public List<ValidationMessage> Messages
        {
            get
            {
                return this.messages;
            }
        }
    }
}
