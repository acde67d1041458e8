// Stand-in for the platform's course web API: the user's courses, their announcements and the
// announcements' attachment files, over the Store.
using Model.WebApi;

namespace MoocServer
{
    public static class CourseApi
    {
        public static void Register(WebServer server, Store store)
        {
            server.Route("GET", "/MOOC/Course/GetUserCourses", call => store.CoursesOf(store.UserOf(call.Token)));
            server.Route("GET", "/MOOC/CourseAnnouncement/GetAll", call => store.Announcements(call.Query("courseid")));
            server.Route("POST", "/MOOC/CourseAnnouncement/Add", call =>
            {
                store.AddAnnouncement(call.Query("courseid"), call.BodyAs<JsonAnouncementSubmitionModel>());
                return null;
            });
            server.Route("PUT", "/MOOC/CourseAnnouncement/Modify", call =>
            {
                store.ModifyAnnouncement(call.Query("courseid"), call.Query("announceid"), call.BodyAs<JsonAnouncementSubmitionModel>());
                return null;
            });
            server.Route("DELETE", "/MOOC/CourseAnnouncement/Delete", call =>
            {
                store.DeleteAnnouncement(call.Query("courseid"), call.Query("announceid"));
                return null;
            });
            server.Route("GET", "/MOOC/Attachment/GetAttachmentFileById", call => store.FileById(call.Query("fileid")));
            server.Route("POST", "/MOOC/Attachment/AddAttachmentFile", call => store.AddFile(null, call.BodyAs<JsonFilePostModel>()));
        }
    }
}
