/*
 * Checks client infrastructure helpers: the upload filter on type and size, a chunked upload to
 * the file server read back through CalviniaDataLink, the text round trip of drag and drop data,
 * and the order of events when CourseCenterBusinessService enters one course after another.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Calvinia.Contracts.Class;
using Client.Infrastructure;
using Client.Infrastructure.GlobalEvent;
using Client.Infrastructure.Service;
using Client.Infrastructure.ViewModel;
using Microsoft.Practices.Prism.Events;
using Model;
using Model.WebApi;
using Xunit;

namespace Client.Tests
{
    [Collection("Server")]
    public class InfrastructureTests
    {
        /// <summary>
        /// Pairs of extension and size limit. The tests expect the limit to be inclusive (a
        /// 100-byte .doc passes, 101 bytes fails) and extensions to match regardless of case, since
        /// SMALL.DOC passes.
        /// </summary>
        private static readonly List<TypeSizeMapping> Supported = new List<TypeSizeMapping>
        {
            new TypeSizeMapping(".doc", 100),
            new TypeSizeMapping(".pdf", 200000)
        };

        private static string TempFile(string name, int size)
        {
            var path = Path.Combine(Path.GetTempPath(), name);
            // Bytes cycle through 0 to 250, so the content is varied. The file goes to the temp
            // folder under the same name each time, overwriting any earlier copy.
            File.WriteAllBytes(path, Enumerable.Range(0, size).Select(i => (byte)(i % 251)).ToArray());
            return path;
        }

        [Fact]
        public void UploadRefusesAnUnlistedTypeAndAnOversizedFile()
        {
            Assert.False(FileUploader.IsSupported(TempFile("notes.txt", 10), Supported));
            Assert.False(FileUploader.IsSupported(TempFile("big.doc", 101), Supported));
            Assert.True(FileUploader.IsSupported(TempFile("SMALL.DOC", 100), Supported));
        }

        [Fact]
        public void UploadSendsTheFileInChunksToTheFileServer()
        {
            var path = TempFile("lecture.pdf", 150000);
            Assert.True(FileUploader.IsSupported(path, Supported));

            // The returned record is expected to give the bare name, the type without its dot and
            // the byte count. UrlOrg must name the stored file, so that downloading it gives back
            // the same bytes.
            var record = FileUploader.UploadFile(path);

            Assert.Equal("lecture.pdf", record.Name);
            Assert.Equal("pdf", record.TypeOrg);
            Assert.Equal(150000, record.SizeOrg);
            Assert.Equal(File.ReadAllBytes(path), new CalviniaDataLink().FileDownLoad(record.UrlOrg));
        }

        [Fact]
        public void DragDropTextGivesTheSameModelBack()
        {
            var file = new FileModel { Id = "f1", Name = "a.doc", SizeOrg = 12, FlagStatus = "1" };
            var text = new DragDropContainer { Data = file, DragDropDataType = DragDropType.FileModel }.ToText();
            var fileBack = (FileModel)DragDropContainer.FromText(text).Data;
            // Anonymous objects with the same property names and types compare by value, so this
            // checks the four fields without relying on FileModel's own equality.
            Assert.Equal(new { file.Id, file.Name, file.SizeOrg, file.FlagStatus },
                new { fileBack.Id, fileBack.Name, fileBack.SizeOrg, fileBack.FlagStatus });

            var folder = new DirectoryModel { Id = "d1", Title = "课件" };
            var folderText = new DragDropContainer { Data = folder, DragDropDataType = DragDropType.DirModel }.ToText();
            var container = DragDropContainer.FromText(folderText);
            Assert.Equal(DragDropType.DirModel, container.DragDropDataType);
            Assert.Equal("课件", ((DirectoryModel)container.Data).Title);
        }

        [Fact]
        public void EnterCourseLeavesTheCurrentCourseThenEntersTheNewOne()
        {
            var eventAggregator = new EventAggregator();
            // The first two dependencies are null; the test only watches the events.
            var courseCenter = new CourseCenterBusinessService(null, null, eventAggregator);
            var heard = new List<string>();
            eventAggregator.GetEvent<CourseLeftEvent>().Subscribe(c => heard.Add("left " + c.Model.Id));
            eventAggregator.GetEvent<CourseEnteredEvent>().Subscribe(
                c => heard.Add("entered " + c.Model.Id + ", current " + courseCenter.CurrentCourse.Model.Id));
            var first = new CourseViewModel { Model = new CourseModel { Id = "c1" } };
            var second = new CourseViewModel { Model = new CourseModel { Id = "c2" } };

            courseCenter.EnterCourse(first);
            courseCenter.EnterCourse(second);

            // Entering the first course publishes no left event. Entering the second publishes
            // left for c1 before entered for c2.
            Assert.Equal(new[] { "entered c1, current c1", "left c1", "entered c2, current c2" }, heard);
            Assert.Same(second, courseCenter.CurrentCourse);
        }
    }
}
