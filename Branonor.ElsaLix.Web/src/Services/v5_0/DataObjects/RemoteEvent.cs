namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Represents an event registered in the system
    /// </summary>
    public class RemoteEvent
    {
        /// <summary>
        /// The id of the event log entry type
        /// </summary>
        public int EventLogEntryType;

        /// <summary>
        /// The short message describing the event
        /// </summary>
        public string Message;

        /// <summary>
        /// The extended details of the event, should be formatted as HTML and is optional
        /// </summary>
        public string Details;
    }
}
