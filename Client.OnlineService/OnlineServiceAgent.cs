/*
 * Tells a SignalR hub when the user enters or leaves a course and asks it for online totals and
 * course user lists. Every method fetches the hub proxy from the token service at call time, so it
 * uses whatever connection that service holds at that moment. Course events reach the hub only
 * after SubscibeEvents has run once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Client.Infrastructure;
using Client.Infrastructure.GlobalEvent;
using Client.Infrastructure.ServiceInterface;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.Practices.Prism.Events;

namespace Client.OnlineService
{
    public class OnlineServiceAgent:IOnlineServiceAgent
    {
        private readonly IClientTokenService _clientTokenService;
        private readonly IEventAggregator _eventAggregator;

        public OnlineServiceAgent(IClientTokenService clientTokenService, IEventAggregator eventAggregator)
        {
            _clientTokenService = clientTokenService;
            _eventAggregator = eventAggregator;
        }


        public void SubscibeEvents()
        {
            // Subscribing again would add another handler, so each course change would then be
            // sent more than once.
            _eventAggregator.GetEvent<CourseEnteredEvent>().Subscribe(WhenCourseEntered);
            _eventAggregator.GetEvent<CourseLeftEvent>().Subscribe(WhenCourseLeft);
        }

        private  void WhenCourseEntered(Infrastructure.ViewModel.CourseViewModel course)
        {
            try
            {
                // The returned task is not awaited, so the catch only sees exceptions thrown
                // before the invoke starts, such as from GetMoocHubProxy or a null Model.
                _clientTokenService.GetMoocHubProxy().Invoke("UserEnterCourse",course.Model.Id);
            }
            catch (Exception)
            {
                
            }
             
        }
        private void WhenCourseLeft(Infrastructure.ViewModel.CourseViewModel course)
        {
            // There is no try block here, so an exception from getting the proxy reaches whoever
            // published the event.
            _clientTokenService.GetMoocHubProxy().Invoke("UserLeaveCourse",course.Model.Id);
        }

        public async Task<int> GetUserOnlineTotal()
        {
            IHubProxy hub = _clientTokenService.GetMoocHubProxy();
            // The name and return type must match a method on the hub, which returns the overall
            // online count.
            return await hub.Invoke<int>("GetOnlineTotal");
        }

        public async Task<IEnumerable<string>> GetCouresOnlineUsers(string courseid)
        {
            IHubProxy hub = _clientTokenService.GetMoocHubProxy();
            // Here the course id is passed as a string, while enter and leave pass course.Model.Id
            // as it is.
            return await hub.Invoke<IEnumerable<string>>("GetCourseOnlineUsers", courseid);
        }
    }
}
