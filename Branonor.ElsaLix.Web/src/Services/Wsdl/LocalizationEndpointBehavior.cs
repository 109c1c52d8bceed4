using System;
using System.Globalization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Threading;

namespace Branonor.ElsaLix.Web.Services.Wsdl
{
    /// <summary>
    /// An endpoint behavior that answers each call in the culture the client asks for (its Accept-Language header),
    /// so that the messages of faults come in the client's language
    /// </summary>
    public class LocalizationEndpointBehavior : IEndpointBehavior, IDispatchMessageInspector
    {
        private readonly bool useRequestCulture;

        /// <summary>
        /// Creates the behavior
        /// </summary>
        /// <param name="useRequestCulture">Use the culture of the request (false: leave the server's culture)</param>
        public LocalizationEndpointBehavior(bool useRequestCulture)
        {
            this.useRequestCulture = useRequestCulture;
        }

        #region IDispatchMessageInspector

        /// <summary>
        /// Sets the culture of the thread from the Accept-Language header of the request
        /// </summary>
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            if (!this.useRequestCulture || !request.Properties.ContainsKey(HttpRequestMessageProperty.Name))
            {
                return null;
            }
            HttpRequestMessageProperty httpRequest = (HttpRequestMessageProperty)request.Properties[HttpRequestMessageProperty.Name];
            string acceptLanguage = httpRequest.Headers["Accept-Language"];
            if (String.IsNullOrEmpty(acceptLanguage))
            {
                return null;
            }
            foreach (string language in acceptLanguage.Split(','))
            {
                string name = language.Split(';')[0].Trim();
                if (name.Length == 0 || name == "*")
                {
                    continue;
                }
                try
                {
                    CultureInfo culture = CultureInfo.GetCultureInfo(name);
                    Thread.CurrentThread.CurrentUICulture = culture;
                    if (!culture.IsNeutralCulture)
                    {
                        Thread.CurrentThread.CurrentCulture = culture;
                    }
                    break;
                }
                catch (CultureNotFoundException)
                {
                    //Try the next language
                }
            }
            return null;
        }

        /// <summary>
        /// Nothing to do on the reply
        /// </summary>
        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }

        #endregion

        #region IEndpointBehavior

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(this);
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        #endregion
    }
}
