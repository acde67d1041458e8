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

        /// <summary>
        /// The count of Attachments, 0 when there are none.
        /// </summary>
        public int Numberofattachments
        {
            get { return Attachments == null ? 0 : Attachments.Count; }
        }

        public List<AttachmentModel> Attachments { get; set; }
    }
}
