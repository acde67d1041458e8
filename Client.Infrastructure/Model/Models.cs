using System.Collections.Generic;

namespace Model
{
    public class AnnouncementModel
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Content { get; set; }

        /// <summary>
        /// "yyyyMMddHHmmss"
        /// </summary>
        public string PublishTime { get; set; }
        public int Numberofattachments { get; set; }
        public List<AttachmentModel> Attachments { get; set; }
    }

    public class AttachmentModel
    {
        public string Fileid { get; set; }
    }

    /// <summary>
    /// A course and the user's role in it: teacher, assistant or student.
    /// </summary>
    public class CourseModel
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string UserRole { get; set; }
    }
}
