/*
 * Checks OnlineServiceAgent against the hub of the shared test server. Publishing the course
 * entered and left events must change that course's list of online users. Two agents holding
 * different tokens must each see two users online. StudentHost supplies the second token, and
 * OnlineUsers polls until the hub reflects what was reported.
 */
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
            /// <summary>
            /// Reuses the default base and hub addresses, so the student reaches the same server
            /// with only its fixed token differing.
            /// </summary>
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

        /// <summary>
        /// The course's online users once the hub has them as expected, or after five seconds;
        /// the agent does not wait for its reports.
        /// </summary>
        private static async Task<string[]> OnlineUsers(OnlineServiceAgent agent, string courseid, int expected)
        {
            var users = (await agent.GetCouresOnlineUsers(courseid)).ToArray();
            // Up to 50 retries at 100 ms. The last answer is returned even if it never reached the
            // expected count, so the assert can show the difference.
            for (var tries = 0; tries < 50 && users.Length != expected; tries++)
            {
                await Task.Delay(100);
                users = (await agent.GetCouresOnlineUsers(courseid)).ToArray();
            }
            return users;
        }

        [Fact]
        public async Task EnteringAndLeavingACourseIsReportedToTheHub()
        {
            var eventAggregator = _server.Container.Resolve<IEventAggregator>();
            var agent = new OnlineServiceAgent(_server.Container.Resolve<IClientTokenService>(), eventAggregator);
            // The agent reports course changes only once it has subscribed. The course gets an id
            // of its own, so the expected user lists are exact.
            agent.SubscibeEvents();
            var course = new CourseViewModel { Model = new CourseModel { Id = "online-c1" } };

            eventAggregator.GetEvent<CourseEnteredEvent>().Publish(course);
            // The container's token is expected to belong to the user teacher.
            Assert.Equal(new[] { "teacher" }, await OnlineUsers(agent, "online-c1", 1));

            eventAggregator.GetEvent<CourseLeftEvent>().Publish(course);
            Assert.Empty(await OnlineUsers(agent, "online-c1", 0));
        }

        [Fact]
        public async Task TheOnlineTotalCountsTwoConnectedUsers()
        {
            var teacher = new OnlineServiceAgent(_server.Container.Resolve<IClientTokenService>(), new EventAggregator());
            var student = new OnlineServiceAgent(new ClientTokenService(new StudentHost()), new EventAggregator());

            // Two agents with different tokens are expected to put two users online, and both must
            // report the same total.
            Assert.Equal(2, await student.GetUserOnlineTotal());
            Assert.Equal(2, await teacher.GetUserOnlineTotal());
        }
    }
}
