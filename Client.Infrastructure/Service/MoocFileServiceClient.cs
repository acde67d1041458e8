using System.ServiceModel;

namespace Client.Infrastructure.MoocFileServiceReference
{
    /// <summary>
    /// Client of IMoocFileService at the endpoint of the program's config.
    /// </summary>
    public class MoocFileServiceClient : ClientBase<IMoocFileService>, IMoocFileService
    {
        public void ConvertAndSaveToCloud(string fileName, long size, string type, string url, string fileId)
        {
            Channel.ConvertAndSaveToCloud(fileName, size, type, url, fileId);
        }
    }
}
