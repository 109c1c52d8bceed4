using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents an application setting
    /// </summary>
    public class RemoteSetting
    {
        public string Name;

        /// <summary>
        /// Values travel as strings, whatever the setting, and must be converted by the reader.
        /// </summary>
        public string Value;
    }
}
