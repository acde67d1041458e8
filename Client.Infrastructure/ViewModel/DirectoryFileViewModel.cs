using Client.Infrastructure.ServiceInterface;
using Microsoft.Practices.Prism.Commands;

namespace Client.Infrastructure.ViewModel.File
{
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
}
