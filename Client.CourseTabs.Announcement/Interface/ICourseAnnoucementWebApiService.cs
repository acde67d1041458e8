namespace Client.CourseTabs.Announcement.Interface
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Model;
    using Model.WebApi;

    /// <summary>
    /// CoursePage Announcements contract.
    /// </summary>
    public interface ICourseAnnoucementWebApiService
    {
        /// <summary>
        /// Gets Course Announcements.
        /// </summary>
        /// <param name="courseid">id of the course</param>
        /// <returns>AnnouncementModel List</returns>
        Task<IEnumerable<AnnouncementModel>> GetCourseAnnouncements(
            string courseid);

        /// <summary>
        /// Posts Announcement
        /// </summary>
        /// <param name="submitionModel">submitionModel</param>
        /// <param name="courseid">id of the course</param>
        /// <returns>The Task</returns>
        Task Post(
            JsonAnouncementSubmitionModel submitionModel, string courseid);

        /// <summary>
        /// Puts Announcement
        /// </summary>
        /// <param name="submitionModel">submitionModel associated with
        /// Announcement</param>
        /// <param name="announceid">id of Announcement</param>
        /// <param name="courseid">id of the course</param>
        /// <returns>The Task</returns>
        Task Put(JsonAnouncementSubmitionModel submitionModel, string announceid, string courseid);

        /// <summary>
        /// Deletes Announcement
        /// </summary>
        /// <param name="announceid">id of Announcement</param>
        /// <param name="courseid">id of the course</param>
        /// <returns>The Task</returns>
        Task Delete(string announceid, string courseid);
    }
}
