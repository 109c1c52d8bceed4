namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Used specifically for sending messages to other users
    /// </summary>
    public class RemoteMessageIndividual
    {
        /// <summary>
        /// The id of the recipient
        /// </summary>
        public int RecipientUserId;

        /// <summary>
        /// The message
        /// </summary>
        public string MessageText;
    }
}
