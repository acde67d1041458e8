using Client.Infrastructure.ServiceInterface;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Client.Infrastructure.Service
{
    public static class InfrastructureServices
    {
        /// <summary>
        /// Registers the event aggregator, the region manager and the shared services, each as one
        /// instance, and points the ServiceLocator at the container; the modules are initialized
        /// after this.
        /// </summary>
        public static void Register(IUnityContainer container)
        {
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IRegionManager>(new RegionManager());
            container.RegisterType<IHostConfigurationService, HostConfigurationService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IClientTokenService, ClientTokenService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IClientReportingService, ClientReportingService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IMetroMessageBoxService, MetroMessageBoxService>(new ContainerControlledLifetimeManager());
            container.RegisterType<IAttachmentWebApiService, AttachmentWebApiService>(new ContainerControlledLifetimeManager());
            container.RegisterType<ICourseCenterBusinessService, CourseCenterBusinessService>(new ContainerControlledLifetimeManager());
            var serviceLocator = new UnityServiceLocator(container);
            ServiceLocator.SetLocatorProvider(() => serviceLocator);
        }
    }
}
