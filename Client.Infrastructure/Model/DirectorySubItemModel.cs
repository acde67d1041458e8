using System.Collections.Generic;

namespace Model.WebApi
{
    public class DirectorySubItemModel
    {
        public List<DirectoryModel> Directories { get; set; }
        public List<FileModel> Files { get; set; }
    }
}
