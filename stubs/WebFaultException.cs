// Stand-in for System.ServiceModel.Web.WebFaultException and WebFaultException<T> of .NET Framework 4.8,
// which Mono 6.8's System.ServiceModel.Web lacks. WebFaultErrorHandler turns one that an operation throws
// into its HTTP status code and detail body, as the framework does.
using System.Net;
using System.ServiceModel;

namespace System.ServiceModel.Web
{
    /// <summary>A fault that a REST operation throws to answer with an HTTP status code.</summary>
    public class WebFaultException : FaultException
    {
        public WebFaultException(HttpStatusCode statusCode)
            : base(statusCode.ToString())
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
    }

    /// <summary>A fault that a REST operation throws to answer with an HTTP status code and a detail body.</summary>
    public class WebFaultException<T> : FaultException<T>
    {
        public WebFaultException(T detail, HttpStatusCode statusCode)
            : base(detail, statusCode.ToString())
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; private set; }
    }
}
