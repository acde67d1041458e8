using System.ServiceModel;

namespace Client.Infrastructure.MoocFileServiceReference
{
    /// <summary>
    /// The file conversion service: converts a stored media file and saves it to the cloud under
    /// the file record fileId.
    /// </summary>
    [ServiceContract]
    public interface IMoocFileService
    {
        [OperationContract]
        void ConvertAndSaveToCloud(string fileName, long size, string type, string url, string fileId);
    }
}
