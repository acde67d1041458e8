using System.Net.Http;
using Microsoft.AspNet.SignalR.Client;

namespace Client.Infrastructure.ServiceInterface
{
    /// <summary>
    /// Gives the signed-in user's connections: an HttpClient that sends the user's token, and the
    /// proxy of the MoocHub.
    /// </summary>
    public interface IClientTokenService
    {
        HttpClient GetHttpClient();
        IHubProxy GetMoocHubProxy();
    }
}
