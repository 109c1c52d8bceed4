using System;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// The base of the version 5.0 SOAP web service: the session-based authentication, project connection,
    /// permission and fault handling that it shares with the version 4.0 Import/Export service
    /// </summary>
    public class SoapServiceBase : v4_0.ServiceBase
    {
    }
}
