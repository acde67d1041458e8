namespace Model.WebApi
{
    public class JsonPostDirectoryModel
    {
        public string Title { get; set; }
    }
}
