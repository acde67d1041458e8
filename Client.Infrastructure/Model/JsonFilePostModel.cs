namespace Model.WebApi
{
    /// <summary>
    /// The record of an uploaded file, posted to the web API.
    /// </summary>
    public class JsonFilePostModel
    {
        public string Name { get; set; }
        public string TypeOrg { get; set; }
        public long SizeOrg { get; set; }
        public string UrlOrg { get; set; }
        public string UrlPreview { get; set; }
    }
}
