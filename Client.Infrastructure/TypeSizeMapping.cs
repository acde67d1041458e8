namespace Client.Infrastructure
{
    /// <summary>
    /// An upload file extension (".doc") and the largest size in bytes allowed for it.
    /// </summary>
    public class TypeSizeMapping
    {
        public TypeSizeMapping(string extension, long size)
        {
            Extension = extension;
            Size = size;
        }

        public string Extension { get; private set; }
        public long Size { get; private set; }
    }
}
