using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvinia.Contracts.Class;
using Calvinia.Contracts.Public;
using Model.WebApi;

namespace Client.Infrastructure
{
    /// <summary>
    /// The check and the sending of an upload, apart from the dialogs that MetroMessageBoxService
    /// shows around them.
    /// </summary>
    public static class FileUploader
    {
        /// <summary>
        /// Bytes sent to the file server in one FileUpLoad2 call.
        /// </summary>
        public const int UploadChunkSize = 32 * 1024;

        /// <summary>
        /// True when the list has the file's extension (in any case) and the file is no larger than
        /// that extension's limit.
        /// </summary>
        public static bool IsSupported(string path, IEnumerable<TypeSizeMapping> supportedFileTypeAndSize)
        {
            var mapping = supportedFileTypeAndSize.FirstOrDefault(
                m => string.Equals(m.Extension, Path.GetExtension(path), StringComparison.OrdinalIgnoreCase));
            return mapping != null && new FileInfo(path).Length <= mapping.Size;
        }

        /// <summary>
        /// Sends the file in chunks to the file server (endpoint ServerLink) under a new unique name,
        /// which becomes the record's UrlOrg.
        /// </summary>
        public static JsonFilePostModel UploadFile(string path)
        {
            var extension = Path.GetExtension(path);
            var link = new CalviniaDataLink();
            using (var stream = File.OpenRead(path))
            {
                var file = new CalviniaFileInfo { Name = Guid.NewGuid().ToString("N") + extension, Length = stream.Length };
                do
                {
                    file.Data = new byte[Math.Min(UploadChunkSize, file.Length - file.Offset)];
                    stream.Read(file.Data, 0, file.Data.Length);
                    link.FileUpLoad2(file);
                }
                while (file.Offset < file.Length);

                return new JsonFilePostModel
                {
                    Name = Path.GetFileName(path),
                    TypeOrg = extension.TrimStart('.').ToLowerInvariant(),
                    SizeOrg = file.Length,
                    UrlOrg = file.Name,
                    UrlPreview = string.Empty
                };
            }
        }
    }
}
