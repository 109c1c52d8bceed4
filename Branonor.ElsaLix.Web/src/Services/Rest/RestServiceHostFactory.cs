using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Web;

namespace Branonor.ElsaLix.Web.Services.Rest
{
    /// <summary>
    /// Creates the <see cref="RestServiceHost"/> of a REST service (named by the Factory attribute of its .svc file)
    /// </summary>
    /// <remarks>
    /// Mono's ServiceHostFactory.CreateServiceHost(string, Uri[]) is not implemented, so this factory
    /// resolves the service type named in the .svc file itself
    /// </remarks>
    public class RestServiceHostFactory : ServiceHostFactory
    {
        /// <summary>
        /// Creates the host of the service named by the .svc file
        /// </summary>
        /// <param name="constructorString">The full name of the service class</param>
        /// <param name="baseAddresses">The base addresses of the service</param>
        public override ServiceHostBase CreateServiceHost(string constructorString, Uri[] baseAddresses)
        {
            return CreateServiceHost(ServiceTypeResolver.Resolve(constructorString), baseAddresses);
        }

        /// <summary>
        /// Creates the host of a service class
        /// </summary>
        /// <param name="serviceType">The service class</param>
        /// <param name="baseAddresses">The base addresses of the service</param>
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            return new RestServiceHost(serviceType, baseAddresses);
        }
    }

    /// <summary>
    /// The host of a REST service: like WebServiceHost, it gives the service a webHttpBinding endpoint at each
    /// base address when the configuration names none, and makes each webHttp endpoint answer REST calls:
    /// the webHttp behavior, the WebFaultException handling and the request formatter of wrapped requests
    /// </summary>
    public class RestServiceHost : ServiceHost
    {
        /// <summary>
        /// Creates the host
        /// </summary>
        /// <param name="serviceType">The service class</param>
        /// <param name="baseAddresses">The base addresses of the service</param>
        public RestServiceHost(Type serviceType, params Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        {
        }

        /// <summary>
        /// Adds the default endpoints and the REST behaviors before the host opens
        /// </summary>
        protected override void OnOpening()
        {
            if (this.Description.Endpoints.Count == 0)
            {
                Type contract = FindContract(this.Description.ServiceType);
                foreach (Uri baseAddress in this.BaseAddresses)
                {
                    if (baseAddress.Scheme == Uri.UriSchemeHttp || baseAddress.Scheme == Uri.UriSchemeHttps)
                    {
                        WebHttpBinding binding = new WebHttpBinding(baseAddress.Scheme == Uri.UriSchemeHttps ? WebHttpSecurityMode.Transport : WebHttpSecurityMode.None);
                        binding.MaxReceivedMessageSize = Int32.MaxValue;
                        binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;
                        binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                        AddServiceEndpoint(contract, binding, baseAddress);
                    }
                }
            }

            foreach (ServiceEndpoint endpoint in this.Description.Endpoints)
            {
                if (!(endpoint.Binding is WebHttpBinding))
                {
                    continue;
                }
                //Mono's web encoder brings the process down on an empty JSON body
                WrappedRequestBehavior.GuardEmptyBody(endpoint);
                if (endpoint.Behaviors.Find<WebHttpBehavior>() == null)
                {
                    WebHttpBehavior webHttp = new WebHttpBehavior();
                    webHttp.AutomaticFormatSelectionEnabled = true;
                    endpoint.Behaviors.Add(webHttp);
                }
                if (endpoint.Behaviors.Find<WebFaultBehavior>() == null)
                {
                    endpoint.Behaviors.Add(new WebFaultBehavior());
                }
                //The request formatter replaces the one webHttp installs, so it comes last
                endpoint.Behaviors.Remove<WrappedRequestBehavior>();
                endpoint.Behaviors.Add(new WrappedRequestBehavior());
            }

            base.OnOpening();
        }

        /// <summary>
        /// The service contract that the service class implements
        /// </summary>
        private static Type FindContract(Type serviceType)
        {
            foreach (Type type in serviceType.GetInterfaces())
            {
                if (type.IsDefined(typeof(ServiceContractAttribute), false))
                {
                    return type;
                }
            }
            throw new InvalidOperationException("The service type '" + serviceType.FullName + "' implements no service contract");
        }
    }
}
