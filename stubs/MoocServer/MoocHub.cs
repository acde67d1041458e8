// Stand-in for the platform's SignalR 2 hub "MoocHub": the long-polling wire answers of SignalR and
// the hub's presence methods, computed from what the connected clients report.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MoocServer
{
    public class MoocHub
    {
        /// <summary>
        /// Seconds after which a connection that has not polled is dropped, as its negotiate answer says.
        /// </summary>
        private const double DisconnectTimeout = 30.0;

        private class Connection
        {
            public string User;
            public DateTime LastPoll = DateTime.UtcNow;
            public readonly HashSet<string> Courses = new HashSet<string>();
        }

        private readonly object _sync = new object();
        private readonly Dictionary<string, Connection> _connections = new Dictionary<string, Connection>();
        private readonly Store _store;

        public MoocHub(Store store)
        {
            _store = store;
        }

        /// <summary>
        /// Answers the SignalR requests under the path; a connection's user is the one that the
        /// token of its query string names.
        /// </summary>
        public void Register(WebServer server, string path)
        {
            server.Route("GET", path + "/negotiate", call => new
            {
                Url = path,
                ConnectionToken = Guid.NewGuid().ToString("N"),
                ConnectionId = Guid.NewGuid().ToString("N"),
                KeepAliveTimeout = 20.0,
                DisconnectTimeout = DisconnectTimeout,
                ConnectionTimeout = 110.0,
                TryWebSockets = false,
                ProtocolVersion = call.Query("clientProtocol"),
                TransportConnectTimeout = 5.0,
                LongPollDelay = 0.0
            });
            // Only long polling connects (a POST); the serverSentEvents try (a GET) is not found.
            server.Route("POST", path + "/connect", call =>
            {
                var user = _store.UserOf(call.Token);
                lock (_sync)
                {
                    _connections[call.Query("connectionToken")] = new Connection { User = user };
                }
                return new { C = "s-0,0", S = 1, M = new object[0] };
            });
            server.Route("GET", path + "/start", call => new { Response = "started" });
            server.Route("POST", path + "/poll", call =>
            {
                lock (_sync)
                {
                    Connection connection;
                    if (_connections.TryGetValue(call.Query("connectionToken"), out connection))
                    {
                        connection.LastPoll = DateTime.UtcNow;
                    }
                }
                // Each poll is held a fixed two seconds and answers with no messages, unlike
                // SignalR's long polling, which holds the request until a message arrives or the
                // connection timeout passes.
                Thread.Sleep(2000);
                return new { C = "s-0,0", M = new object[0] };
            });
            server.Route("POST", path + "/send", call =>
            {
                var form = call.Body.Split('&').Single(field => field.StartsWith("data="));
                var invocation = JObject.Parse(WebUtility.UrlDecode(form.Substring("data=".Length)));
                // The hub name H of the invocation is ignored, so every call reaches these methods
                // whatever hub the client names.
                var result = Invoke(call.Query("connectionToken"), (string)invocation["M"], invocation["A"].ToObject<string[]>());
                return new { I = (string)invocation["I"], R = result };
            });
            server.Route("POST", path + "/abort", call =>
            {
                lock (_sync)
                {
                    _connections.Remove(call.Query("connectionToken"));
                }
                return null;
            });
        }

        private object Invoke(string connectionToken, string method, string[] arguments)
        {
            lock (_sync)
            {
                // Connections that stopped polling are dropped only here, when a hub method is
                // invoked, unlike SignalR, which drops them on its own after the disconnect
                // timeout.
                foreach (var timedOut in _connections.Where(c => (DateTime.UtcNow - c.Value.LastPoll).TotalSeconds > DisconnectTimeout).ToList())
                {
                    _connections.Remove(timedOut.Key);
                }
                var connection = _connections[connectionToken];
                switch (method)
                {
                    case "UserEnterCourse":
                        connection.Courses.Add(arguments[0]);
                        return null;
                    case "UserLeaveCourse":
                        connection.Courses.Remove(arguments[0]);
                        return null;
                    case "GetOnlineTotal":
                        return _connections.Values.Select(c => c.User).Distinct().Count();
                    case "GetCourseOnlineUsers":
                        return _connections.Values.Where(c => c.Courses.Contains(arguments[0])).Select(c => c.User).Distinct().ToList();
                    default:
                        throw new KeyNotFoundException(method);
                }
            }
        }
    }
}
