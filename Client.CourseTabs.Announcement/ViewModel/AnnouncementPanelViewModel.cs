namespace Client.CourseTabs.Announcement.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Client.CloudDiskControl.Log;
    using Client.CourseTabs.Announcement.Interface;
    using Client.CourseTabs.Announcement.Service;
    using Client.Infrastructure.GlobalEvent;
    using Client.Infrastructure.ServiceInterface;
    using CommonServiceLocator;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using Model;

    /// <summary>
    /// The announcements of the current course, reloaded when a course is entered and after each
    /// change; teachers and assistants may add one.
    /// </summary>
    public class AnnouncementPanelViewModel
    {
        private readonly ICourseAnnoucementBusinessService _courseAnnoucementBusinessService;
        private readonly ICourseCenterBusinessService _courseCenterBusinessService;
        private readonly CourseAnnoucementMessageBoxService _courseAnnoucementMessageBoxService;
        private readonly IClientReportingService _clientReportingService;

        public AnnouncementPanelViewModel(ICourseAnnoucementBusinessService courseAnnoucementBusinessService,
            ICourseCenterBusinessService courseCenterBusinessService,
            CourseAnnoucementMessageBoxService courseAnnoucementMessageBoxService,
            IClientReportingService clientReportingService, IEventAggregator eventAggregator)
        {
            this._courseAnnoucementBusinessService = courseAnnoucementBusinessService;
            this._courseCenterBusinessService = courseCenterBusinessService;
            this._courseAnnoucementMessageBoxService = courseAnnoucementMessageBoxService;
            this._clientReportingService = clientReportingService;
            this.Announcements = new ObservableCollection<AnnouncementViewModel>();
            this.NewCommand = new DelegateCommand(this.OnNew, this.CanNew);
            this._courseAnnoucementBusinessService.AnnouncementsUpdated += (sender, e) => this.Load();
            eventAggregator.GetEvent<CourseEnteredEvent>().Subscribe(course =>
            {
                this.NewCommand.RaiseCanExecuteChanged();
                this.Load();
            });
        }

        public ObservableCollection<AnnouncementViewModel> Announcements { get; private set; }

        public DelegateCommand NewCommand { get; private set; }

        private bool CanNew()
        {
            return this._courseCenterBusinessService.CurrentCourse != null && this._courseCenterBusinessService.CurrentCourse.IsAboveAssistant;
        }

        private async void OnNew()
        {
            var announcement = ServiceLocator.Current.GetInstance<AnnouncementViewModel>();
            announcement.FillWithModel(new AnnouncementModel
            {
                Title = string.Empty,
                Content = string.Empty,
                PublishTime = DateTime.Now.ToString("yyyyMMddHHmmss"),
                Attachments = new List<AttachmentModel>()
            });
            await this._courseAnnoucementMessageBoxService.New(announcement);
        }

        private async void Load()
        {
            try
            {
                var models = await this._courseAnnoucementBusinessService.GetCourseAnnoucements();
                this.Announcements.Clear();
                foreach (var model in models)
                {
                    var announcement = ServiceLocator.Current.GetInstance<AnnouncementViewModel>();
                    announcement.FillWithModel(model);
                    this.Announcements.Add(announcement);
                }
            }
            catch (Exception ex)
            {
                this._clientReportingService.ReportError("加载通知时发生了错误");
                LogCls.WriteLog(LogCls.LogPath, "<AnnouncementPanelViewModel.Load>__________" + ex.Message);
            }
        }
    }
}
