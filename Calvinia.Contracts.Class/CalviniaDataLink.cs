/*
 * Holds the connection settings for the partial class, as plain properties over fields with fixed
 * defaults. serverLink is read on every UseService call, so a change takes effect on the next
 * request.
 */
using Calvinia.Contracts.Public;
using System.ServiceModel;
using Calvinia.Contracts.DataProvider;

namespace Calvinia.Contracts.Class
{
    public partial class CalviniaDataLink
    {
        /// <summary>
        /// 接続サーバーリンク名
        /// </summary>
        public string serverLink { get { return serverLink_; } set { serverLink_ = value; } }
        /// <summary>
        /// The default is passed to ChannelFactory as an endpoint configuration name, so the client
        /// configuration must define an endpoint with this name.
        /// </summary>
        private string serverLink_ = "ServerLink";

        /// <summary>
        /// 国コード
        /// </summary>
        public string councryCode { get { return councryCode_; } set { councryCode_ = value; } }
        private string councryCode_ = "";

        /// <summary>
        /// データリンク名
        /// </summary>
        public string dataLinkName { get { return dataLinkName_; } set { dataLinkName_ = value; } }
        private string dataLinkName_ = "SYS";

        /// <summary>
        /// ログインユーザー
        /// </summary>
        public string UserID { get { return UserID_; } set { UserID_ = value; } }
        private string UserID_ = "";

        /// <summary>
        /// 接続トークン
        /// </summary>
        public string Token { get { return Token_; } set { Token_ = value; } }
        private string Token_ = "";


    }
}
