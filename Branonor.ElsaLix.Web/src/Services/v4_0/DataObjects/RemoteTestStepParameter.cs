using System;

namespace Branonor.ElsaLix.Web.Services.v4_0.DataObjects
{
    /// <summary>
    /// Represents a parameter value passed to a linked test step
    /// </summary>
    public class RemoteTestStepParameter
    {
        /// <summary>
        /// The name of the parameter
        /// </summary>
        public string Name;

        /// <summary>
        /// The value of the parameter
        /// </summary>
        public string Value;
    }
}
