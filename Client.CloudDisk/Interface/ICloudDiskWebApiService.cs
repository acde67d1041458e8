using System.Threading.Tasks;
using Model.WebApi;

namespace Client.CloudDisk.Interface
{
    /// <summary>
    /// The web API calls of the cloud disk: the user's root, a folder's sub-items, and adding,
    /// renaming, moving and deleting folders and files.
    /// </summary>
    public interface ICloudDiskWebApiService
    {
        Task<DirectoryModel> GetUserRoot();
        Task<DirectorySubItemModel> GetDirectorySubItems(string directoryid);
        Task AddDirectory(string newtitle, string parentid);
        Task AddFileToDirectory(JsonFilePostModel file, string parentid);
        Task DeleteDirectory(string directoryid);
        Task DeleteFile(string fileid);
        Task RenameDirectory(string directoryid, string newname);
        Task MoveDirectory(string directoryid, string targetid);
        Task MoveDirectoryFile(string fileid, string targetid);
    }
}
