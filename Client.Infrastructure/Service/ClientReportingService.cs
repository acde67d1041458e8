using Client.Infrastructure.ServiceInterface;

namespace Client.Infrastructure.Service
{
    /// <summary>
    /// Tells the user that something failed; the caller logs it.
    /// </summary>
    public class ClientReportingService : IClientReportingService
    {
        private readonly IMetroMessageBoxService _metroMessageBoxService;

        public ClientReportingService(IMetroMessageBoxService metroMessageBoxService)
        {
            _metroMessageBoxService = metroMessageBoxService;
        }

        public void ReportError(string message)
        {
            _metroMessageBoxService.ShowTextMessage(message);
        }
    }
}
