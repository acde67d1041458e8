using System.Windows.Input;
using Client.Infrastructure.ViewModelInterface;
using Microsoft.Practices.Prism.Commands;

namespace Client.OnlineService
{
    /// <summary>
    /// The course link that opens the chat room.
    /// </summary>
    public class ChatRoomLink : ICourseLinkViewModel
    {
        public ChatRoomLink(IChatRoomService chatRoomService)
        {
            OpenCommand = new DelegateCommand(chatRoomService.Open);
        }

        public string Title
        {
            get { return "在线用户"; }
        }

        public ICommand OpenCommand { get; private set; }
    }
}
