/*
 * A Prism module that adds the cloud disk tab to the shell and registers the services behind it.
 * Initialize puts CloudDiskPanel into the cloud disk content region. It registers the web API
 * service, the business service and the panel view model with ContainerControlledLifetimeManager,
 * so each resolves to one shared instance per container.
 */
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;
using Client.Infrastructure;
using Client.CloudDisk.Interface;
using Client.CloudDisk.Service;
using Client.Infrastructure.ServiceInterface;

namespace Client.CloudDisk
{
    public class CloudDiskModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _unityContainer;

        public CloudDiskModule(IRegionManager regionManager, IUnityContainer unityContainer)
        {
            _regionManager = regionManager;
            _unityContainer = unityContainer;
        }
        public void Initialize()
        {
            _regionManager.RegisterViewWithRegion(RegionNames.CloudDiskContentRegion, typeof (CloudDiskPanel));
            // Data Service
            _unityContainer.RegisterType<ICloudDiskWebApiService, CloudDiskWebApiService>(new ContainerControlledLifetimeManager());
            // Because there is one instance, the business service's current directory and events
            // are shared by every component that resolves it from this container.
            _unityContainer.RegisterType<ICloudDiskBusinessService, CloudDiskBusinessService>(new ContainerControlledLifetimeManager());
            // Panels
            _unityContainer.RegisterType<CloudDiskPanelViewModel, CloudDiskPanelViewModel>(new ContainerControlledLifetimeManager());
        }
    }
}
