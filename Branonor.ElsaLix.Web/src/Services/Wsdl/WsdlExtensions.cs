using System;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Web.Services.Description;

namespace Branonor.ElsaLix.Web.Services.Wsdl
{
    /// <summary>
    /// The options of <see cref="WsdlExtensions"/>
    /// </summary>
    public class WsdlExtensionsConfig
    {
        /// <summary>
        /// Put the XML schemas inside the WSDL document instead of importing them (flat WSDL)
        /// </summary>
        public bool SingleFile { get; set; }

        /// <summary>
        /// The address to publish in the WSDL as the location of the service (null: the endpoint's own)
        /// </summary>
        public Uri Location { get; set; }
    }

    /// <summary>
    /// An endpoint behavior that changes the exported WSDL of the endpoint: flat (one file) and/or
    /// with another service location
    /// </summary>
    public class WsdlExtensions : IEndpointBehavior, IWsdlExportExtension
    {
        private readonly WsdlExtensionsConfig config;

        /// <summary>
        /// Creates the behavior
        /// </summary>
        /// <param name="config">The options</param>
        public WsdlExtensions(WsdlExtensionsConfig config)
        {
            this.config = config;
        }

        #region IWsdlExportExtension

        /// <summary>
        /// Nothing to change in the contract
        /// </summary>
        public void ExportContract(WsdlExporter exporter, WsdlContractConversionContext context)
        {
        }

        /// <summary>
        /// Makes the WSDL flat and sets the location of the service
        /// </summary>
        public void ExportEndpoint(WsdlExporter exporter, WsdlEndpointConversionContext context)
        {
            if (this.config.SingleFile)
            {
                SingleFileExporter.ExportEndpoint(exporter);
            }
            if (this.config.Location != null && context.WsdlPort != null)
            {
                foreach (object extension in context.WsdlPort.Extensions)
                {
                    SoapAddressBinding soapAddress = extension as SoapAddressBinding;
                    if (soapAddress != null)
                    {
                        soapAddress.Location = this.config.Location.ToString();
                    }
                }
            }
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
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }

        #endregion
    }
}
