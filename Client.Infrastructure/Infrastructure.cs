using System.Collections.Generic;

namespace Client.Infrastructure
{
    public static class RegionNames
    {
        public const string CloudDiskContentRegion = "CloudDiskContentRegion";
        public const string ChatRoomRegion = "ChatRoomRegion";
        public const string CourseAnnouncementRegion = "CourseAnnouncementRegion";
    }

    /// <summary>
    /// An upload file extension (".doc") and the largest size in bytes allowed for it.
    /// </summary>
    public class TypeSizeMapping
    {
        public TypeSizeMapping(string extension, long size)
        {
            Extension = extension;
            Size = size;
        }

        public string Extension { get; private set; }
        public long Size { get; private set; }
    }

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
