namespace Model.WebApi
{
    /// <summary>
    /// An announcement as posted; Attachids joins the attachment file ids with commas.
    /// </summary>
    public class JsonAnouncementSubmitionModel
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public string Attachids { get; set; }
    }
}
