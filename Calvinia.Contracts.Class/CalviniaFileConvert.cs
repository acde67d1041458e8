using System.Collections.Generic;
using System.Linq;
using Calvinia.Contracts.Public;

namespace Calvinia.Contracts.DataProvider
{
    /// <summary>
    /// Converts the service's text replies, one file a line as "name|length", to file details.
    /// </summary>
    public static class CalviniaFileConvert
    {
        public const char Separator = '|';

        public static List<CalviniaFileInfo> ToList(string text)
        {
            return text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split(Separator))
                .Select(parts => new CalviniaFileInfo { Name = parts[0], Length = long.Parse(parts[1]) })
                .ToList();
        }

        public static string ToLine(string name, long length)
        {
            return name + Separator + length;
        }
    }
}
