using System;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;

using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.Ajax.Json;
using Branonor.ElsaLix.Web.Services.Rest;

namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// Creates the host of an Ajax (JSON) service of the pages, named by the Factory attribute of its .svc file
    /// </summary>
    /// <remarks>
    /// The host is the REST host (webHttp endpoints with the wrapped-request formatter, see RestServiceHostFactory);
    /// in addition an error that the operation throws reaches the page as a JSON fault with its message, as the
    /// ASP.NET AJAX script behavior (enableWebScript) answers it, which Mono's WCF does not do
    /// </remarks>
    public class AjaxServiceHostFactory : RestServiceHostFactory
    {
        /// <summary>
        /// Creates the host of a service class
        /// </summary>
        /// <param name="serviceType">The service class</param>
        /// <param name="baseAddresses">The base addresses of the service</param>
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            return new AjaxServiceHost(serviceType, baseAddresses);
        }
    }

    /// <summary>
    /// The host of an Ajax service: a REST host whose webHttp endpoints answer errors as JSON faults
    /// </summary>
    public class AjaxServiceHost : RestServiceHost
    {
        /// <summary>
        /// Creates the host
        /// </summary>
        /// <param name="serviceType">The service class</param>
        /// <param name="baseAddresses">The base addresses of the service</param>
        public AjaxServiceHost(Type serviceType, params Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        {
        }

        /// <summary>
        /// Adds the JSON faults and the JSON object replies to the webHttp endpoints (after the REST behaviors the base adds)
        /// </summary>
        protected override void OnOpening()
        {
            //Without a configured endpoint, the service is reached through the contract that carries the others
            //(e.g. ITestExecutionExploratoryService with the navigation and form contracts)
            if (this.Description.Endpoints.Count == 0)
            {
                Type contract = MainContract(this.Description.ServiceType);
                foreach (Uri baseAddress in this.BaseAddresses)
                {
                    if (contract != null && (baseAddress.Scheme == Uri.UriSchemeHttp || baseAddress.Scheme == Uri.UriSchemeHttps))
                    {
                        WebHttpBinding binding = new WebHttpBinding(baseAddress.Scheme == Uri.UriSchemeHttps ? WebHttpSecurityMode.Transport : WebHttpSecurityMode.None);
                        binding.MaxReceivedMessageSize = Int32.MaxValue;
                        binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                        binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                        AddServiceEndpoint(contract, binding, baseAddress);
                    }
                }
            }

            //No help page, as WebServiceHost does: Mono serves it by a listener of its own (a WSHttpBinding one, whose
            //transaction flow leaves an open transaction on the thread that opens the host)
            ServiceDebugBehavior debug = this.Description.Behaviors.Find<ServiceDebugBehavior>();
            if (debug == null)
            {
                debug = new ServiceDebugBehavior();
                this.Description.Behaviors.Add(debug);
            }
            debug.HttpHelpPageEnabled = false;
            debug.HttpsHelpPageEnabled = false;

            base.OnOpening();
            foreach (ServiceEndpoint endpoint in this.Description.Endpoints)
            {
                //The REST host has given each webHttp endpoint the webHttp behavior (and a binding of its own)
                if (endpoint.Behaviors.Find<WebHttpBehavior>() != null && endpoint.Behaviors.Find<AjaxFaultBehavior>() == null)
                {
                    endpoint.Behaviors.Add(new AjaxFaultBehavior());
                }
            }
        }
        /// <summary>
        /// The service contract of the service class that inherits the most other contracts
        /// </summary>
        private static Type MainContract(Type serviceType)
        {
            Type main = null;
            foreach (Type type in serviceType.GetInterfaces())
            {
                if (type.IsDefined(typeof(ServiceContractAttribute), false) && (main == null || type.GetInterfaces().Length > main.GetInterfaces().Length))
                {
                    main = type;
                }
            }
            return main;
        }
    }

    /// <summary>
    /// The body of the JSON fault that an Ajax operation's error gives the page
    /// </summary>
    [DataContract(Name = "JsonFault", Namespace = "")]
    public class AjaxFault
    {
        /// <summary>The details of the exception (not given out)</summary>
        [DataMember(Order = 1)]
        public string ExceptionDetail { get; set; }

        /// <summary>The full name of the type of the exception</summary>
        [DataMember(Order = 2)]
        public string ExceptionType { get; set; }

        /// <summary>The message of the exception</summary>
        [DataMember(Order = 3)]
        public string Message { get; set; }

        /// <summary>The stack trace (not given out)</summary>
        [DataMember(Order = 4)]
        public string StackTrace { get; set; }
    }

    /// <summary>
    /// Answers the error of an Ajax operation with HTTP 500 and the JSON fault (its type and message), marked by the
    /// jsonerror header; a WebFaultException keeps its own answer
    /// </summary>
    public class AjaxFaultErrorHandler : IErrorHandler
    {
        private const string CLASS_NAME = "Branonor.ElsaLix.Web.Services.Ajax.AjaxFaultErrorHandler::";

        /// <summary>
        /// The error is logged by the operation itself
        /// </summary>
        public bool HandleError(Exception error)
        {
            return !IsWebFault(error);
        }

        /// <summary>
        /// Makes the JSON fault of the error
        /// </summary>
        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            if (error == null || IsWebFault(error))
            {
                return;
            }
            Logger.LogWarningEvent(CLASS_NAME + "ProvideFault", error.GetType().FullName + ": " + error.Message);

            AjaxFault detail = new AjaxFault();
            detail.ExceptionType = error.GetType().FullName;
            detail.Message = error.Message;
            fault = Message.CreateMessage(version, null, detail, new DataContractJsonSerializer(typeof(AjaxFault)));
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            HttpResponseMessageProperty response = new HttpResponseMessageProperty();
            response.StatusCode = HttpStatusCode.InternalServerError;
            response.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
            response.Headers["jsonerror"] = "true";
            fault.Properties.Add(HttpResponseMessageProperty.Name, response);
        }

        /// <summary>
        /// Is the error a WebFaultException (plain or generic), answered by the REST fault handler
        /// </summary>
        private static bool IsWebFault(Exception error)
        {
            if (error is WebFaultException)
            {
                return true;
            }
            Type type = (error == null) ? null : error.GetType();
            return type != null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(WebFaultException<>);
        }
    }

    /// <summary>
    /// Writes the reply of an operation: a <see cref="JsonDictionaryOfStrings"/> as one JSON object whose members are
    /// its entries (Mono's JSON serializer would write a list of key/value pairs); a reply of a type derived from the
    /// operation's return type (e.g. a SortedDataItem for a DataItem) with its known types; any other reply by the
    /// formatter it wraps, which also reads the requests
    /// </summary>
    public class AjaxReplyFormatter : IDispatchMessageFormatter
    {
        private readonly IDispatchMessageFormatter formatter;
        private readonly OperationDescription operation;

        /// <summary>
        /// Wraps the formatter of an operation
        /// </summary>
        /// <param name="formatter">The formatter that reads the requests and writes the other replies</param>
        /// <param name="operation">The operation (null if not known)</param>
        public AjaxReplyFormatter(IDispatchMessageFormatter formatter, OperationDescription operation)
        {
            this.formatter = formatter;
            this.operation = operation;
        }

        /// <summary>
        /// Reads the request by the wrapped formatter
        /// </summary>
        public void DeserializeRequest(Message message, object[] parameters)
        {
            this.formatter.DeserializeRequest(message, parameters);
        }

        /// <summary>
        /// Writes the reply
        /// </summary>
        public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
        {
            JsonDictionaryOfStrings dictionary = result as JsonDictionaryOfStrings;
            Type returnType = (this.operation != null && this.operation.Messages.Count > 1 && this.operation.Messages[1].Body.ReturnValue != null) ? this.operation.Messages[1].Body.ReturnValue.Type : null;
            Message reply;
            if (dictionary != null)
            {
                reply = Message.CreateMessage(messageVersion, (string)null, new JsonObjectBodyWriter(dictionary));
            }
            else if (result != null && returnType != null && result.GetType() != returnType)
            {
                System.Collections.Generic.List<Type> knownTypes = new System.Collections.Generic.List<Type>(this.operation.KnownTypes);
                knownTypes.Add(result.GetType());
                reply = Message.CreateMessage(messageVersion, (string)null, result, new DataContractJsonSerializer(returnType, knownTypes));
            }
            else
            {
                return this.formatter.SerializeReply(messageVersion, parameters, result);
            }
            reply.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            HttpResponseMessageProperty response = new HttpResponseMessageProperty();
            response.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
            reply.Properties.Add(HttpResponseMessageProperty.Name, response);
            return reply;
        }

        /// <summary>
        /// Writes a dictionary of strings in the JSON form of the XML of a message body: an object, a string member per entry
        /// </summary>
        private class JsonObjectBodyWriter : BodyWriter
        {
            private readonly JsonDictionaryOfStrings dictionary;

            public JsonObjectBodyWriter(JsonDictionaryOfStrings dictionary)
                : base(true)
            {
                this.dictionary = dictionary;
            }

            protected override void OnWriteBodyContents(System.Xml.XmlDictionaryWriter writer)
            {
                writer.WriteStartElement("root");
                writer.WriteAttributeString("type", "object");
                foreach (System.Collections.Generic.KeyValuePair<string, string> entry in this.dictionary)
                {
                    writer.WriteStartElement(entry.Key);
                    if (entry.Value == null)
                    {
                        writer.WriteAttributeString("type", "null");
                    }
                    else
                    {
                        writer.WriteAttributeString("type", "string");
                        writer.WriteString(entry.Value);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }

    /// <summary>
    /// Adds the <see cref="AjaxFaultErrorHandler"/> to the channel dispatcher of an endpoint, and the
    /// <see cref="AjaxReplyFormatter"/> to its operations
    /// </summary>
    public class AjaxFaultBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.ChannelDispatcher.ErrorHandlers.Add(new AjaxFaultErrorHandler());
            foreach (DispatchOperation dispatchOperation in endpointDispatcher.DispatchRuntime.Operations)
            {
                if (dispatchOperation.Formatter != null && !(dispatchOperation.Formatter is AjaxReplyFormatter))
                {
                    dispatchOperation.Formatter = new AjaxReplyFormatter(dispatchOperation.Formatter, endpoint.Contract.Operations.Find(dispatchOperation.Name));
                }
            }
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
