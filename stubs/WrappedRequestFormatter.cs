// Stand-in for the part of .NET Framework 4.8's WebHttpBehavior that Mono 6.8 lacks: the request formatter of
// REST operations. Mono 6.8 cannot read a request body of several parts (WebMessageBodyStyle.Wrapped or
// WrappedRequest, in JSON or XML: the operation is not called and the client gets 200 with an empty body), and
// a POST with an empty JSON body brings the whole server process down. This formatter reads the request as
// .NET does: the UriTemplate path and query variables go to their parameters, and the body's wrapper object
// (JSON object or XML element) hands each member to the parameter of the same name; a bare body goes to the one
// parameter left. An empty body is read as no parts. Replies are still written by the formatter that
// WebHttpBehavior installed. Added to REST endpoints by WrappedRequestBehavior (web.config behavior extension
// "wrappedRequests", or a service host factory), after webHttp.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Web;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace System.ServiceModel.Web
{
    /// <summary>
    /// Reads the parameters of a REST operation from the request URL and body (see the top of the file)
    /// </summary>
    public class WrappedRequestFormatter : IDispatchMessageFormatter
    {
        private readonly OperationDescription operation;
        private readonly IDispatchMessageFormatter replyFormatter;
        private readonly Uri baseAddress;
        private readonly UriTemplate template;
        private readonly bool wrappedRequest;
        private readonly List<MessagePartDescription> parts;
        private readonly QueryStringConverter converter = new QueryStringConverter();

        /// <summary>
        /// Creates the formatter of one operation
        /// </summary>
        /// <param name="operation">The operation</param>
        /// <param name="endpoint">The endpoint (its address is the base of the UriTemplate)</param>
        /// <param name="replyFormatter">The formatter that writes the replies</param>
        public WrappedRequestFormatter(OperationDescription operation, ServiceEndpoint endpoint, IDispatchMessageFormatter replyFormatter)
        {
            this.operation = operation;
            this.replyFormatter = replyFormatter;
            this.baseAddress = endpoint.Address.Uri;

            WebGetAttribute webGet = operation.Behaviors.Find<WebGetAttribute>();
            WebInvokeAttribute webInvoke = operation.Behaviors.Find<WebInvokeAttribute>();
            this.parts = new List<MessagePartDescription>(operation.Messages[0].Body.Parts);

            string uriTemplate = (webGet != null) ? webGet.UriTemplate : (webInvoke != null ? webInvoke.UriTemplate : null);
            if (String.IsNullOrEmpty(uriTemplate))
            {
                //The default: the operation name, and for a GET each parameter in the query string
                StringBuilder builder = new StringBuilder(operation.Name);
                if (webGet != null)
                {
                    for (int i = 0; i < this.parts.Count; i++)
                    {
                        builder.Append(i == 0 ? "?" : "&").Append(this.parts[i].Name).Append("={").Append(this.parts[i].Name).Append("}");
                    }
                }
                uriTemplate = builder.ToString();
            }
            this.template = new UriTemplate(uriTemplate);

            WebMessageBodyStyle bodyStyle = (webGet != null) ? webGet.BodyStyle : (webInvoke != null ? webInvoke.BodyStyle : WebMessageBodyStyle.Bare);
            this.wrappedRequest = (bodyStyle == WebMessageBodyStyle.Wrapped || bodyStyle == WebMessageBodyStyle.WrappedRequest);
        }

        /// <summary>
        /// Fills the parameters of the operation from the request
        /// </summary>
        public void DeserializeRequest(Message message, object[] parameters)
        {
            try
            {
                ReadParameters(message, parameters);
            }
            catch (Exception caught)
            {
                //A request that cannot be read is answered with 400, as WCF does. Mono answers an exception thrown
                //here with an empty 200, so the operation's invoker throws it instead (RequestErrorInvoker)
                Exception exception = (caught is TargetInvocationException && caught.InnerException != null) ? caught.InnerException : caught;
                bool badRequest = (exception is SerializationException || exception is XmlException || exception is FormatException
                    || exception is InvalidCastException || exception is OverflowException || exception is ArgumentException
                    || exception is InvalidOperationException);
                Exception error = badRequest
                    ? new WebFaultException<string>("The request could not be read: " + exception.Message, System.Net.HttpStatusCode.BadRequest)
                    : exception;
                OperationContext context = OperationContext.Current;
                if (context == null)
                {
                    throw error;
                }
                context.IncomingMessageProperties[RequestErrorInvoker.PROPERTY_REQUEST_ERROR] = error;
            }
        }

        private void ReadParameters(Message message, object[] parameters)
        {
            //The variables of the UriTemplate (path and query)
            NameValueCollection variables = new NameValueCollection(StringComparer.OrdinalIgnoreCase);
            Uri requestUri = RequestUri(message);
            if (requestUri != null)
            {
                UriTemplateMatch match = this.template.Match(EndpointBase(requestUri), requestUri);
                if (match != null)
                {
                    foreach (string key in match.BoundVariables.AllKeys)
                    {
                        variables[key] = match.BoundVariables[key];
                    }
                }
            }

            string accept = AcceptOf(message);
            if (accept != null && accept.IndexOf("json", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                SetJsonReply();
            }

            List<int> bodyParts = new List<int>();
            for (int i = 0; i < this.parts.Count; i++)
            {
                MessagePartDescription part = this.parts[i];
                string value = variables[part.Name];
                if (value != null || IsTemplateVariable(part.Name))
                {
                    parameters[part.Index] = (value == null) ? DefaultOf(part.Type) : this.converter.ConvertStringToValue(value, part.Type);
                }
                else
                {
                    parameters[part.Index] = DefaultOf(part.Type);
                    bodyParts.Add(i);
                }
            }
            if (bodyParts.Count == 0)
            {
                return;
            }

            XElement body = ReadBody(message);
            if (body != null && body.Name.LocalName == "root" && body.Attribute("type") != null)
            {
                //A JSON request is answered in JSON (unless the client asked otherwise), as automatic format selection does
                SetJsonReplyUnlessAccepted(message);
            }
            if (body == null)
            {
                //An empty body: no parts
                return;
            }
            bool json = (body.Attribute("type") != null && body.Name.LocalName == "root");
            if (!this.wrappedRequest && bodyParts.Count == 1)
            {
                MessagePartDescription part = this.parts[bodyParts[0]];
                parameters[part.Index] = json ? ReadJson(body, part.Type, body.Name.LocalName) : ReadXml(body, part.Type, body.Name.LocalName, body.Name.NamespaceName);
                return;
            }
            foreach (int i in bodyParts)
            {
                MessagePartDescription part = this.parts[i];
                XElement member = null;
                foreach (XElement element in body.Elements())
                {
                    if (element.Name.LocalName == part.Name || (json && element.Name.LocalName == "item" && (string)element.Attribute("item") == part.Name))
                    {
                        member = element;
                        break;
                    }
                }
                if (member != null)
                {
                    parameters[part.Index] = json ? ReadJson(member, part.Type, member.Name.LocalName) : ReadXml(member, part.Type, member.Name.LocalName, member.Name.NamespaceName);
                }
            }
        }

        /// <summary>
        /// Writes the reply (by the formatter that WebHttpBehavior installed)
        /// </summary>
        public Message SerializeReply(MessageVersion messageVersion, object[] parameters, object result)
        {
            OperationContext context = OperationContext.Current;
            if (context == null || !context.IncomingMessageProperties.ContainsKey(REPLY_JSON))
            {
                return this.replyFormatter.SerializeReply(messageVersion, parameters, result);
            }

            //A JSON reply: the return value as the body (bare), as .NET writes it
            Message reply;
            Type returnType = (this.operation.Messages.Count > 1 && this.operation.Messages[1].Body.ReturnValue != null) ? this.operation.Messages[1].Body.ReturnValue.Type : null;
            if (returnType == null || returnType == typeof(void))
            {
                reply = Message.CreateMessage(messageVersion, null, new EmptyBodyWriter());
            }
            else
            {
                reply = Message.CreateMessage(messageVersion, null, result, new DataContractJsonSerializer(returnType));
            }
            reply.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            HttpResponseMessageProperty response = new HttpResponseMessageProperty();
            response.Headers[System.Net.HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
            reply.Properties.Add(HttpResponseMessageProperty.Name, response);
            return reply;
        }

        /// <summary>
        /// The property of the request that asks for a JSON reply
        /// </summary>
        private const string REPLY_JSON = "ElsaLix.ReplyJson";

        private static void SetJsonReply()
        {
            OperationContext context = OperationContext.Current;
            if (context != null && !context.IncomingMessageProperties.ContainsKey(REPLY_JSON))
            {
                context.IncomingMessageProperties.Add(REPLY_JSON, true);
            }
        }

        private static void SetJsonReplyUnlessAccepted(Message message)
        {
            string accept = AcceptOf(message);
            if (String.IsNullOrEmpty(accept) || accept.IndexOf("xml", StringComparison.OrdinalIgnoreCase) < 0)
            {
                SetJsonReply();
            }
        }

        private static string AcceptOf(Message message)
        {
            if (message.Properties.ContainsKey(HttpRequestMessageProperty.Name))
            {
                return ((HttpRequestMessageProperty)message.Properties[HttpRequestMessageProperty.Name]).Headers["Accept"];
            }
            return null;
        }

        private bool IsTemplateVariable(string name)
        {
            foreach (string variable in this.template.PathSegmentVariableNames)
            {
                if (String.Equals(variable, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            foreach (string variable in this.template.QueryValueVariableNames)
            {
                if (String.Equals(variable, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The base address of the endpoint as the client named the host (the request may name it differently)
        /// </summary>
        private Uri EndpointBase(Uri requestUri)
        {
            UriBuilder builder = new UriBuilder(requestUri);
            builder.Path = this.baseAddress.AbsolutePath;
            builder.Query = "";
            builder.Fragment = "";
            return builder.Uri;
        }

        private static Uri RequestUri(Message message)
        {
            if (message.Properties.ContainsKey("UriTemplateMatchResults"))
            {
                UriTemplateMatch match = message.Properties["UriTemplateMatchResults"] as UriTemplateMatch;
                if (match != null && match.RequestUri != null)
                {
                    return match.RequestUri;
                }
            }
            //Mono gives the endpoint's address as Via; the request's own address is the message's To
            if (message.Headers.To != null)
            {
                return message.Headers.To;
            }
            return message.Properties.Via;
        }

        private static object DefaultOf(Type type)
        {
            return (type.IsValueType) ? Activator.CreateInstance(type) : null;
        }

        /// <summary>
        /// Reads the body as an element: the JSON infoset (root element 'root') or the XML; null if empty
        /// </summary>
        private static XElement ReadBody(Message message)
        {
            if (message.IsEmpty)
            {
                return null;
            }
            XmlDictionaryReader reader;
            try
            {
                reader = message.GetReaderAtBodyContents();
            }
            catch (XmlException)
            {
                return null;
            }
            using (reader)
            {
                reader.MoveToContent();
                if (reader.NodeType != XmlNodeType.Element)
                {
                    return null;
                }
                if (reader.LocalName == "Binary" && reader.NamespaceURI == "")
                {
                    //A body of another content type (e.g. none given): read as JSON if it looks so, else as XML
                    byte[] bytes = reader.ReadElementContentAsBase64();
                    return ParseRaw(bytes);
                }
                XElement element = XElement.Load(reader.ReadSubtree());
                if (element.Name.LocalName == "root" && element.Attribute("type") != null && !element.HasElements && element.Value.Length == 0
                    && (string)element.Attribute("type") != "object")
                {
                    return null;
                }
                return element;
            }
        }

        private static XElement ParseRaw(byte[] bytes)
        {
            string text = Encoding.UTF8.GetString(bytes).Trim().TrimStart('\uFEFF');
            if (text.Length == 0)
            {
                return null;
            }
            if (text[0] == '{' || text[0] == '[')
            {
                byte[] json = Encoding.UTF8.GetBytes(text);
                using (XmlDictionaryReader jsonReader = JsonReaderWriterFactory.CreateJsonReader(json, XmlDictionaryReaderQuotas.Max))
                {
                    return XElement.Load(jsonReader);
                }
            }
            return XElement.Parse(text);
        }

        private static object ReadJson(XElement element, Type type, string rootName)
        {
            DataContractJsonSerializer serializer = new DataContractJsonSerializer(type, rootName);
            using (XmlReader reader = element.CreateReader())
            {
                //Mono's JSON serializer reads an array (e.g. an int[] part) only through a dictionary reader
                return serializer.ReadObject(XmlDictionaryReader.CreateDictionaryReader(reader));
            }
        }

        private static object ReadXml(XElement element, Type type, string name, string ns)
        {
            DataContractSerializer serializer = new DataContractSerializer(type, name, ns);
            using (XmlReader reader = element.CreateReader())
            {
                return serializer.ReadObject(reader);
            }
        }
    }

    /// <summary>
    /// Stops the call of a REST operation whose request could not be read: instead of the operation it throws the
    /// error the <see cref="WrappedRequestFormatter"/> met, as Mono hands on an operation's own exception (inside a
    /// TargetInvocationException), so that the error handlers answer it. Mono calls no parameter inspector.
    /// </summary>
    public class RequestErrorInvoker : IOperationInvoker
    {
        /// <summary>The property of the request that holds the error met while reading it</summary>
        public const string PROPERTY_REQUEST_ERROR = "ElsaLix.RequestError";

        private readonly IOperationInvoker inner;

        public RequestErrorInvoker(IOperationInvoker inner)
        {
            this.inner = inner;
        }

        public bool IsSynchronous
        {
            get { return this.inner.IsSynchronous; }
        }

        public object[] AllocateInputs()
        {
            return this.inner.AllocateInputs();
        }

        public object Invoke(object instance, object[] inputs, out object[] outputs)
        {
            OperationContext context = OperationContext.Current;
            if (context != null && context.IncomingMessageProperties.ContainsKey(PROPERTY_REQUEST_ERROR))
            {
                throw new TargetInvocationException((Exception)context.IncomingMessageProperties[PROPERTY_REQUEST_ERROR]);
            }
            return this.inner.Invoke(instance, inputs, out outputs);
        }

        public IAsyncResult InvokeBegin(object instance, object[] inputs, AsyncCallback callback, object state)
        {
            return this.inner.InvokeBegin(instance, inputs, callback, state);
        }

        public object InvokeEnd(object instance, out object[] outputs, IAsyncResult result)
        {
            return this.inner.InvokeEnd(instance, out outputs, result);
        }
    }

    /// <summary>
    /// The body of a reply that has none (a void operation, a fault without detail). Mono writes a message made
    /// without a body as a nil element, which its JSON writer cannot write (the process goes down).
    /// </summary>
    internal class EmptyBodyWriter : BodyWriter
    {
        internal EmptyBodyWriter()
            : base(true)
        {
        }

        protected override void OnWriteBodyContents(XmlDictionaryWriter writer)
        {
        }
    }

    /// <summary>
    /// Wraps the message encoding of a REST binding so that a request with an empty body is read as an empty
    /// message: Mono's web message encoder brings the server process down on an empty JSON body (see the top
    /// of the file). Applied by <see cref="WrappedRequestBehavior.GuardEmptyBody"/>.
    /// </summary>
    public class EmptyBodyMessageEncodingBindingElement : MessageEncodingBindingElement
    {
        private readonly MessageEncodingBindingElement inner;

        public EmptyBodyMessageEncodingBindingElement(MessageEncodingBindingElement inner)
        {
            this.inner = inner;
        }

        public override MessageVersion MessageVersion
        {
            get { return this.inner.MessageVersion; }
            set { this.inner.MessageVersion = value; }
        }

        public override MessageEncoderFactory CreateMessageEncoderFactory()
        {
            return new EmptyBodyMessageEncoderFactory(this.inner.CreateMessageEncoderFactory());
        }

        public override BindingElement Clone()
        {
            return new EmptyBodyMessageEncodingBindingElement((MessageEncodingBindingElement)this.inner.Clone());
        }

        public override T GetProperty<T>(BindingContext context)
        {
            return this.inner.GetProperty<T>(context);
        }

        public override bool CanBuildChannelListener<TChannel>(BindingContext context)
        {
            return context.CanBuildInnerChannelListener<TChannel>();
        }

        public override IChannelListener<TChannel> BuildChannelListener<TChannel>(BindingContext context)
        {
            context.BindingParameters.Add(this);
            return context.BuildInnerChannelListener<TChannel>();
        }
    }

    internal class EmptyBodyMessageEncoderFactory : MessageEncoderFactory
    {
        private readonly MessageEncoderFactory inner;
        private readonly EmptyBodyMessageEncoder encoder;

        internal EmptyBodyMessageEncoderFactory(MessageEncoderFactory inner)
        {
            this.inner = inner;
            this.encoder = new EmptyBodyMessageEncoder(inner.Encoder);
        }

        public override MessageEncoder Encoder
        {
            get { return this.encoder; }
        }

        public override MessageVersion MessageVersion
        {
            get { return this.inner.MessageVersion; }
        }
    }

    internal class EmptyBodyMessageEncoder : MessageEncoder
    {
        private readonly MessageEncoder inner;

        internal EmptyBodyMessageEncoder(MessageEncoder inner)
        {
            this.inner = inner;
        }

        public override string ContentType
        {
            get { return this.inner.ContentType; }
        }

        public override string MediaType
        {
            get { return this.inner.MediaType; }
        }

        public override MessageVersion MessageVersion
        {
            get { return this.inner.MessageVersion; }
        }

        public override bool IsContentTypeSupported(string contentType)
        {
            return this.inner.IsContentTypeSupported(contentType);
        }

        public override T GetProperty<T>()
        {
            return this.inner.GetProperty<T>();
        }

        public override Message ReadMessage(ArraySegment<byte> buffer, BufferManager bufferManager, string contentType)
        {
            if (buffer.Count == 0 || IsBlank(buffer.Array, buffer.Offset, buffer.Count))
            {
                return Message.CreateMessage(this.inner.MessageVersion, null);
            }
            return this.inner.ReadMessage(buffer, bufferManager, contentType);
        }

        public override Message ReadMessage(Stream stream, int maxSizeOfHeaders, string contentType)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            byte[] bytes = copy.ToArray();
            if (bytes.Length == 0 || IsBlank(bytes, 0, bytes.Length))
            {
                return Message.CreateMessage(this.inner.MessageVersion, null);
            }
            return this.inner.ReadMessage(new MemoryStream(bytes), maxSizeOfHeaders, contentType);
        }

        public override void WriteMessage(Message message, Stream stream)
        {
            this.inner.WriteMessage(message, stream);
        }

        public override ArraySegment<byte> WriteMessage(Message message, int maxMessageSize, BufferManager bufferManager, int messageOffset)
        {
            return this.inner.WriteMessage(message, maxMessageSize, bufferManager, messageOffset);
        }

        private static bool IsBlank(byte[] bytes, int offset, int count)
        {
            for (int i = offset; i < offset + count; i++)
            {
                if (bytes[i] != (byte)' ' && bytes[i] != (byte)'\t' && bytes[i] != (byte)'\r' && bytes[i] != (byte)'\n')
                {
                    return false;
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Installs <see cref="WrappedRequestFormatter"/> on each operation of a REST endpoint (add it after webHttp)
    /// </summary>
    public class WrappedRequestBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                if (!endpointDispatcher.DispatchRuntime.Operations.Contains(operation.Name))
                {
                    continue;
                }
                DispatchOperation dispatchOperation = endpointDispatcher.DispatchRuntime.Operations[operation.Name];
                dispatchOperation.DeserializeRequest = true;
                dispatchOperation.Formatter = new WrappedRequestFormatter(operation, endpoint, dispatchOperation.Formatter);
                dispatchOperation.Invoker = new RequestErrorInvoker(dispatchOperation.Invoker);
            }
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        /// <summary>
        /// Makes the binding of a REST endpoint read an empty request body as an empty message (see
        /// <see cref="EmptyBodyMessageEncodingBindingElement"/>); call it before the host opens
        /// </summary>
        /// <param name="endpoint">The endpoint</param>
        public static void GuardEmptyBody(ServiceEndpoint endpoint)
        {
            BindingElementCollection elements = endpoint.Binding.CreateBindingElements();
            for (int i = 0; i < elements.Count; i++)
            {
                MessageEncodingBindingElement encoding = elements[i] as MessageEncodingBindingElement;
                if (encoding != null && !(encoding is EmptyBodyMessageEncodingBindingElement))
                {
                    elements[i] = new EmptyBodyMessageEncodingBindingElement(encoding);
                    CustomBinding binding = new CustomBinding(elements);
                    binding.Name = endpoint.Binding.Name;
                    binding.Namespace = endpoint.Binding.Namespace;
                    binding.OpenTimeout = endpoint.Binding.OpenTimeout;
                    binding.CloseTimeout = endpoint.Binding.CloseTimeout;
                    binding.SendTimeout = endpoint.Binding.SendTimeout;
                    binding.ReceiveTimeout = endpoint.Binding.ReceiveTimeout;
                    endpoint.Binding = binding;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The web.config element of <see cref="WrappedRequestBehavior"/> (behavior extension "wrappedRequests")
    /// </summary>
    public class WrappedRequestBehaviorElement : BehaviorExtensionElement
    {
        public override Type BehaviorType
        {
            get { return typeof(WrappedRequestBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new WrappedRequestBehavior();
        }
    }
}
