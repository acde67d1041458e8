// Stand-in for the platform's web servers: a small HttpListener that answers routes with JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace MoocServer
{
    public class WebServer : IDisposable
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly Dictionary<string, Func<WebCall, object>> _routes =
            new Dictionary<string, Func<WebCall, object>>(StringComparer.OrdinalIgnoreCase);

        public WebServer(string prefix)
        {
            _listener.Prefixes.Add(prefix);
        }

        /// <summary>
        /// Answers a request of this method and path (the query left out, no trailing "/") with the
        /// handler's result as JSON, or with an empty body when the result is null.
        /// </summary>
        public void Route(string method, string path, Func<WebCall, object> handler)
        {
            _routes[method + " " + path] = handler;
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(Listen);
        }

        private async Task Listen()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await _listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var response = context.Response;
            try
            {
                Func<WebCall, object> handler;
                var key = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath.TrimEnd('/');
                if (!_routes.TryGetValue(key, out handler))
                {
                    response.StatusCode = 404;
                    return;
                }
                var result = handler(new WebCall(context));
                if (result != null)
                {
                    var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result));
                    response.ContentType = "application/json; charset=utf-8";
                    response.OutputStream.Write(bytes, 0, bytes.Length);
                }
            }
            catch (KeyNotFoundException)
            {
                response.StatusCode = 404;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }

    /// <summary>
    /// One request: its query, headers, body and the user that its token names.
    /// </summary>
    public class WebCall
    {
        public WebCall(HttpListenerContext context)
        {
            Context = context;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                Body = reader.ReadToEnd();
            }
        }

        public HttpListenerContext Context { get; private set; }

        public string Body { get; private set; }

        public string Query(string name)
        {
            return Context.Request.QueryString[name];
        }

        public string Header(string name)
        {
            return Context.Request.Headers[name];
        }

        public T BodyAs<T>()
        {
            return JsonConvert.DeserializeObject<T>(Body);
        }

        /// <summary>
        /// The token of the Bearer header, or else of the query string.
        /// </summary>
        public string Token
        {
            get
            {
                var authorization = Header("Authorization");
                return authorization != null && authorization.StartsWith("Bearer ")
                    ? authorization.Substring("Bearer ".Length)
                    : Query("token");
            }
        }
    }
}
