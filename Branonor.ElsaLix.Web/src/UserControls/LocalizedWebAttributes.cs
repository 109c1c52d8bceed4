using System;
using System.Web.UI.WebControls.WebParts;

namespace Branonor.ElsaLix.Web.UserControls
{
    /// <summary>
    /// The name of a web part's property shown when the user edits the web part, read from the Main resources
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LocalizedWebDisplayNameAttribute : WebDisplayNameAttribute
    {
        /// <summary>
        /// The name of a web part's property
        /// </summary>
        /// <param name="resourceKey">The entry of the Main resources that holds it</param>
        public LocalizedWebDisplayNameAttribute(string resourceKey)
            : base(resourceKey)
        {
        }

        /// <summary>
        /// The localized name (the entry's name when there is no such entry)
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string text = global::Resources.Main.ResourceManager.GetString(DisplayNameValue, global::Resources.Main.Culture);
                return String.IsNullOrEmpty(text) ? DisplayNameValue : text;
            }
        }
    }

    /// <summary>
    /// The description of a web part's property shown when the user edits the web part, read from the Main resources
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LocalizedWebDescriptionAttribute : WebDescriptionAttribute
    {
        /// <summary>
        /// The description of a web part's property
        /// </summary>
        /// <param name="resourceKey">The entry of the Main resources that holds it</param>
        public LocalizedWebDescriptionAttribute(string resourceKey)
            : base(resourceKey)
        {
        }

        /// <summary>
        /// The localized description (the entry's name when there is no such entry)
        /// </summary>
        public override string Description
        {
            get
            {
                string text = global::Resources.Main.ResourceManager.GetString(DescriptionValue, global::Resources.Main.Culture);
                return String.IsNullOrEmpty(text) ? DescriptionValue : text;
            }
        }
    }
}
