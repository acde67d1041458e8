using Client.CloudDiskControl.Log;
using Client.Infrastructure.ServiceInterface;

namespace Client.Infrastructure.Service
{
    /// <summary>
    /// Tells the user that something failed, and logs it.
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
            LogCls.WriteLog(LogCls.LogPath, "<ClientReportingService.ReportError>__________" + message);
            _metroMessageBoxService.ShowTextMessage(message);
        }
    }
}
