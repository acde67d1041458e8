using System.Threading.Tasks;
using Model.WebApi;

namespace Client.Infrastructure.ServiceInterface
{
    public interface IAttachmentWebApiService
    {
        Task<FileModel> GetAttachmentFileById(string fileid);
        Task<FileModel> AddAttachmentFile(JsonFilePostModel file);
    }
}
