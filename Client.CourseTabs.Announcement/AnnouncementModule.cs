namespace Client.CourseTabs.Announcement
{
    using Client.CourseTabs.Announcement.Interface;
    using Client.CourseTabs.Announcement.Service;
    using Client.CourseTabs.Announcement.ViewModel;
    using Client.Infrastructure;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using Unity;
    using Unity.Lifetime;

    /// <summary>
    /// Prism module for the course announcement tab: its services, the list in the announcement
    /// region, and one message box service so that its locks hold across the list's rows.
    /// </summary>
    public class AnnouncementModule : IModule
    {
        private readonly IRegionManager _regionManager;
        private readonly IUnityContainer _unityContainer;

        public AnnouncementModule(IRegionManager regionManager, IUnityContainer unityContainer)
        {
            this._regionManager = regionManager;
            this._unityContainer = unityContainer;
        }

        public void Initialize()
        {
            this._unityContainer.RegisterType<ICourseAnnoucementWebApiService, CourseAnnoucementWebApiService>(new ContainerControlledLifetimeManager());
            this._unityContainer.RegisterType<ICourseAnnoucementBusinessService, CourseAnnoucementBusinessService>(new ContainerControlledLifetimeManager());
            this._unityContainer.RegisterType<CourseAnnoucementMessageBoxService>(new ContainerControlledLifetimeManager());
            this._unityContainer.RegisterType<AnnouncementPanelViewModel>(new ContainerControlledLifetimeManager());
            this._regionManager.RegisterViewWithRegion(RegionNames.CourseAnnouncementRegion, typeof(AnnouncementPanel));
        }
    }
}
