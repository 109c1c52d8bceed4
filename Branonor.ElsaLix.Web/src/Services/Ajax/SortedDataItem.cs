namespace Branonor.ElsaLix.Web.Services.Ajax
{
    /// <summary>
    /// A row of a sorted list (or the artifact of a form) whose fields are the list's columns
    /// </summary>
    public class SortedDataItem : DataItem
    {
        /// <summary>
        /// Does the artifact have attachments
        /// </summary>
        public bool Attachment
        {
            get
            {
                return this.attachment;
            }
            set
            {
                this.attachment = value;
            }
        }
    }
}
