/*
 * Tests the cloud disk in two ways. CloudDiskTests drives the web API service against the shared
 * test server. Each of its tests makes its own uniquely named folders through NewFolder, so any
 * folder listing it checks contains only what it created; the one exception is the seeded root.
 * CloudDiskBusinessServiceTests runs the business service over RecordingWebApi, a fake that
 * records move requests as text and throws on every other call. This shows which moves the service
 * chose to send and in what order. Its remaining tests call string helpers directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Client.CloudDisk.Interface;
using Client.CloudDisk.Service;
using Client.Infrastructure.ViewModel.File;
using Client.Infrastructure.ViewModel.Folder;
using Model.WebApi;
using Unity;
using Xunit;

namespace Client.Tests
{
    [Collection("Server")]
    public class CloudDiskTests
    {
        private readonly CloudDiskWebApiService _webApi;

        public CloudDiskTests(ServerFixture server)
        {
            _webApi = server.Container.Resolve<CloudDiskWebApiService>();
        }

        /// <summary>
        /// A new folder under the user's root, for one test to work in.
        /// </summary>
        private async Task<string> NewFolder(string parentId = null)
        {
            // AddDirectory returns no id, so the new folder is found again by listing the parent
            // and matching its GUID title. Without a parent, the folder goes under the user's
            // root.
            var title = Guid.NewGuid().ToString("N");
            parentId = parentId ?? (await _webApi.GetUserRoot()).Id;
            await _webApi.AddDirectory(title, parentId);
            return (await _webApi.GetDirectorySubItems(parentId)).Directories.Single(d => d.Title == title).Id;
        }

        [Fact]
        public async Task TheRootHoldsTheSeededItemsAndNewFoldersNest()
        {
            var root = await _webApi.GetUserRoot();
            // The test expects the server's seeded root: its title, plus a folder and a file
            // placed there in advance.
            Assert.Equal("我的网盘", root.Title);
            Assert.Contains(root.SubItem.Directories, d => d.Title == "课件");
            Assert.Contains(root.SubItem.Files, f => f.Name == "教学大纲.pdf");

            var folder = await NewFolder();
            var inner = await NewFolder(folder);
            // The new outer folder holds only the folder just nested in it, so Single both checks
            // the count and gives the id.
            Assert.Equal(inner, (await _webApi.GetDirectorySubItems(folder)).Directories.Single().Id);
        }

        [Fact]
        public async Task RenameAndDeleteAFolder()
        {
            var parent = await NewFolder();
            var folder = await NewFolder(parent);

            await _webApi.RenameDirectory(folder, "新名字");
            // The parent is fresh, so the renamed folder is its only child.
            Assert.Equal("新名字", (await _webApi.GetDirectorySubItems(parent)).Directories.Single().Title);

            await _webApi.DeleteDirectory(folder);
            Assert.Empty((await _webApi.GetDirectorySubItems(parent)).Directories);
        }

        [Fact]
        public async Task MoveAFolderAndAFileThenDeleteTheFile()
        {
            var source = await NewFolder();
            var target = await NewFolder();
            var folder = await NewFolder(source);
            await _webApi.AddFileToDirectory(new JsonFilePostModel { Name = "a.doc", TypeOrg = "doc", SizeOrg = 3, UrlOrg = "a.doc" }, source);
            // The upload returns no id either; the fresh source folder holds just this file.
            var file = (await _webApi.GetDirectorySubItems(source)).Files.Single();

            // After both moves, the target must hold the folder and the file under the same ids
            // and the source must hold nothing. So a move keeps ids rather than making copies.
            await _webApi.MoveDirectory(folder, target);
            await _webApi.MoveDirectoryFile(file.Id, target);

            var moved = await _webApi.GetDirectorySubItems(target);
            Assert.Equal(folder, moved.Directories.Single().Id);
            Assert.Equal(file.Id, moved.Files.Single().Id);
            var left = await _webApi.GetDirectorySubItems(source);
            Assert.Empty(left.Directories);
            Assert.Empty(left.Files);

            await _webApi.DeleteFile(file.Id);
            Assert.Empty((await _webApi.GetDirectorySubItems(target)).Files);
        }

        [Fact]
        public async Task AWmvFileIsMarkedAndConverted()
        {
            var folder = await NewFolder();
            await _webApi.AddFileToDirectory(new JsonFilePostModel { Name = "lesson.wmv", TypeOrg = "wmv", SizeOrg = 9, UrlOrg = "x/lesson.wmv" }, folder);

            FileModel file = null;
            // Polls up to 50 times at 100 ms, about five seconds, until the listed file's
            // FlagStatus reads "1". The loop stops on either condition, and the asserts below fail
            // if time ran out. Thread.Sleep blocks the thread between tries.
            for (var tries = 0; tries < 50 && (file == null || file.FlagStatus != "1"); tries++)
            {
                Thread.Sleep(100);
                file = (await _webApi.GetDirectorySubItems(folder)).Files.Single();
            }
            Assert.Equal("1", file.FlagStatus);
            // A file in this state is expected to carry the FileViewModel flag constant as its
            // preview URL.
            Assert.Equal(FileViewModel.UrlUnPassFlag, file.UrlPreview);
        }

        [Fact]
        public void TheUploadServiceAddsAFileThatTheDownloadFilesServiceLists()
        {
            // The test method is synchronous, so Result blocks until the folder exists.
            var folder = NewFolder().Result;

            // Unlike AddFileToDirectory, this call returns the new file's id directly, and the
            // test expects that id to contain "user". The _Local listing is the synchronous
            // counterpart used to confirm it.
            var fileId = _webApi.AddFileToDirectoryFunc(new JsonFilePostModel { Name = "b.pdf", TypeOrg = "pdf", SizeOrg = 4, UrlOrg = "b.pdf" }, folder);

            Assert.Contains("user", fileId);
            Assert.Equal(fileId, _webApi.GetDirectorySubItems_Local(folder).Files.Single().Id);
        }

        [Fact]
        public async Task AnUnknownFolderFailsTheCall()
        {
            // A parent id the server does not know makes the call throw HttpRequestException
            // rather than return quietly.
            await Assert.ThrowsAsync<System.Net.Http.HttpRequestException>(() => _webApi.AddDirectory("x", "no-such-folder"));
        }
    }

    /// <summary>
    /// The cloud disk business service over a web API that records the moves asked of it.
    /// </summary>
    public class CloudDiskBusinessServiceTests
    {
        /// <summary>
        /// Only the two move methods record anything. Every other member throws
        /// NotSupportedException, so a test fails if the service makes any call besides a move.
        /// </summary>
        private class RecordingWebApi : ICloudDiskWebApiService
        {
            public readonly List<string> Moves = new List<string>();

            public Task MoveDirectory(string directoryid, string targetid)
            {
                Moves.Add("folder " + directoryid + " to " + targetid);
                // FromResult(0) serves as an already finished Task.
                return Task.FromResult(0);
            }

            public Task MoveDirectoryFile(string fileid, string targetid)
            {
                Moves.Add("file " + fileid + " to " + targetid);
                return Task.FromResult(0);
            }

            public Task<DirectoryModel> GetUserRoot() { throw new NotSupportedException(); }
            public Task<DirectorySubItemModel> GetDirectorySubItems(string directoryid) { throw new NotSupportedException(); }
            public Task AddDirectory(string newtitle, string parentid) { throw new NotSupportedException(); }
            public Task AddFileToDirectory(JsonFilePostModel file, string parentid) { throw new NotSupportedException(); }
            public Task DeleteDirectory(string directoryid) { throw new NotSupportedException(); }
            public Task DeleteFile(string fileid) { throw new NotSupportedException(); }
            public Task RenameDirectory(string directoryid, string newname) { throw new NotSupportedException(); }
        }

        private readonly RecordingWebApi _webApi = new RecordingWebApi();
        private readonly CloudDiskBusinessService _cloudDisk;

        public CloudDiskBusinessServiceTests()
        {
            _cloudDisk = new CloudDiskBusinessService(_webApi, null);
        }

        private DirectoryViewModel Folder(string id)
        {
            // The id doubles as the title, so recorded moves read as plain names.
            var folder = new DirectoryViewModel(_cloudDisk);
            folder.FillWithModel(new DirectoryModel { Id = id, Title = id });
            return folder;
        }

        [Fact]
        public void ADropOntoTheSameFolderSendsNoMove()
        {
            var current = Folder("current");
            _cloudDisk.SetCurrentDirectory(current);
            var file = new DirectoryFileViewModel(_cloudDisk);
            file.FillWithModel(new FileModel { Id = "f1" });

            // Of these four requests, only two may reach the web API: a file dropped on the
            // current folder and a folder dropped on itself send nothing. The two Folder("other")
            // calls make separate objects sharing only id and title, so the self check cannot rest
            // on reference identity. The expected list also fixes the order of the sends.
            _cloudDisk.MoveFileToDirectory(current, file);
            _cloudDisk.MoveFileToDirectory(Folder("other"), file);
            _cloudDisk.MoveDirectoryToAnotherDirectory(Folder("other"), Folder("other"));
            _cloudDisk.MoveDirectoryToAnotherDirectory(Folder("sub"), Folder("other"));

            Assert.Equal(new[] { "file f1 to other", "folder sub to other" }, _webApi.Moves);
        }

        [Fact]
        public void GetRealNameTakesOffOneStatusMarker()
        {
            // Each case strips at most one leading status marker. With two stacked markers the
            // inner fileInChecking one remains, and a name with no marker comes back unchanged.
            Assert.Equal("a.wmv", _cloudDisk.GetRealName(FileViewModel.convertFaile + "a.wmv"));
            Assert.Equal("a.wmv", _cloudDisk.GetRealName(FileViewModel.fileInChecking + "a.wmv"));
            Assert.Equal(FileViewModel.fileInChecking + "a.wmv",
                _cloudDisk.GetRealName(FileViewModel.inP2PFaile + FileViewModel.fileInChecking + "a.wmv"));
            Assert.Equal("a.wmv", _cloudDisk.GetRealName("a.wmv"));
        }

        [Fact]
        public void IsAllDigitalOnlyForDigits()
        {
            Assert.True(CloudDiskBusinessService.IsAllDigital("0123456789"));
            Assert.False(CloudDiskBusinessService.IsAllDigital("01234x6789"));
            // An empty string does not count as all digits.
            Assert.False(CloudDiskBusinessService.IsAllDigital(""));
        }
    }
}
