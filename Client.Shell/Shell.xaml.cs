using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Client.CloudDiskControl.Log;
using Client.Infrastructure.GlobalEvent;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModel;
using Client.Infrastructure.ViewModelInterface;
using MahApps.Metro.Controls;
using Microsoft.Practices.Prism.Events;
using Unity;

namespace Client.Shell
{
    /// <summary>
    /// The main window: the user's courses (choosing one enters it), the course links, and the
    /// regions of the chat room, the announcement tab and the cloud disk.
    /// </summary>
    public partial class Shell : MetroWindow
    {
        private readonly ICourseCenterBusinessService _courseCenterBusinessService;
        private readonly IClientReportingService _clientReportingService;
        private readonly IEventAggregator _eventAggregator;

        public Shell(ICourseCenterBusinessService courseCenterBusinessService, IClientReportingService clientReportingService,
            IEventAggregator eventAggregator, IUnityContainer unityContainer)
        {
            _courseCenterBusinessService = courseCenterBusinessService;
            _clientReportingService = clientReportingService;
            _eventAggregator = eventAggregator;
            InitializeComponent();
            CourseLinks.ItemsSource = unityContainer.ResolveAll<ICourseLinkViewModel>().ToList();
        }

        private async void Shell_OnLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Courses.ItemsSource = (await _courseCenterBusinessService.GetUserCourses()).ToList();
            }
            catch (Exception ex)
            {
                _clientReportingService.ReportError("获取课程时发生了错误");
                LogCls.WriteLog(LogCls.LogPath, "<Shell.Shell_OnLoaded>__________" + ex.Message);
            }
        }

        private void Courses_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var course = Courses.SelectedItem as CourseViewModel;
            if (course != null)
            {
                _courseCenterBusinessService.EnterCourse(course);
            }
        }

        /// <summary>
        /// Leaves the current course, so that the hub no longer counts the user in it.
        /// </summary>
        private void Shell_OnClosed(object sender, EventArgs e)
        {
            if (_courseCenterBusinessService.CurrentCourse != null)
            {
                _eventAggregator.GetEvent<CourseLeftEvent>().Publish(_courseCenterBusinessService.CurrentCourse);
            }
        }
    }
}
