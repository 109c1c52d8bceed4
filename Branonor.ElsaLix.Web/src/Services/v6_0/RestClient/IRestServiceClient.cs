using System;

namespace Branonor.ElsaLix.Web.Services.v6_0.RestClient
{
    /// <summary>
    /// The v6.0 REST contract as the RPC clients see it: the operations of <see cref="v6_0.IRestService"/>
    /// </summary>
    public interface IRestServiceClient : v6_0.IRestService
    {
    }
}
