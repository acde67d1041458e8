using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Client.Infrastructure.ServiceInterface;

namespace Client.OnlineService
{
    public class ChatRoomService : IChatRoomService
    {
        private readonly IOnlineServiceAgent _onlineServiceAgent;
        private readonly ICourseCenterBusinessService _courseCenterBusinessService;

        public ChatRoomService(IOnlineServiceAgent onlineServiceAgent, ICourseCenterBusinessService courseCenterBusinessService)
        {
            _onlineServiceAgent = onlineServiceAgent;
            _courseCenterBusinessService = courseCenterBusinessService;
        }

        public event EventHandler OpenRequested;

        public void Open()
        {
            if (OpenRequested != null)
            {
                OpenRequested(this, EventArgs.Empty);
            }
        }

        public Task<int> GetOnlineTotal()
        {
            return _onlineServiceAgent.GetUserOnlineTotal();
        }

        /// <summary>
        /// No one, while no course is entered.
        /// </summary>
        public async Task<IEnumerable<string>> GetCurrentCourseOnlineUsers()
        {
            var course = _courseCenterBusinessService.CurrentCourse;
            return course == null ? new string[0] : await _onlineServiceAgent.GetCouresOnlineUsers(course.Model.Id);
        }
    }
}
