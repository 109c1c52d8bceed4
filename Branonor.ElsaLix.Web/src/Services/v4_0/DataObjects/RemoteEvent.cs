using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an event to be written to the application event log
    /// </summary>
    public class RemoteEvent
    {
        /// <summary>
        /// The type of the event (error, warning, information, ...)
        /// </summary>
        public int EventLogEntryType;

        /// <summary>
        /// The message of the event
        /// </summary>
        public string Message;

        /// <summary>
        /// The details (e.g. stack trace) of the event
        /// </summary>
        public string Details;
    }
}
