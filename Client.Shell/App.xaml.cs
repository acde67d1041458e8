using System.Windows;
using Client.CloudDisk;
using Client.CourseTabs.Announcement;
using Client.Infrastructure.Service;
using Client.OnlineService;
using Unity;

namespace Client.Shell
{
    /// <summary>
    /// The start: the container with the shared services, the three modules, and the Shell.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new UnityContainer();
            InfrastructureServices.Register(container);
            container.Resolve<CloudDiskModule>().Initialize();
            container.Resolve<AnnouncementModule>().Initialize();
            container.Resolve<OnlineServiceModule>().Initialize();
            MainWindow = container.Resolve<Shell>();
            MainWindow.Show();
        }
    }
}
