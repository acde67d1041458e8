using System;
using System.Collections.ObjectModel;
using Client.CloudDiskControl.Log;
using Client.Infrastructure.GlobalEvent;
using Client.Infrastructure.ServiceInterface;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.ViewModel;

namespace Client.OnlineService
{
    /// <summary>
    /// The online total and the users online in the current course, refreshed when a course is
    /// entered, when the chat room is opened and by its command.
    /// </summary>
    public class ChatRoomViewModel : NotificationObject
    {
        private readonly IChatRoomService _chatRoomService;
        private readonly IClientReportingService _clientReportingService;
        private int _onlineTotal;
        private bool _isOpen;

        public ChatRoomViewModel(IChatRoomService chatRoomService, IClientReportingService clientReportingService,
            IEventAggregator eventAggregator)
        {
            _chatRoomService = chatRoomService;
            _clientReportingService = clientReportingService;
            OnlineUsers = new ObservableCollection<string>();
            RefreshCommand = new DelegateCommand(Refresh);
            eventAggregator.GetEvent<CourseEnteredEvent>().Subscribe(course => Refresh());
            _chatRoomService.OpenRequested += (sender, e) =>
            {
                IsOpen = true;
                Refresh();
            };
        }

        public ObservableCollection<string> OnlineUsers { get; private set; }

        public DelegateCommand RefreshCommand { get; private set; }

        public int OnlineTotal
        {
            get { return _onlineTotal; }
            private set
            {
                _onlineTotal = value;
                RaisePropertyChanged(() => OnlineTotal);
            }
        }

        public bool IsOpen
        {
            get { return _isOpen; }
            private set
            {
                _isOpen = value;
                RaisePropertyChanged(() => IsOpen);
            }
        }

        private async void Refresh()
        {
            try
            {
                OnlineTotal = await _chatRoomService.GetOnlineTotal();
                var users = await _chatRoomService.GetCurrentCourseOnlineUsers();
                OnlineUsers.Clear();
                foreach (var user in users)
                {
                    OnlineUsers.Add(user);
                }
            }
            catch (Exception ex)
            {
                _clientReportingService.ReportError("获取在线用户时发生了错误");
                LogCls.WriteLog(LogCls.LogPath, "<ChatRoomViewModel.Refresh>__________" + ex.Message);
            }
        }
    }
}
