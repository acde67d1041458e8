using System.Collections.ObjectModel;
using Client.Infrastructure.ContextMenuOperationBase;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModel.File;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Commands;
using Model.WebApi;

namespace Client.Infrastructure.ViewModel.Folder
{
    /// <summary>
    /// A cloud disk folder with the folders and files it holds. Opening, renaming, deleting and
    /// moving it up go through the cloud disk service.
    /// </summary>
    public class DirectoryViewModel : ContextMenuItem
    {
        private readonly ICloudDiskBusinessService _cloudDiskBusinessService;

        public DirectoryViewModel(ICloudDiskBusinessService cloudDiskBusinessService)
        {
            _cloudDiskBusinessService = cloudDiskBusinessService;
            SubDirectories = new ObservableCollection<DirectoryViewModel>();
            Files = new ObservableCollection<DirectoryFileViewModel>();
            MoveUpCommand = new DelegateCommand(() => _cloudDiskBusinessService.MoveUpDirectory(this),
                () => !_cloudDiskBusinessService.IsCurrentRoot);
        }

        public DirectoryModel Model { get; private set; }

        public DirectoryViewModel ParentDirectory { get; set; }

        public ObservableCollection<DirectoryViewModel> SubDirectories { get; private set; }

        public ObservableCollection<DirectoryFileViewModel> Files { get; private set; }

        public DelegateCommand MoveUpCommand { get; private set; }

        /// <summary>
        /// The titles from the root down, each after a "/": "/我的网盘/课件".
        /// </summary>
        public string DirectoryPathString
        {
            get { return (ParentDirectory != null ? ParentDirectory.DirectoryPathString : string.Empty) + "/" + Model.Title; }
        }

        public void FillWithModel(DirectoryModel model)
        {
            Model = model;
            RaisePropertyChanged(() => Model);
            FillWithSubItems(model.SubItem);
        }

        /// <summary>
        /// Replaces the folders and files with those of the listing; a folder listed without its
        /// own sub-items gets them when it is opened.
        /// </summary>
        public void FillWithSubItems(DirectorySubItemModel subItem)
        {
            SubDirectories.Clear();
            Files.Clear();
            if (subItem == null) return;
            foreach (var directory in subItem.Directories)
            {
                var directoryViewModel = ServiceLocator.Current.GetInstance<DirectoryViewModel>();
                directoryViewModel.ParentDirectory = this;
                directoryViewModel.FillWithModel(directory);
                SubDirectories.Add(directoryViewModel);
            }
            foreach (var file in subItem.Files)
            {
                var fileViewModel = ServiceLocator.Current.GetInstance<DirectoryFileViewModel>();
                fileViewModel.FillWithModel(file);
                Files.Add(fileViewModel);
            }
        }

        public override string ContextMenuTitle
        {
            get { return "目录：" + Model.Title; }
        }

        public override string EditItemTitle
        {
            get { return "重命名"; }
        }

        public override bool CanView()
        {
            return true;
        }

        /// <summary>
        /// Opens the folder: it becomes the current one and is listed.
        /// </summary>
        public override void OnView()
        {
            _cloudDiskBusinessService.SetCurrentDirectory(this);
        }

        public override bool CanEdit()
        {
            return true;
        }

        public override void OnEdit()
        {
            _cloudDiskBusinessService.RenameDirectory(this);
        }

        public override bool CanDelete()
        {
            return true;
        }

        public override void OnDelete()
        {
            _cloudDiskBusinessService.DeleteDirectory(this);
        }
    }
}
