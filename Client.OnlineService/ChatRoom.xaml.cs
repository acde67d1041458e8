using System.Windows.Controls;

namespace Client.OnlineService
{
    /// <summary>
    /// Shows who is online, once its link has opened it.
    /// </summary>
    public partial class ChatRoom : UserControl
    {
        public ChatRoom(ChatRoomViewModel chatRoomViewModel)
        {
            InitializeComponent();
            DataContext = chatRoomViewModel;
        }
    }
}
