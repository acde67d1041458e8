using System.Collections.Generic;

namespace Client.Infrastructure
{
    public static class StringListExtensions
    {
        /// <summary>
        /// Joins the items with the separator: "4", "9" and ',' give "4,9".
        /// </summary>
        public static string ConcatWithChar(this List<string> items, char separator)
        {
            return string.Join(separator.ToString(), items);
        }
    }
}
