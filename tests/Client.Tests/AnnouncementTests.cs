/*
 * Exercises the course announcement business service against the shared test server, and its
 * dialog view models built in memory. The class passes itself to the service as the error
 * reporter, so every message given to ReportError lands in _reported, which the tests then check.
 * The constructor resolves the services from the fixture's container and enters course c2 before
 * any test runs. Updates turns the service's AnnouncementsUpdated event into a yes-or-no answer
 * with a three-second limit, and Listed reads an announcement back from the server by its title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Client.CourseTabs.Announcement;
using Client.CourseTabs.Announcement.Service;
using Client.CourseTabs.Announcement.ViewModel;
using Client.Infrastructure.Service;
using Client.Infrastructure.ServiceInterface;
using Model;
using Model.WebApi;
using Unity;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Test classes that share this collection name run one after another rather than in parallel,
    /// and xUnit hands each of them the same ServerFixture instance.
    /// </summary>
    [Collection("Server")]
    public class AnnouncementTests : IClientReportingService
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so this list starts empty in
        /// every test and holds only the errors that test caused.
        /// </summary>
        private readonly List<string> _reported = new List<string>();
        private readonly CourseAnnoucementBusinessService _announcements;
        private readonly ICourseCenterBusinessService _courseCenter;
        private readonly IAttachmentWebApiService _attachments;

        public AnnouncementTests(ServerFixture server)
        {
            _courseCenter = server.Container.Resolve<ICourseCenterBusinessService>();
            _attachments = server.Container.Resolve<IAttachmentWebApiService>();
            _announcements = new CourseAnnoucementBusinessService(
                server.Container.Resolve<CourseAnnoucementWebApiService>(), _courseCenter, this);
            // Result blocks until the course list arrives. Single throws unless exactly one course
            // has id c2. Entering it makes it CurrentCourse, whose IsAboveAssistant the first test
            // checks.
            _courseCenter.EnterCourse(_courseCenter.GetUserCourses().Result.Single(c => c.Model.Id == "c2"));
        }

        public void ReportError(string message)
        {
            _reported.Add(message);
        }

        /// <summary>
        /// Runs the change and waits for AnnouncementsUpdated; false when it does not come.
        /// </summary>
        private async Task<bool> Updates(Action change)
        {
            var updated = new TaskCompletionSource<bool>();
            // TrySetResult, unlike SetResult, does not throw if the event fires more than once.
            EventHandler handler = (sender, e) => updated.TrySetResult(true);
            _announcements.AnnouncementsUpdated += handler;
            change();
            // WhenAny completes with whichever task finishes first. If the delay wins, the update
            // did not arrive within three seconds and the method returns false. The handler is
            // removed in both cases.
            var first = await Task.WhenAny(updated.Task, Task.Delay(3000));
            _announcements.AnnouncementsUpdated -= handler;
            return first == updated.Task;
        }

        private async Task<AnnouncementViewModel> Listed(string title)
        {
            var row = new AnnouncementViewModel(_announcements, null, null, _courseCenter);
            // Reads the whole list from the server and wraps the one announcement with this title.
            // Single throws if none or more than one match, which is why the tests use a fresh
            // GUID as the title.
            row.FillWithModel((await _announcements.GetCourseAnnoucements()).Single(a => a.Title == title));
            return row;
        }

        private static JsonAnouncementSubmitionModel Submition(string title, string attachids = "")
        {
            // The default empty Attachids posts an announcement without attachments. The content
            // is the title plus a fixed suffix.
            return new JsonAnouncementSubmitionModel { Title = title, Content = title + " 内容", Attachids = attachids };
        }

        [Fact]
        public async Task PostListPutAndDeleteAnAnnouncement()
        {
            // Format N gives 32 hex digits with no hyphens, so Listed finds only this test's
            // announcement.
            var title = Guid.NewGuid().ToString("N");
            Assert.True(_courseCenter.CurrentCourse.IsAboveAssistant);

            Assert.True(await Updates(() => _announcements.PostAnnoucement(Submition(title))));
            var row = await Listed(title);
            // The listed date is expected in yyyyMMdd form for the local current day.
            Assert.Equal(DateTime.Now.ToString("yyyyMMdd"), row.DateString);
            // With no attachment ids, the attachment text is expected to be empty.
            Assert.Equal(string.Empty, row.AttachmentString);

            // Putting a changed title through the same row must keep its Id. The renamed
            // announcement is found under the new title with the id of the posted one, so the put
            // edits in place rather than adding a second announcement.
            Assert.True(await Updates(() => _announcements.PutAnnouncement(Submition(title + "改"), row)));
            Assert.Equal(row.Model.Id, (await Listed(title + "改")).Model.Id);

            Assert.True(await Updates(() => _announcements.DeleteAnnoucement(row)));
            // Deletion is checked by id rather than by title, since the put changed the title.
            Assert.DoesNotContain(await _announcements.GetCourseAnnoucements(), a => a.Id == row.Model.Id);
            // None of the three calls may have reported an error.
            Assert.Empty(_reported);
        }

        [Fact]
        public async Task AnAnnouncementKeepsItsTwoAttachments()
        {
            // The attachment records are created first so that their server ids can be joined into
            // the submission; ids 7 and 8, for example, give "7,8".
            var first = await _attachments.AddAttachmentFile(new JsonFilePostModel { Name = "a.doc", TypeOrg = "doc", SizeOrg = 5, UrlOrg = "a.doc" });
            var second = await _attachments.AddAttachmentFile(new JsonFilePostModel { Name = "b.pdf", TypeOrg = "pdf", SizeOrg = 6, UrlOrg = "b.pdf" });
            var title = Guid.NewGuid().ToString("N");

            Assert.True(await Updates(() => _announcements.PostAnnoucement(Submition(title, first.Id + "," + second.Id))));

            var row = await Listed(title);
            // Two ids in Attachids are expected to give the count text for two attachments.
            Assert.Equal("2个附件", row.AttachmentString);
            var names = new List<string>();
            // Names are looked up one by one through each attachment's Fileid. Comparing them with
            // an array checks that the order of the posted ids is kept.
            foreach (var attachment in row.Model.Attachments)
            {
                names.Add((await _attachments.GetAttachmentFileById(attachment.Fileid)).Name);
            }
            Assert.Equal(new[] { "a.doc", "b.pdf" }, names);
        }

        /// <summary>
        /// The dialog of a new announcement that holds attachments with these file ids.
        /// </summary>
        private AnnouncementDetailMessageBoxViewModel NewDialog(params string[] attachmentIds)
        {
            // Edit mode plus IsNew set the dialog up for creating a new announcement.
            var dialog = new AnnouncementDetailMessageBoxViewModel(_courseCenter, _announcements, null) { IsUiEditMode = true, IsNew = true };
            var announcement = new AnnouncementViewModel(_announcements, null, null, _courseCenter);
            announcement.FillWithModel(new AnnouncementModel { Title = "t", Content = "c" });
            foreach (var id in attachmentIds)
            {
                // Each id becomes an attachment file view model whose model carries only that id.
                var file = new AnnouncementAttachmentFileViewModel();
                file.FillWithModel(new FileModel { Id = id });
                announcement.AttachmentFiles.Add(file);
            }
            dialog.CurrentAnnouncement = announcement;
            return dialog;
        }

        [Fact]
        public void EndEditJoinsTheAttachmentIds()
        {
            var dialog = NewDialog("4", "9");

            // EndEdit is expected to build SubmitionModel from the current announcement, joining
            // the attachment ids in list order with a comma: "4" and "9" give "4,9".
            dialog.EndEdit();

            Assert.Equal("4,9", dialog.SubmitionModel.Attachids);
            Assert.Equal("t", dialog.SubmitionModel.Title);
        }

        [Fact]
        public void DeletingOneOfThreeAttachmentsEnablesAddAgain()
        {
            var dialog = NewDialog("1", "2", "3");
            // With three attachments, the add command is expected to be disabled.
            Assert.False(dialog.AddAttachmentCommand.CanExecute(null));
            var enabled = false;
            // The handler re-reads CanExecute when CanExecuteChanged fires. So enabled becomes
            // true only if the delete raised the event and the command became executable.
            dialog.AddAttachmentCommand.CanExecuteChanged += (sender, e) => enabled = dialog.AddAttachmentCommand.CanExecute(null);

            dialog.DeleteCommand.Execute(dialog.CurrentAnnouncement.AttachmentFiles[0]);

            Assert.True(enabled);
        }

        [Fact]
        public void CancelEditBringsBackTheTitleAndTheAttachments()
        {
            // IsNew false makes this the edit of an existing announcement.
            var dialog = new AnnouncementDetailMessageBoxViewModel(_courseCenter, _announcements, null) { IsNew = false, IsUiEditMode = true };
            var row = new AnnouncementViewModel(_announcements, null, null, _courseCenter);
            row.FillWithModel(new AnnouncementModel
            {
                Title = "t",
                Attachments = new List<AttachmentModel> { new AttachmentModel { Fileid = "4" }, new AttachmentModel { Fileid = "9" } }
            });
            dialog.CurrentAnnouncement = row;
            // The title is changed only after the row is handed to the dialog. CancelEdit
            // therefore has to bring back the values the row held at that moment, the title and
            // both attachments.
            row.Model.Title = "changed";

            dialog.CancelEdit();

            Assert.Equal("t", row.Model.Title);
            Assert.Equal("2个附件", row.AttachmentString);
        }

        [Fact]
        public async Task AFailingChangeIsReportedAndUpdatesNothing()
        {
            var gone = new AnnouncementViewModel(_announcements, null, null, _courseCenter);
            // An id the server has no announcement for, so the delete fails.
            gone.FillWithModel(new AnnouncementModel { Id = "no-such-announcement" });

            // False here means the failed delete raised no AnnouncementsUpdated within three
            // seconds. The reporter must then hold exactly the delete error message, once.
            Assert.False(await Updates(() => _announcements.DeleteAnnoucement(gone)));
            Assert.Equal(new[] { "删除通知时发生了错误" }, _reported);
        }
    }
}
