// Stand-in for the file conversion server: nothing is converted here; the file's record is marked
// converted.
using System.ServiceModel;
using Client.Infrastructure.MoocFileServiceReference;

namespace MoocServer
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class FileConversionService : IMoocFileService
    {
        private readonly Store _store;

        public FileConversionService(Store store)
        {
            _store = store;
        }

        public void ConvertAndSaveToCloud(string fileName, long size, string type, string url, string fileId)
        {
            _store.MarkConverted(fileId);
        }
    }
}
