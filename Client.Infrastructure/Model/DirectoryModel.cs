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
}
