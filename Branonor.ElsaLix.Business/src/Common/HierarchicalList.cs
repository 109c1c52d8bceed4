using System;

namespace Branonor.ElsaLix.Common
{
    /// <summary>
    /// The indent levels of hierarchical lists (requirements, releases, folders): three letters a level
    /// ("AAA", "AAB", ... at the top, "AAAAAA" the first child of "AAA"), so that the rows in indent
    /// level order are the tree in display order
    /// </summary>
    public partial class HierarchicalList
    {
        /// <summary>The letters of one level</summary>
        private const int SEGMENT_LENGTH = 3;

        /// <summary>
        /// Returns the indent level of the next item at the same level ("AAB" after "AAA", "ABA" after "AAZ",
        /// "AAAAAB" after "AAAAAA")
        /// </summary>
        /// <param name="indentLevel">The indent level of an item (null or empty: before the first item at the top)</param>
        /// <returns>The indent level that follows it</returns>
        public static string IncrementIndentLevel(string indentLevel)
        {
            if (String.IsNullOrEmpty(indentLevel))
            {
                return new string('A', SEGMENT_LENGTH);
            }
            if (indentLevel.Length < SEGMENT_LENGTH)
            {
                throw new ArgumentException("The indent level '" + indentLevel + "' is too short", "indentLevel");
            }

            char[] letters = indentLevel.ToUpperInvariant().ToCharArray();
            int start = letters.Length - SEGMENT_LENGTH;
            for (int i = letters.Length - 1; i >= start; i--)
            {
                if (letters[i] < 'Z')
                {
                    letters[i]++;
                    return new string(letters);
                }
                letters[i] = 'A';
            }
            throw new ArgumentException("The indent level '" + indentLevel + "' is the last one of its level", "indentLevel");
        }
    }
}
