// Stand-in for the file data server: serves the files of one folder through IService.
using System;
using System.IO;
using System.Linq;
using Calvinia.Contracts.DataProvider;
using Calvinia.Contracts.Public;

namespace MoocServer
{
    public class FileDataService : IService
    {
        public const int ChunkSize = 32 * 1024;

        private static string Folder
        {
            get { return Directory.CreateDirectory(Program.Setting("FileDataFolder")).FullName; }
        }

        private static string PathOf(string fileName)
        {
            return Path.Combine(Folder, Path.GetFileName(fileName));
        }

        public string FileGetInfo(string fileName)
        {
            var file = new FileInfo(PathOf(fileName));
            return file.Exists ? CalviniaFileConvert.ToLine(file.Name, file.Length) : null;
        }

        public void FileUpLoad(string fileName, byte[] fileByte)
        {
            File.WriteAllBytes(PathOf(fileName), fileByte);
        }

        public long FileUpLoad2(string name, byte[] data, long length, long offset)
        {
            using (var stream = new FileStream(PathOf(name), offset == 0 ? FileMode.Create : FileMode.OpenOrCreate))
            {
                stream.Position = offset;
                stream.Write(data, 0, data.Length);
                return stream.Position;
            }
        }

        public byte[] FileDownLoad(string fileName)
        {
            return File.ReadAllBytes(PathOf(fileName));
        }

        public byte[] FileDownLoad2(string name, long offset)
        {
            using (var stream = File.OpenRead(PathOf(name)))
            {
                stream.Position = Math.Min(offset, stream.Length);
                var chunk = new byte[Math.Min(ChunkSize, stream.Length - stream.Position)];
                stream.Read(chunk, 0, chunk.Length);
                return chunk;
            }
        }

        public string FileGetList()
        {
            return string.Join("\n", new DirectoryInfo(Folder).GetFiles()
                .Select(file => CalviniaFileConvert.ToLine(file.Name, file.Length)));
        }
    }
}
