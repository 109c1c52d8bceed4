using System;

namespace Branonor.ElsaLix.Web.Services.Utils
{
    /// <summary>
    /// Marks a field of a service data object that the server fills: a value sent by the client is ignored
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
    public class ReadOnlyAttribute : Attribute
    {
    }
}
