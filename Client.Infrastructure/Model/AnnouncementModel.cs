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
}
