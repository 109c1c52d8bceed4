namespace Branonor.ElsaLix.Web.Services.v5_0.DataObjects
{
    /// <summary>
    /// An option of a custom calculated field
    /// </summary>
    public class RemoteCustomPropertyOption
    {
        /// <summary>
        /// The read-only id of the option
        /// </summary>
        public int CustomPropertyOptionId;

        /// <summary>
        /// The text of the option that the calculated field can take
        /// </summary>
        public string Value;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteCustomPropertyOption()
        {
        }

        /// <summary>
        /// Constructor for use when being returned by service calls
        /// </summary>
        /// <param name="customPropertyOptionValue">The custom calculated field option being converted into a Remote version</param>
        internal RemoteCustomPropertyOption(DataModel.CustomPropertyOptionValue customPropertyOptionValue)
        {
            // Only the id and text cross the service boundary. Any other data on the model option
            // is not copied.
            this.CustomPropertyOptionId = customPropertyOptionValue.CustomPropertyOptionId;
            this.Value = customPropertyOptionValue.Value;
        }
    }
}
