namespace Client.Infrastructure.ServiceInterface
{
    /// <summary>
    /// The server addresses and the user's token, from the program's appSettings.
    /// </summary>
    public interface IHostConfigurationService
    {
        string MoocWebApiBase { get; }
        string MoocHubUrl { get; }
        string UserToken { get; }
    }
}
