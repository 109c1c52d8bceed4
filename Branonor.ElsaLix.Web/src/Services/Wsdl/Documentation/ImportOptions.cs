/*
 * Groups XML comment import settings (format, line wrapping, a documentable flag) with an internal
 * initialization marker.
 */
namespace Branonor.ElsaLix.Web.Services.Wsdl.Documentation
{
    class ImportOptions
    {
        public XmlCommentFormat Format { get; set; }
        public bool WrapLongLines { get; set; }
        public bool Documentable { get; set; }

        internal bool Initialized;
    }
}
