using Branonor.ElsaLix.Web.Services.v5_0.DataObjects;
using Branonor.ElsaLix.DataModel;
using Branonor.ElsaLix.Business;

namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Pairs one standard field with its state id; custom properties use
    /// RemoteWorkflowCustomProperty, which has the same shape.
    /// </summary>
    public class RemoteWorkflowField
    {
        /// <summary>
        /// The caption of the field
        /// </summary>
        public string FieldCaption;

        /// <summary>
        /// The internal SQL field name, for passing into methods
        /// </summary>
        public string FieldName;

        /// <summary>
        /// The id of the field
        /// </summary>
        public int FieldId;

        /// <summary>
        /// The id of the field state
        /// </summary>
        public int FieldStateId;
    }
}
