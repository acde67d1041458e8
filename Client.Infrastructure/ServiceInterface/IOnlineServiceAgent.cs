using System.Collections.Generic;
using System.Threading.Tasks;

namespace Client.Infrastructure.ServiceInterface
{
    /// <summary>
    /// Reports course entry and exit to the hub and asks it who is online.
    /// </summary>
    public interface IOnlineServiceAgent
    {
        void SubscibeEvents();
        Task<int> GetUserOnlineTotal();
        Task<IEnumerable<string>> GetCouresOnlineUsers(string courseid);
    }
}
