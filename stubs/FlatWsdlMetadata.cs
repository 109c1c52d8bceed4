// Stand-in for what .NET Framework 4.8's WsdlExporter does with the flat-WSDL export extension of the SOAP services
// (Services/Wsdl/FlatWsdlServiceHost and WsdlExtensions): one WSDL document with every schema inline. Mono 6.8 never
// calls an endpoint's IWsdlExportExtension and always writes the wsdl:service under http://tempuri.org/, importing the
// operations from a second document (?wsdl=wsdl0). Once the host is open, this merges the generated documents into the
// one that ?wsdl serves.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Xml;
using System.Xml.Schema;
using WebDescription = System.Web.Services.Description;

namespace System.ServiceModel.Description
{
    public static class FlatWsdlMetadata
    {
        /// <summary>Gives the host's metadata (its ?wsdl) as one WSDL document, if Mono's metadata extension is there</summary>
        public static void Apply(ServiceHostBase host)
        {
            ServiceMetadataExtension extension = host.Extensions.Find<ServiceMetadataExtension>();
            FieldInfo metadataField = typeof(ServiceMetadataExtension).GetField("metadata", BindingFlags.NonPublic | BindingFlags.Instance);
            if (extension == null || metadataField == null)
            {
                return;
            }
            WsdlExporter exporter = new WsdlExporter();
            exporter.ExportEndpoints(host.Description.Endpoints, new XmlQualifiedName(host.Description.Name, host.Description.Namespace));
            WebDescription.ServiceDescription flat = Merge(exporter);
            MetadataSet metadata = new MetadataSet();
            metadata.MetadataSections.Add(MetadataSection.CreateFromServiceDescription(flat));
            metadataField.SetValue(extension, metadata);
        }

        /// <summary>One document: the one holding the operations, with the others' bindings and services, and every schema</summary>
        private static WebDescription.ServiceDescription Merge(WsdlExporter exporter)
        {
            List<WebDescription.ServiceDescription> documents = exporter.GeneratedWsdlDocuments.Cast<WebDescription.ServiceDescription>().ToList();
            WebDescription.ServiceDescription flat = documents.OrderByDescending(d => d.PortTypes.Count).First();
            foreach (WebDescription.ServiceDescription other in documents.Where(d => d != flat))
            {
                foreach (WebDescription.Message message in other.Messages.Cast<WebDescription.Message>().ToList())
                {
                    flat.Messages.Add(message);
                }
                foreach (WebDescription.Binding binding in other.Bindings.Cast<WebDescription.Binding>().ToList())
                {
                    flat.Bindings.Add(binding);
                }
                foreach (WebDescription.Service service in other.Services.Cast<WebDescription.Service>().ToList())
                {
                    foreach (WebDescription.Port port in service.Ports)
                    {
                        port.Binding = new XmlQualifiedName(port.Binding.Name, flat.TargetNamespace);
                    }
                    flat.Services.Add(service);
                }
            }
            flat.Imports.Clear();
            flat.Types.Schemas.Clear();
            foreach (XmlSchema schema in exporter.GeneratedXmlSchemas.Schemas())
            {
                schema.Includes.Clear();
                flat.Types.Schemas.Add(schema);
            }
            return flat;
        }
    }
}
