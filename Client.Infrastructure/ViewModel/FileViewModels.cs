using Client.Infrastructure.ContextMenuOperationBase;
using Client.Infrastructure.ServiceInterface;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Practices.Prism.Commands;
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

    /// <summary>
    /// A file of a cloud disk folder: it can be deleted or moved up one level.
    /// </summary>
    public class DirectoryFileViewModel : FileViewModel
    {
        private readonly ICloudDiskBusinessService _cloudDiskBusinessService;

        public DirectoryFileViewModel(ICloudDiskBusinessService cloudDiskBusinessService)
        {
            _cloudDiskBusinessService = cloudDiskBusinessService;
            MoveUpCommand = new DelegateCommand(() => _cloudDiskBusinessService.MoveUpFile(this),
                () => !_cloudDiskBusinessService.IsCurrentRoot);
        }

        public DelegateCommand MoveUpCommand { get; private set; }

        public override bool CanDelete()
        {
            return true;
        }

        public override void OnDelete()
        {
            _cloudDiskBusinessService.DeleteFile(this);
        }
    }

    /// <summary>
    /// A file attached to an item that a dialog edits.
    /// </summary>
    public class AttachmentFileViewModel : FileViewModel
    {
        public BaseMetroDialog ParentDialog { get; set; }
    }
}
