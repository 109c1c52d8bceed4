using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents an option set on a custom property
    /// </summary>
    public class RemoteCustomPropertyOption
    {
        /// <summary>
        /// The id of the option
        /// </summary>
        public int CustomPropertyOptionId;

        /// <summary>
        /// The value of the option
        /// </summary>
        public string Value;
    }
}
