using System;

namespace Branonor.ElsaLix.Web.Services.Wsdl.Documentation
{
    /// <summary>
    /// The formats in which the XML documentation comments of a service contract are written into its WSDL
    /// </summary>
    public enum XmlCommentFormat
    {
        /// <summary>The comments as written (summary, parameters, returns)</summary>
        Default = 0
    }

    /// <summary>
    /// Marks a service contract whose XML documentation comments are published with its WSDL
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false)]
    public class XmlCommentsAttribute : Attribute
    {
        /// <summary>
        /// Creates the attribute
        /// </summary>
        /// <param name="format">The format of the comments</param>
        /// <param name="typeName">The full name of the type whose comments are published</param>
        public XmlCommentsAttribute(XmlCommentFormat format, string typeName)
        {
            this.Format = format;
            this.TypeName = typeName;
        }

        /// <summary>The format of the comments</summary>
        public XmlCommentFormat Format { get; private set; }

        /// <summary>The full name of the type whose comments are published</summary>
        public string TypeName { get; private set; }
    }
}
