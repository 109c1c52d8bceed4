using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Branonor.ElsaLix.Business
{
    /// <summary>
    /// Writes the XHTML that the help stylesheets make: every element gets a full end tag (so that
    /// the browsers read it as HTML), except a line break, which stays self-closing
    /// </summary>
    public class XHTMLWriter : XmlTextWriter
    {
        private string lastStartElement = "";

        /// <summary>
        /// Writes to a file
        /// </summary>
        public XHTMLWriter(string filename, Encoding encoding)
            : base(filename, encoding)
        {
        }

        /// <summary>
        /// Writes to a stream
        /// </summary>
        public XHTMLWriter(Stream stream, Encoding encoding)
            : base(stream, encoding)
        {
        }

        /// <summary>
        /// Writes to a text writer
        /// </summary>
        public XHTMLWriter(TextWriter textWriter)
            : base(textWriter)
        {
        }

        /// <summary>
        /// Remembers the element being started
        /// </summary>
        public override void WriteStartElement(string prefix, string localName, string ns)
        {
            this.lastStartElement = localName;
            base.WriteStartElement(prefix, localName, ns);
        }

        /// <summary>
        /// Ends the element with a full end tag, unless it is a line break
        /// </summary>
        public override void WriteEndElement()
        {
            if (this.lastStartElement.ToLowerInvariant() == "br")
            {
                base.WriteEndElement();
            }
            else
            {
                base.WriteFullEndElement();
            }
        }
    }
}
