using System;

namespace Branonor.ElsaLix.Web.Services.Utils
{
    /// <summary>
    /// Marks a member of a web service data object as read-only: the server fills it in when the
    /// object is returned and ignores any value a client sends in it
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a member of a web service data object as optional: a client may leave it out
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class OptionalAttribute : Attribute
    {
    }
}
