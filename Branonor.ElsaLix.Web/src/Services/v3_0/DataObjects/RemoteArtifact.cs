using Branonor.ElsaLix.DataModel;

namespace Branonor.ElsaLix.Web.Services.v3_0.DataObjects
{
    /// <summary>
    /// Represents the base class for an artifact that supports custom properties
    /// </summary>
    public class RemoteArtifact
    {
        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text01;

        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text02;

        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text03;

        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text04;

        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text05;

        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text06;

        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text07;

        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text08;

        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text09;

        /// <summary>
        /// An optional custom property field mapped to text
        /// </summary>
        public string Text10;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List01;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List02;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List03;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List04;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List05;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List06;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List07;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List08;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List09;

        /// <summary>
        /// An optional custom property field mapped to a list value
        /// </summary>
        public int? List10;
    }
}
