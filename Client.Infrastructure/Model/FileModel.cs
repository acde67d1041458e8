namespace Model.WebApi
{
    /// <summary>
    /// A stored file: its original and preview types and addresses, and its conversion status.
    /// </summary>
    public class FileModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string TypeOrg { get; set; }
        public string TypePreview { get; set; }
        public long SizeOrg { get; set; }
        public string UrlOrg { get; set; }
        public string UrlPreview { get; set; }
        public string FlagStatus { get; set; }
    }
}
