using System;

namespace Branonor.ElsaLix.Web.Services.v6_0
{
    /// <summary>
    /// The names under which the parts of the v6.0 SOAP service log their events
    /// </summary>
    public partial class SoapService
    {
        /// <summary>The name of the class followed by the separator of the method name</summary>
        private const string STUB_CLASS_NAME = "Branonor.ElsaLix.Web.Services.v6_0.SoapService::";
    }
}
