using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Branonor.ElsaLix.Web.ServerControls
{
    /// <summary>
    /// A box for entering a date. The date is written and read as text in the short date format
    /// of the user's culture (the culture of the request thread).
    /// </summary>
    [ToolboxData("<{0}:DateControl runat=server></{0}:DateControl>")]
    public class DateControl : TextBox
    {
        /// <summary>
        /// Lets you store a set of meta-data for the control
        /// </summary>
        /// <remarks>
        ///     Used by filter boxes (the name of the filter) and custom property fields
        /// </remarks>
        [Bindable(true), Category("Misc"),
        Description("Contains meta-data about the field that can be used in dynamic controls"),
        PersistenceMode(PersistenceMode.Attribute),
        DefaultValue("")]
        public string MetaData
        {
            get
            {
                if (ViewState["MetaData"] == null)
                {
                    return "";
                }
                else
                {
                    return (string)ViewState["MetaData"];
                }
            }
            set
            {
                ViewState["MetaData"] = value;
            }
        }

        /// <summary>
        /// The date in the box: null when the box is empty or its text is not a date of the
        /// user's culture. Setting it writes the date's short date text (null empties the box).
        /// </summary>
        [Browsable(false)]
        public DateTime? SelectedDate
        {
            get
            {
                return ParseDate(Text, CultureInfo.CurrentCulture);
            }
            set
            {
                Text = FormatDate(value, CultureInfo.CurrentCulture);
            }
        }

        /// <summary>
        /// The short date text of a date in a culture, an empty string for null
        /// </summary>
        /// <param name="date">The date</param>
        /// <param name="culture">The culture</param>
        /// <returns>The text</returns>
        public static string FormatDate(DateTime? date, CultureInfo culture)
        {
            if (!date.HasValue)
            {
                return "";
            }
            return date.Value.ToString("d", culture);
        }

        /// <summary>
        /// The date a text gives in a culture; null when it is empty or no date
        /// </summary>
        /// <param name="text">The text</param>
        /// <param name="culture">The culture</param>
        /// <returns>The date</returns>
        public static DateTime? ParseDate(string text, CultureInfo culture)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            DateTime date;
            if (DateTime.TryParse(text.Trim(), culture, DateTimeStyles.AllowWhiteSpaces, out date))
            {
                return date;
            }
            return null;
        }

        /// <summary>
        /// Adds the DateControl css class and the culture's date pattern as a placeholder
        /// </summary>
        /// <param name="writer">The output writer</param>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            CssClass = string.IsNullOrEmpty(cssClass) ? "DateControl" : cssClass + " DateControl";
            base.AddAttributesToRender(writer);
            CssClass = cssClass;
            writer.AddAttribute("placeholder", CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }
    }
}
