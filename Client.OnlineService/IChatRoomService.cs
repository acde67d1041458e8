using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Client.OnlineService
{
    /// <summary>
    /// Who is online, for the chat room: in all and in the current course; and the request to open
    /// the chat room.
    /// </summary>
    public interface IChatRoomService
    {
        event EventHandler OpenRequested;
        void Open();
        Task<int> GetOnlineTotal();
        Task<IEnumerable<string>> GetCurrentCourseOnlineUsers();
    }
}
