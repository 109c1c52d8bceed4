/*
 * Merges all schemas the WCF exporter generated into the types section of its single generated
 * WSDL document, so the WSDL no longer points to separate schema files.
 */
using System;
using System.Web.Services.Description;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.ServiceModel.Description;
using ServiceDescription = System.Web.Services.Description.ServiceDescription;

namespace Branonor.ElsaLix.Web.Services.Wsdl
{
    internal class SingleFileExporter
    {
        internal static void ExportEndpoint(WsdlExporter wsdlExporter)
        {
            // More than one WSDL document is rejected, since the schemas are merged into the first
            // document only.
            if (wsdlExporter.GeneratedWsdlDocuments.Count > 1)
            {
                throw new ApplicationException("Single file option is not supported in multiple wsdl files");
            }
            ServiceDescription generatedWsdl = wsdlExporter.GeneratedWsdlDocuments[0];
            XmlSchemas singleSchema = new XmlSchemas();
            foreach (XmlSchema schema in wsdlExporter.GeneratedXmlSchemas.Schemas())
            {
                singleSchema.Add(schema);
            }

            //Now need to remove any include statements
            foreach (XmlSchema xmlSchema in singleSchema)
            {
                // Includes are cleared because each schema they referred to now sits inline in the
                // same document.
                xmlSchema.Includes.Clear();
            }

            generatedWsdl.Types.Schemas.Clear();
            generatedWsdl.Types.Schemas.Add(singleSchema);
        }
    }
}
