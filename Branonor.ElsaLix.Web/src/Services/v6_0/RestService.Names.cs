using System;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The names under which the parts of the v6.0 REST service log their events
    /// </summary>
    public partial class RestService
    {
        /// <summary>The name of the class (without separator)</summary>
        private const string ClassName = "Branonor.ElsaLix.Web.Services.v6_0.RestService";

        /// <summary>The name of the class followed by the separator of the method name</summary>
        private const string className = ClassName + "::";

        /// <summary>The prefix of the log source of each method</summary>
        private readonly string baseLogFile = ClassName + "::";
    }
}
