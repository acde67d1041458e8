using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Client.CloudDiskControl.Log;
using Client.CourseTabs.Announcement.Interface;
using Client.CourseTabs.Announcement.ViewModel;
using Client.Infrastructure.ServiceInterface;
using Model;
using Model.WebApi;

namespace Client.CourseTabs.Announcement.Service
{
    /// <summary>
    /// The announcements of the current course, through the web API. Each change that succeeds
    /// raises AnnouncementsUpdated; one that fails is reported and logged.
    /// </summary>
    public class CourseAnnoucementBusinessService : ICourseAnnoucementBusinessService
    {
        private readonly ICourseAnnoucementWebApiService _courseAnnoucementWebApiService;
        private readonly ICourseCenterBusinessService _courseCenterBusinessService;
        private readonly IClientReportingService _clientReportingService;

        public CourseAnnoucementBusinessService(ICourseAnnoucementWebApiService courseAnnoucementWebApiService,
            ICourseCenterBusinessService courseCenterBusinessService, IClientReportingService clientReportingService)
        {
            _courseAnnoucementWebApiService = courseAnnoucementWebApiService;
            _courseCenterBusinessService = courseCenterBusinessService;
            _clientReportingService = clientReportingService;
        }

        public event EventHandler AnnouncementsUpdated;

        private string CourseId
        {
            get { return _courseCenterBusinessService.CurrentCourse.Model.Id; }
        }

        /// <summary>
        /// This is async void, so callers cannot await completion. Change catches only failures
        /// inside the request.
        /// </summary>
        public async void PutAnnouncement(JsonAnouncementSubmitionModel submitionModel, AnnouncementViewModel announcementViewModel)
        {
            // The lambda reads the ids only when Change invokes it inside its try, so a missing
            // current course is reported like a failed request.
            await Change(() => _courseAnnoucementWebApiService.Put(submitionModel, announcementViewModel.Model.Id, CourseId),
                "修改通知时发生了错误", "PutAnnouncement");
        }

        public async void PostAnnoucement(JsonAnouncementSubmitionModel submitionModel)
        {
            await Change(() => _courseAnnoucementWebApiService.Post(submitionModel, CourseId), "发布通知时发生了错误", "PostAnnoucement");
        }

        /// <summary>
        /// This call does not go through Change, so a failure here reaches the caller and no event
        /// is raised.
        /// </summary>
        public Task<IEnumerable<AnnouncementModel>> GetCourseAnnoucements()
        {
            return _courseAnnoucementWebApiService.GetCourseAnnouncements(CourseId);
        }

        /// <summary>
        /// Returns the task so callers can await the delete. Change swallows failures, so the task
        /// still completes normally.
        /// </summary>
        public Task DeleteAnnoucement(AnnouncementViewModel announcementViewModel)
        {
            return Change(() => _courseAnnoucementWebApiService.Delete(announcementViewModel.Model.Id, CourseId),
                "删除通知时发生了错误", "DeleteAnnoucement");
        }

        private async Task Change(Func<Task> change, string errorMessage, string methodName)
        {
            try
            {
                await change();
                // Raised only after the request succeeds. A handler that throws is caught below
                // and reported as if the request had failed.
                if (AnnouncementsUpdated != null)
                {
                    AnnouncementsUpdated(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                _clientReportingService.ReportError(errorMessage);
                LogCls.WriteLog(LogCls.LogPath, "<CourseAnnoucementBusinessService." + methodName + ">__________" + ex.Message);
            }
        }
    }
}
