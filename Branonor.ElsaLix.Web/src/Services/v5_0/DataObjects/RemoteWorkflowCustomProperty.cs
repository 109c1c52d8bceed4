namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// Same shape as RemoteWorkflowField, but keyed by custom property id instead of field id.
    /// </summary>
    public class RemoteWorkflowCustomProperty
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
        /// The id of the custom property
        /// </summary>
        public int CustomPropertyId;

        /// <summary>
        /// The id of the field state
        /// </summary>
        public int FieldStateId;
    }
}
