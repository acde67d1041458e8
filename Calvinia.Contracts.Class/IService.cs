using System.ServiceModel;

namespace Calvinia.Contracts.Public
{
    /// <summary>
    /// ファイル データ サービス契約
    /// </summary>
    [ServiceContract]
    public interface IService
    {
        /// <summary>
        /// One file's details as a "name|length" line, or null when the server does not hold it.
        /// </summary>
        [OperationContract]
        string FileGetInfo(string fileName);

        [OperationContract]
        void FileUpLoad(string fileName, byte[] fileByte);

        /// <summary>
        /// Writes one chunk at offset and returns the offset after it.
        /// </summary>
        [OperationContract]
        long FileUpLoad2(string name, byte[] data, long length, long offset);

        [OperationContract]
        byte[] FileDownLoad(string fileName);

        /// <summary>
        /// The chunk that starts at offset; empty at the end of the file.
        /// </summary>
        [OperationContract]
        byte[] FileDownLoad2(string name, long offset);

        /// <summary>
        /// Every file the server holds, one "name|length" line each.
        /// </summary>
        [OperationContract]
        string FileGetList();
    }
}
