/*
 * Round-trips files through CalviniaDataLink to the file server. It covers whole uploads and
 * downloads, listing, file info and the chunked calls that carry an offset, plus parsing of an
 * empty list reply.
 */
using System;
using System.Linq;
using System.Text;
using Calvinia.Contracts.Class;
using Calvinia.Contracts.DataProvider;
using Calvinia.Contracts.Public;
using Xunit;

namespace Client.Tests
{
    [Collection("Server")]
    public class FileDataLinkTests
    {
        private readonly CalviniaDataLink _link = new CalviniaDataLink();

        private static byte[] Bytes(int count)
        {
            // Byte values wrap modulo 256; i = 40, for example, gives 280, stored as 24. The data
            // is therefore not one repeated value, and a misplaced chunk shows up in the
            // comparison.
            return Enumerable.Range(0, count).Select(i => (byte)(i * 7)).ToArray();
        }

        [Fact]
        public void UploadedFileIsListedWithItsLength()
        {
            _link.FileUpLoad("listed.txt", Encoding.UTF8.GetBytes("hello"));

            var file = _link.FileGetList().Single(f => f.Name == "listed.txt");
            Assert.Equal(5, file.Length);
        }

        [Fact]
        public void FileGetInfoGivesTheFileDetails()
        {
            _link.FileUpLoad("info.bin", Bytes(1234));

            var info = _link.FileGetInfo("info.bin");
            Assert.Equal("info.bin", info.Name);
            Assert.Equal(1234, info.Length);
        }

        [Fact]
        public void FileGetInfoOfAnUnknownFileIsNull()
        {
            Assert.Null(_link.FileGetInfo("missing.bin"));
        }

        [Fact]
        public void WholeUploadReadsBackWhole()
        {
            var data = Bytes(70000);
            _link.FileUpLoad("whole.bin", data);

            Assert.Equal(data, _link.FileDownLoad("whole.bin"));
        }

        [Fact]
        public void ChunkedUploadAndDownloadKeepTheBytes()
        {
            var data = Bytes(100000);
            var file = new CalviniaFileInfo { Name = "chunked.bin", Length = data.Length };
            // The loop relies on FileUpLoad2 advancing file.Offset by each chunk. 100000 bytes in
            // 30000-byte pieces take four calls, the last one 10000 bytes long, after which Offset
            // must equal the length.
            while (file.Offset < data.Length)
            {
                file.Data = data.Skip((int)file.Offset).Take(30000).ToArray();
                _link.FileUpLoad2(file);
            }
            Assert.Equal(data.Length, file.Offset);
            Assert.Equal(data, _link.FileDownLoad("chunked.bin"));

            var read = new CalviniaFileInfo { Name = "chunked.bin" };
            var received = new System.Collections.Generic.List<byte>();
            // Here the test advances Offset itself and reads read.Data after the call, so it
            // expects FileDownLoad2 to fill the object passed in. An empty Data ends the loop.
            while (_link.FileDownLoad2(read).Data.Length > 0)
            {
                received.AddRange(read.Data);
                read.Offset += read.Data.Length;
            }
            Assert.Equal(data, received.ToArray());
        }

        [Fact]
        public void AnEmptyReplyIsAnEmptyList()
        {
            Assert.Empty(CalviniaFileConvert.ToList(""));
        }
    }
}
