using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Client.Infrastructure.GlobalEvent;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModel;
using Microsoft.Practices.Prism.Events;
using Model;
using Newtonsoft.Json;

namespace Client.Infrastructure.Service
{
    /// <summary>
    /// The user's courses and the one the user is in.
    /// </summary>
    public class CourseCenterBusinessService : ICourseCenterBusinessService
    {
        private readonly IClientTokenService _clientTokenService;
        private readonly IHostConfigurationService _hostConfigurationService;
        private readonly IEventAggregator _eventAggregator;

        public CourseCenterBusinessService(IClientTokenService clientTokenService,
            IHostConfigurationService hostConfigurationService, IEventAggregator eventAggregator)
        {
            _clientTokenService = clientTokenService;
            _hostConfigurationService = hostConfigurationService;
            _eventAggregator = eventAggregator;
        }

        public CourseViewModel CurrentCourse { get; private set; }

        public async Task<IEnumerable<CourseViewModel>> GetUserCourses()
        {
            var response = await _clientTokenService.GetHttpClient().GetAsync(
                new Uri(new Uri(_hostConfigurationService.MoocWebApiBase), "MOOC/Course/GetUserCourses"));
            response.EnsureSuccessStatusCode();
            var courses = JsonConvert.DeserializeObject<List<CourseModel>>(await response.Content.ReadAsStringAsync());
            return courses.Select(course => new CourseViewModel { Model = course }).ToList();
        }

        /// <summary>
        /// CourseLeftEvent goes out for the course left, then CourseEnteredEvent for this one, which
        /// is already CurrentCourse when its subscribers run.
        /// </summary>
        public void EnterCourse(CourseViewModel course)
        {
            if (CurrentCourse != null)
            {
                _eventAggregator.GetEvent<CourseLeftEvent>().Publish(CurrentCourse);
            }
            CurrentCourse = course;
            _eventAggregator.GetEvent<CourseEnteredEvent>().Publish(course);
        }
    }
}
