using System.Linq;
using System.Threading.Tasks;
using Client.Infrastructure.GlobalEvent;
using Client.Infrastructure.Service;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModel;
using Client.OnlineService;
using Microsoft.Practices.Prism.Events;
using Model;
using Unity;
using Xunit;

namespace Client.Tests
{
    [Collection("Server")]
    public class OnlineServiceTests
    {
        private readonly ServerFixture _server;

        public OnlineServiceTests(ServerFixture server)
        {
            _server = server;
        }

        /// <summary>
        /// The student's own client: its token, its hub connection and its events.
        /// </summary>
        private class StudentHost : IHostConfigurationService
        {
            private readonly HostConfigurationService _settings = new HostConfigurationService();

            public string MoocWebApiBase
            {
                get { return _settings.MoocWebApiBase; }
            }

            public string MoocHubUrl
            {
                get { return _settings.MoocHubUrl; }
            }

            public string UserToken
            {
                get { return "token-student"; }
            }
        }

        [Fact]
        public async Task EnteringAndLeavingACourseIsReportedToTheHub()
        {
            var eventAggregator = _server.Container.Resolve<IEventAggregator>();
            var agent = new OnlineServiceAgent(_server.Container.Resolve<IClientTokenService>(), eventAggregator);
            agent.SubscibeEvents();
            var course = new CourseViewModel { Model = new CourseModel { Id = "online-c1" } };

            eventAggregator.GetEvent<CourseEnteredEvent>().Publish(course);
            await Task.Delay(500);
            Assert.Equal(new[] { "teacher" }, await agent.GetCouresOnlineUsers("online-c1"));

            eventAggregator.GetEvent<CourseLeftEvent>().Publish(course);
            await Task.Delay(500);
            Assert.Empty(await agent.GetCouresOnlineUsers("online-c1"));
        }

        [Fact]
        public async Task TheOnlineTotalCountsTwoConnectedUsers()
        {
            var teacher = new OnlineServiceAgent(_server.Container.Resolve<IClientTokenService>(), new EventAggregator());
            var student = new OnlineServiceAgent(new ClientTokenService(new StudentHost()), new EventAggregator());

            Assert.Equal(2, await student.GetUserOnlineTotal());
            Assert.Equal(2, await teacher.GetUserOnlineTotal());
        }
    }
}
