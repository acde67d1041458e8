namespace Client.Infrastructure.ServiceInterface
{
    public interface IClientReportingService
    {
        void ReportError(string message);
    }
}
