namespace Client.CourseTabs.Announcement.Interface
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    using Client.CourseTabs.Announcement.ViewModel;

    using Model;
    using Model.WebApi;

    /// <summary>
    /// Defines contract for business services for Annoucements.
    /// </summary>
    public interface ICourseAnnoucementBusinessService
    {
        /// <summary>
        /// Occurs when announcements list updated.
        /// </summary>
        event EventHandler AnnouncementsUpdated;

        /// <summary>
        /// Puts the update to Annoucement
        /// </summary>
        /// <param name="submitionModel">The announcement that is to be edited.
        /// </param>
        /// <param name="announcementViewModel">The announcementViewModel </param>
        void PutAnnouncement(
            JsonAnouncementSubmitionModel submitionModel, AnnouncementViewModel announcementViewModel);

        /// <summary>
        /// Post New Announcement
        /// </summary>
        /// <param name="submitionModel">
        /// The submitionModel.
        /// </param>
        void PostAnnoucement(JsonAnouncementSubmitionModel submitionModel);

        /// <summary>
        /// Gets Annoucements.
        /// </summary>
        /// <returns>
        /// The Announcements.
        /// </returns>
        Task<IEnumerable<AnnouncementModel>> GetCourseAnnoucements();

        /// <summary>
        /// Deletes Annoucement
        /// </summary>
        /// <param name="announcementViewModel">The announcementViewModel that is to be deleted.
        /// </param>
        Task DeleteAnnoucement(AnnouncementViewModel announcementViewModel);
    }
}
