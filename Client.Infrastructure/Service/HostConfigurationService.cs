using System.Configuration;
using Client.Infrastructure.ServiceInterface;

namespace Client.Infrastructure.Service
{
    /// <summary>
    /// Reads the server addresses and the signed-in user's token from appSettings; the main client
    /// signs the user in and writes the token there.
    /// </summary>
    public class HostConfigurationService : IHostConfigurationService
    {
        public string MoocWebApiBase
        {
            get { return ConfigurationManager.AppSettings["MoocWebApiBase"]; }
        }

        public string MoocHubUrl
        {
            get { return ConfigurationManager.AppSettings["MoocHubUrl"]; }
        }

        public string UserToken
        {
            get { return ConfigurationManager.AppSettings["UserToken"]; }
        }
    }
}
