using System;
using System.Globalization;

namespace Branonor.ElsaLix.DataModel
{
    /// <summary>
    /// A validation message about a field of a form (the field is empty for a message about the whole form)
    /// </summary>
    public class ValidationMessage
    {
        /// <summary>The name of the field</summary>
        public string FieldName { get; set; }

        /// <summary>The message</summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// The keys of the page titles that pages name in their attributes (looked up in the Main resources)
    /// </summary>
    public static class ResourceStrings
    {
        /// <summary>The title of the workflow transition pages</summary>
        public const string Admin_WorkflowTransition_Title = "Admin_WorkflowTransition_Title";
    }

    /// <summary>
    /// The query string names of the source code pages
    /// </summary>
    public static class SourceCodeUtils
    {
        /// <summary>Show the files of the revision (value "true")</summary>
        public const string QUERY_VIEW_FILES = "viewFiles";

        /// <summary>Show the artifact associations of the revision (value "true")</summary>
        public const string QUERY_VIEW_ASSOCIATIONS = "viewAssociations";
    }

    /// <summary>
    /// A range of integers for a filter; either end can be open. As text it is "min|max" with an empty
    /// side for an open end (e.g. "1|5", "|5", "1|").
    /// </summary>
    [Serializable]
    public class IntRange
    {
        /// <summary>The separator of the two ends in the text form</summary>
        private const char SEPARATOR = '|';

        /// <summary>The lower end (null: open)</summary>
        public int? MinValue { get; set; }

        /// <summary>The upper end (null: open)</summary>
        public int? MaxValue { get; set; }

        /// <summary>
        /// The text form: "min|max"
        /// </summary>
        public override string ToString()
        {
            return (MinValue.HasValue ? MinValue.Value.ToString(CultureInfo.InvariantCulture) : "") + SEPARATOR
                + (MaxValue.HasValue ? MaxValue.Value.ToString(CultureInfo.InvariantCulture) : "");
        }

        /// <summary>
        /// Reads a range from its text form ("min|max")
        /// </summary>
        /// <param name="value">The text</param>
        /// <param name="range">The range, null if the text is not a range</param>
        /// <returns>True if the text was a range</returns>
        public static bool TryParse(string value, out IntRange range)
        {
            range = null;
            if (String.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            string[] ends = value.Split(SEPARATOR);
            if (ends.Length != 2)
            {
                return false;
            }
            IntRange result = new IntRange();
            int number;
            if (ends[0].Trim() != "")
            {
                if (!Int32.TryParse(ends[0].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    return false;
                }
                result.MinValue = number;
            }
            if (ends[1].Trim() != "")
            {
                if (!Int32.TryParse(ends[1].Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                {
                    return false;
                }
                result.MaxValue = number;
            }
            if (!result.MinValue.HasValue && !result.MaxValue.HasValue)
            {
                return false;
            }
            if (result.MinValue.HasValue && result.MaxValue.HasValue && result.MinValue.Value > result.MaxValue.Value)
            {
                return false;
            }
            range = result;
            return true;
        }
    }

    /// <summary>
    /// A range of effort values (hours, with decimals) for a filter; either end can be open. As text it is
    /// "min|max" with an empty side for an open end (e.g. "1.5|8").
    /// </summary>
    [Serializable]
    public class EffortRange
    {
        /// <summary>The separator of the two ends in the text form</summary>
        private const char SEPARATOR = '|';

        /// <summary>The lower end in hours (null: open)</summary>
        public decimal? MinValue { get; set; }

        /// <summary>The upper end in hours (null: open)</summary>
        public decimal? MaxValue { get; set; }

        /// <summary>
        /// The text form: "min|max"
        /// </summary>
        public override string ToString()
        {
            return (MinValue.HasValue ? MinValue.Value.ToString(CultureInfo.InvariantCulture) : "") + SEPARATOR
                + (MaxValue.HasValue ? MaxValue.Value.ToString(CultureInfo.InvariantCulture) : "");
        }

        /// <summary>
        /// Reads a range from its text form ("min|max")
        /// </summary>
        /// <param name="value">The text</param>
        /// <param name="range">The range, null if the text is not a range</param>
        /// <returns>True if the text was a range</returns>
        public static bool TryParse(string value, out EffortRange range)
        {
            range = null;
            if (String.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            string[] ends = value.Split(SEPARATOR);
            if (ends.Length != 2)
            {
                return false;
            }
            EffortRange result = new EffortRange();
            decimal number;
            if (ends[0].Trim() != "")
            {
                if (!Decimal.TryParse(ends[0].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                {
                    return false;
                }
                result.MinValue = number;
            }
            if (ends[1].Trim() != "")
            {
                if (!Decimal.TryParse(ends[1].Trim(), NumberStyles.Number, CultureInfo.InvariantCulture, out number))
                {
                    return false;
                }
                result.MaxValue = number;
            }
            if (!result.MinValue.HasValue && !result.MaxValue.HasValue)
            {
                return false;
            }
            if (result.MinValue.HasValue && result.MaxValue.HasValue && result.MinValue.Value > result.MaxValue.Value)
            {
                return false;
            }
            range = result;
            return true;
        }
    }
}
