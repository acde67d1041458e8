/*
 * Sets up the online-service and chat-room parts when Prism loads this module. It registers them
 * in the Unity container as single shared instances and adds the chat room view to its region. The
 * agent is registered first and then resolved at once so its course-event handlers are attached.
 */
using Client.Infrastructure;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModelInterface;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;

namespace Client.OnlineService
{
  public class OnlineServiceModule:IModule
  {
      private readonly IUnityContainer _unityContainer;
      private readonly IRegionManager _regionManager;

      public OnlineServiceModule(IUnityContainer unityContainer,IRegionManager regionManager)
      {
          _unityContainer = unityContainer;
          _regionManager = regionManager;
      }
      public void Initialize()
      {
          // Container-controlled lifetime makes every resolve return one instance. The container
          // then holds that agent, so its event handlers stay attached.
          _unityContainer.RegisterType<IOnlineServiceAgent, OnlineServiceAgent>(new ContainerControlledLifetimeManager());
          _unityContainer.Resolve<IOnlineServiceAgent>().SubscibeEvents();

          // The registration is named, so it can sit next to other ICourseLinkViewModel
          // registrations and be fetched by name or with ResolveAll.
          _unityContainer.RegisterType<ICourseLinkViewModel, ChatRoomLink>("ChatRoomLink",new ContainerControlledLifetimeManager());

          // The region gets a ChatRoom by type, created through the container. The singleton
          // registrations below give it one shared view, view model and service.
          _regionManager.RegisterViewWithRegion(RegionNames.ChatRoomRegion,typeof(ChatRoom));
          _unityContainer.RegisterType<ChatRoom>(new ContainerControlledLifetimeManager());
          _unityContainer.RegisterType<ChatRoomViewModel>(new ContainerControlledLifetimeManager());
          _unityContainer.RegisterType<IChatRoomService, ChatRoomService>(new ContainerControlledLifetimeManager());
      }
  }
}
