using System.Collections.Generic;

namespace Model.WebApi
{
    /// <summary>
    /// A cloud disk folder with its sub-items.
    /// </summary>
    public class DirectoryModel
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public DirectorySubItemModel SubItem { get; set; }
    }

    public class DirectorySubItemModel
    {
        public List<DirectoryModel> Directories { get; set; }
        public List<FileModel> Files { get; set; }
    }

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

    public class JsonPostDirectoryModel
    {
        public string Title { get; set; }
    }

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
