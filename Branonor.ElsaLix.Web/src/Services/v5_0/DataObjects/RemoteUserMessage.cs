/*
 * Reports how many unread messages one user has.
 */
using System;
using System.Web;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    public class RemoteUserMessage
    {
        public Int32 UserId;
        public Int32 UnreadMessages;
    }
}
