using System.Collections.Generic;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Helper method used to get information about instant messages
    /// </summary>
    public class RemoteMessageInfo
    {
        /// <summary>
        /// The number of unread messages (if any)
        /// </summary>
        public int? UnreadMessages;

        /// <summary>
        /// The ids of the users currently online
        /// </summary>
        public List<int> OnlineUsers;
    }
}
