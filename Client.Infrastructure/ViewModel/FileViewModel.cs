using Client.Infrastructure.ContextMenuOperationBase;
using Model.WebApi;

namespace Client.Infrastructure.ViewModel.File
{
    /// <summary>
    /// A stored file. The markers are put before a media file's name to show its conversion status.
    /// </summary>
    public class FileViewModel : ContextMenuItem
    {
        /// <summary>
        /// Stands for a media file's address until its conversion has passed.
        /// </summary>
        public const string UrlUnPassFlag = "system-1";
        public const string fileInChecking = "[转码中]";
        public const string convertFaile = "[转码失败]";
        public const string inCloudFaile = "[未入云]";
        public const string inP2PFaile = "[截取失败]";
        public const string fileCheckOK = "[转码完成]";

        public FileModel Model { get; private set; }

        public void FillWithModel(FileModel model)
        {
            Model = model;
            RaisePropertyChanged(() => Model);
        }

        public override string ContextMenuTitle
        {
            get { return "文件：" + Model.Name; }
        }
    }
}
