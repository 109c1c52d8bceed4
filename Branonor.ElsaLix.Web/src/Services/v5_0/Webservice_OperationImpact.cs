using System;

namespace Branonor.ElsaLix.Web.Services.v5_0
{
    /// <summary>
    /// Describes what a web method does to its own kind of artifact and to the other artifacts it touches
    /// (read, create or modify), for the documentation of the web service
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class Webservice_OperationImpact : Attribute
    {
        /// <summary>
        /// The kinds of impact that a web method has
        /// </summary>
        public enum ImpactEnum
        {
            Read = 1,
            Create = 2,
            Modify = 3
        }

        /// <summary>
        /// The impact on the web method's own kind of artifact
        /// </summary>
        public ImpactEnum SelfImpact { get; set; }

        /// <summary>
        /// The impact on the other kinds of artifact that the web method touches
        /// </summary>
        public ImpactEnum ArtifactTypeImpact { get; set; }
    }
}
