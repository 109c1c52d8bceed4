using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace Branonor.ElsaLix.Web.Services.Wsdl
{
    /// <summary>
    /// Creates the <see cref="FlatWsdlServiceHost"/> of a SOAP service (named by the Factory attribute of its .svc file)
    /// </summary>
    /// <remarks>
    /// Mono's ServiceHostFactory.CreateServiceHost(string, Uri[]) is not implemented, so this factory
    /// resolves the service type named in the .svc file itself
    /// </remarks>
    public class FlatWsdlServiceHostFactory : ServiceHostFactory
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
            FlatWsdlServiceHost host = new FlatWsdlServiceHost(serviceType, baseAddresses);
            //Mono does not call the flat WSDL export extension: its ?wsdl is made flat once the host is open
            host.Opened += (sender, e) => System.ServiceModel.Description.FlatWsdlMetadata.Apply(host);
            return host;
        }
    }
}
