// Stand-in for the part of .NET Framework 4.8's WebHttpBehavior that Mono 6.8 lacks: it answers a
// WebFaultException (or WebFaultException<T>) thrown by a REST operation with its HTTP status code and its
// detail, serialized as JSON when the request asks for JSON, else as XML; any other exception with 500 and the
// generic message. Added to a REST endpoint by
// web.config (behavior extension "webFaults") or by a service host factory.
using System;
using System.Configuration;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace System.ServiceModel.Web
{
    public class WebFaultErrorHandler : IErrorHandler
    {
        public bool HandleError(Exception error)
        {
            //Every error of a REST operation is answered here: Mono's own fault for any other exception cannot be
            //written by its web encoder and brings the process down
            return true;
        }

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            HttpStatusCode statusCode;
            object detail;
            if (error is WebFaultException plain)
            {
                statusCode = plain.StatusCode;
                detail = null;
            }
            else if (!WebFaultDetail(error, out statusCode, out detail))
            {
                //Any other exception: 500 with the generic message, as .NET answers it (no exception detail)
                statusCode = HttpStatusCode.InternalServerError;
                detail = "The server encountered an error processing the request.";
            }

            //The status goes to the client as it is: forms authentication must not turn a 401 into a redirect to the log-in page
            System.Web.HttpContext httpContext = System.ServiceModel.Activation.AspNetCompatibilityContext.Current;
            if (httpContext != null)
            {
                httpContext.Response.SuppressFormsAuthenticationRedirect = true;
            }

            bool json = WantsJson();
            if (detail == null)
            {
                fault = Message.CreateMessage(version, null, new EmptyBodyWriter());
            }
            else if (json)
            {
                fault = Message.CreateMessage(version, null, detail, new DataContractJsonSerializer(detail.GetType()));
            }
            else
            {
                fault = Message.CreateMessage(version, null, detail, new DataContractSerializer(detail.GetType()));
            }
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(json ? WebContentFormat.Json : WebContentFormat.Xml));
            HttpResponseMessageProperty response = new HttpResponseMessageProperty { StatusCode = statusCode };
            response.Headers[HttpResponseHeader.ContentType] = json ? "application/json; charset=utf-8" : "application/xml; charset=utf-8";
            fault.Properties.Add(HttpResponseMessageProperty.Name, response);
        }

        /// <summary>Reads the status code and detail of a WebFaultException&lt;T&gt;</summary>
        private static bool WebFaultDetail(Exception error, out HttpStatusCode statusCode, out object detail)
        {
            statusCode = HttpStatusCode.InternalServerError;
            detail = null;
            Type type = error == null ? null : error.GetType();
            if (type == null || !type.IsGenericType || type.GetGenericTypeDefinition() != typeof(WebFaultException<>))
            {
                return false;
            }
            statusCode = (HttpStatusCode)type.GetProperty("StatusCode").GetValue(error, null);
            detail = type.GetProperty("Detail").GetValue(error, null);
            return true;
        }

        private static bool WantsJson()
        {
            OperationContext context = OperationContext.Current;
            if (context == null || !context.IncomingMessageProperties.ContainsKey(HttpRequestMessageProperty.Name))
            {
                return false;
            }
            HttpRequestMessageProperty request = (HttpRequestMessageProperty)context.IncomingMessageProperties[HttpRequestMessageProperty.Name];
            string accept = request.Headers[HttpRequestHeader.Accept] ?? "";
            string contentType = request.Headers[HttpRequestHeader.ContentType] ?? "";
            return accept.Contains("json") || (!accept.Contains("xml") && contentType.Contains("json"));
        }
    }

    /// <summary>Adds the WebFaultErrorHandler to the channel dispatcher of an endpoint</summary>
    public class WebFaultBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) { }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Insert(0, new WebFaultErrorHandler());
        }

        public void Validate(ServiceEndpoint endpoint) { }
    }

    /// <summary>The web.config element of the WebFaultBehavior</summary>
    public class WebFaultBehaviorElement : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(WebFaultBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new WebFaultBehavior();
        }
    }
}
