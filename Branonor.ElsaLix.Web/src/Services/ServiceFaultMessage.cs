using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Branonor.ElsaLix.Web.Services
{
    /// <summary>
    /// The detail of a fault raised by the web services (SOAP and REST) of every version
    /// </summary>
    [DataContract(Namespace = "http://www.branonor.com/ElsaLix/Services/Fault/")]
    public class ServiceFaultMessage
    {
        /// <summary>
        /// The type of fault (e.g. SessionNotAuthenticated, AuthorizationViolation, NotConnectedToProject)
        /// </summary>
        [DataMember]
        public string Type { get; set; }

        /// <summary>
        /// The message that describes the fault
        /// </summary>
        [DataMember]
        public string Message { get; set; }

        /// <summary>
        /// The type name of the exception the fault was made from (if any)
        /// </summary>
        [DataMember]
        public string ExceptionType { get; set; }
    }

    /// <summary>
    /// A SOAP fault of the web services: its detail is a <see cref="ServiceFaultMessage"/>
    /// and its fault code the type of fault
    /// </summary>
    public class SoapServiceFaultException : FaultException<ServiceFaultMessage>
    {
        /// <summary>
        /// Creates the fault
        /// </summary>
        /// <param name="detail">The detail of the fault</param>
        public SoapServiceFaultException(ServiceFaultMessage detail)
            : base(detail, new FaultReason(detail.Message ?? detail.Type ?? ""), new FaultCode(detail.Type ?? "ServiceFault"))
        {
        }
    }
}
