namespace Calvinia.Contracts.Public
{
    /// <summary>
    /// ファイル情報: a file's name and total length, and for chunked transfer the current chunk and
    /// its offset.
    /// </summary>
    public class CalviniaFileInfo
    {
        public string Name { get; set; }

        public byte[] Data { get; set; }

        public long Length { get; set; }

        public long Offset { get; set; }
    }
}
