namespace Client.Infrastructure
{
    public static class RegionNames
    {
        public const string CloudDiskContentRegion = "CloudDiskContentRegion";
        public const string ChatRoomRegion = "ChatRoomRegion";
        public const string CourseAnnouncementRegion = "CourseAnnouncementRegion";
    }
}
