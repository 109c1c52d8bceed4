using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using Branonor.ElsaLix.Common;
using Branonor.ElsaLix.Web.Services.Utils;

namespace Branonor.ElsaLix.Web.Services.Wsdl
{
    /// <summary>
    /// Extends ServiceHost functionality. It allows to generate flat wsdl for services,
    /// additionally to standard wsdl (that is requested using ?wsdl suffix). To request flat
    /// wsdl suffix should be changed to ?fwsdl.
    /// </summary>
    public class FlatWsdlServiceHost : ServiceHost
    {
        #region Private Constants

        /// <summary>
        /// The name of the class for logging
        /// </summary>
        private const string CLASS_NAME = "FlatWsdlServiceHost";

        #endregion

        /// <summary>
        /// Parameterless constructor
        /// </summary>
        public FlatWsdlServiceHost()
            : base()
        { }

        /// <summary>
        /// Full constructor
        /// </summary>
        /// <param name="serviceType"></param>
        /// <param name="baseAddresses"></param>
        public FlatWsdlServiceHost(Type serviceType, params Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        { }

        /// <summary>
        /// Full constructor
        /// </summary>
        /// <param name="singeltonInstance"></param>
        /// <param name="baseAddresses"></param>
        public FlatWsdlServiceHost(object singeltonInstance, params Uri[] baseAddresses)
            : base(singeltonInstance, baseAddresses)
        { }

        /// <summary>
        /// Applies configurations to the service
        /// </summary>
        protected override void ApplyConfiguration()
        {
            base.ApplyConfiguration();
            bool httpBaseAddressAvailable, httpsBaseAddressAvailable;
            CreateEndPoints(out httpBaseAddressAvailable, out httpsBaseAddressAvailable);
            SpecifyServiceBehaviors(httpBaseAddressAvailable, httpsBaseAddressAvailable);
            InjectFlatWsdlExtension();
        }

        /// <summary>
        /// Specifies service behaviors - service metadata and debug behaviors
        /// </summary>
        /// <param name="httpBaseAddressAvailable"></param>
        /// <param name="httpsBaseAddressAvailable"></param>
        private void SpecifyServiceBehaviors(bool httpBaseAddressAvailable, bool httpsBaseAddressAvailable)
        {
            //Ensure that everything is set correctly, especailly for services returning big amounts of data
            ContractDescription contract = ContractDescription.GetContract(this.Description.ServiceType);
            foreach (OperationDescription op in contract.Operations)
            {
                DataContractSerializerOperationBehavior dataContractBehavior = op.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (dataContractBehavior == null)
                {
                    dataContractBehavior = new DataContractSerializerOperationBehavior(op);
                    op.Behaviors.Add(dataContractBehavior);
                }
                dataContractBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
            }

            // if metadata behavior already exists - don't change it
            ServiceMetadataBehavior metadataBehavior = this.Description.Behaviors.Find<ServiceMetadataBehavior>();
            if (metadataBehavior == null)
            {
                metadataBehavior = new ServiceMetadataBehavior();
                this.Description.Behaviors.Add(metadataBehavior);
            }
            metadataBehavior.HttpGetEnabled = httpBaseAddressAvailable;
            metadataBehavior.HttpsGetEnabled = httpsBaseAddressAvailable;

            // if debug behavior already exists - don't change it
            ServiceDebugBehavior debugBehavior = this.Description.Behaviors.Find<ServiceDebugBehavior>();
            if (debugBehavior == null)
            {
                debugBehavior = new ServiceDebugBehavior();
                debugBehavior.IncludeExceptionDetailInFaults = false;
                this.Description.Behaviors.Add(debugBehavior);
            }
        }

        /// <summary>
        /// Creates endpoints for base addresses
        /// </summary>
        /// <param name="httpBaseAddressAvailable"></param>
        /// <param name="httpsBaseAddressAvailable"></param>
        private void CreateEndPoints(out bool httpBaseAddressAvailable, out bool httpsBaseAddressAvailable)
        {
            const string METHOD_NAME = "CreateEndPoints";

            ContractDescription contract = ContractDescription.GetContract(this.Description.ServiceType);

            httpBaseAddressAvailable = false;
            httpsBaseAddressAvailable = false;

            foreach (Uri serviceBaseAddress in this.BaseAddresses)
            {
                Logger.LogTraceEvent(CLASS_NAME + METHOD_NAME, "Creating an endpoint for contract " + contract.Name +
                    " and address " + serviceBaseAddress.AbsoluteUri);

                // in addition to standard generated wsdl, flat wsdl is
                // also available for every endpoint that is specified
                BasicHttpBinding binding = new BasicHttpBinding();

                //Need to set some of the parameters used for the binding to allow more data to be passed and also longer requests
                binding.MaxReceivedMessageSize = Int32.MaxValue;
                binding.AllowCookies = true;           //Maintain cookies (session data)
                binding.MaxBufferSize = Int32.MaxValue;
                binding.MaxBufferPoolSize = Int32.MaxValue;

                //Set the various timeout values
                binding.CloseTimeout = new TimeSpan(0, 0, 1, 0, 0);
                binding.OpenTimeout = new TimeSpan(0, 0, 1, 0, 0);
                binding.ReceiveTimeout = new TimeSpan(0, 0, 10, 0, 0);
                binding.SendTimeout = new TimeSpan(0, 0, 10, 0, 0);

                if (serviceBaseAddress.Scheme.ToLowerInvariant() == "https")
                {
                    binding.Security.Mode = BasicHttpSecurityMode.Transport;
                    binding.Security.Transport.ClientCredentialType = HttpClientCredentialType.None;
                    httpsBaseAddressAvailable = true;
                }
                else
                {
                    binding.Security.Mode = BasicHttpSecurityMode.None;
                    httpBaseAddressAvailable = true;
                }

                // set the reader quotas to max values
                binding.ReaderQuotas.MaxArrayLength = Int32.MaxValue;
                binding.ReaderQuotas.MaxBytesPerRead = Int32.MaxValue;
                binding.ReaderQuotas.MaxDepth = Int32.MaxValue;
                binding.ReaderQuotas.MaxNameTableCharCount = Int32.MaxValue;
                binding.ReaderQuotas.MaxStringContentLength = Int32.MaxValue;

                //Create a new localization behavior that returns the HTTP response in the correct culture
                LocalizationEndpointBehavior localizationBehavior = new LocalizationEndpointBehavior(true);

                //Assign namespace to binding so that configuration is properly
                // correlated with service
                binding.Namespace = this.Description.Namespace;

                // create a new endpoint specifing contract, binding and address
                ServiceEndpoint endpoint = new ServiceEndpoint(contract, binding, new EndpointAddress(serviceBaseAddress));
                endpoint.Behaviors.Add(localizationBehavior);
                this.Description.Endpoints.Add(endpoint);
            }
        }

        /// <summary>
        /// Inject flat wsdl behavior extension into every endpoint
        /// </summary>
        private void InjectFlatWsdlExtension()
        {
            foreach (ServiceEndpoint each in this.Description.Endpoints)
            {
                WsdlExtensionsConfig options = new WsdlExtensionsConfig();
                options.SingleFile = true;

                //See if a base URL has been specified
                string baseUrl = Branonor.ElsaLix.Common.Properties.Settings.Default.WcfBaseUrl;
                if (!String.IsNullOrEmpty(baseUrl))
                {
                    string appPath = System.Web.HttpContext.Current.Request.ApplicationPath;
                    string newBaseUrl;
                    if (appPath == "/")
                    {
                        newBaseUrl = baseUrl + each.Address.Uri.PathAndQuery;
                    }
                    else
                    {
                        newBaseUrl = each.Address.Uri.PathAndQuery.Replace(appPath, baseUrl);
                    }
                    options.Location = new Uri(newBaseUrl);
                }
                
                //Inject the behavior
                each.Behaviors.Add(new WsdlExtensions(options));
            }
        }
    }
}
