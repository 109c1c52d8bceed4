/*
 * Writes XML like XmlTextWriter, except that ending an element gives a separate closing tag unless
 * the most recently started element was named "br" (any case). In that case the element may be
 * written self-closed.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;

namespace Branonor.ElsaLix.Web.Help
{
    public class XHTMLWriter : System.Xml.XmlTextWriter
    {
        
        /// <summary>
        /// Starts empty, not null, so the ToLower call in WriteEndElement works even before any
        /// element has started.
        /// </summary>
        string lastStartElement = "";

        public XHTMLWriter(string filename, System.Text.Encoding encoding) : base(filename,encoding)
        {
        }

        public XHTMLWriter(Stream stream, System.Text.Encoding encoding) : base(stream,encoding)
        {
        }

        public XHTMLWriter(TextWriter textwriter) : base(textwriter)
        {
        }

        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            this.lastStartElement = localName;
            base.WriteStartElement(prefix,localName,ns);

        }

        public override void WriteEndElement()
        {
            if (this.lastStartElement.ToLower() == "br") {
                //Just leave as is since it is ended with '/>'
                base.WriteEndElement();
            } else {
                // Writes "</name>" even for an empty element, where the base end call would write
                // "/>".
                base.WriteFullEndElement();
            }
        }

    }
}
