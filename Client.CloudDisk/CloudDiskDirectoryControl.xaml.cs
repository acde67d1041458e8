/*
 * Makes a folder tile in the cloud disk view both a drag source and a drop target. A left-button
 * drag turns the folder's model into text with DragDropContainer.ToText and passes it to WPF
 * drag-and-drop. A drop parses that text back and builds a fresh view model from the service
 * locator. It then asks the cloud disk business service to move the dropped item into this tile's
 * folder.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Client.Infrastructure.ViewModel;
using Client.Infrastructure.ViewModel.File;
using Client.Infrastructure.ViewModel.Folder;
using Client.Infrastructure.ServiceInterface;
using CommonServiceLocator;
using Model.WebApi;

namespace Client.CloudDisk
{
    /// <summary>
    /// CloudDiskDirectoryControl.xaml 的交互逻辑
    /// </summary>
    public partial class CloudDiskDirectoryControl : UserControl
    {
        public CloudDiskDirectoryControl()
        {
            InitializeComponent();
        }

        private void CloudDiskFolder_MouseMove(object sender, MouseEventArgs e)
        {
            // The handler acts only when raised by this control type, and the DataContext below is
            // read from this control.
            var sd = sender as CloudDiskDirectoryControl;
            if (sd == null) return;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var vm = DataContext as DirectoryViewModel;
                if (vm == null) return;

                var dragData = new DragDropContainer
                {
                    Data = vm.Model
                    ,
                    DragDropDataType = Infrastructure.ViewModel.DragDropType.DirModel
                };

                // The payload travels as plain text, which is why the drop handler reads
                // DataFormats.StringFormat and parses it with FromText.
                string datacopy = dragData.ToText();

                DragDrop.DoDragDrop(sd, datacopy, DragDropEffects.Copy);

            }
        }

        /// <summary>
        /// Reads the dropped text made by the file or folder control's drag and moves that item
        /// into this control's folder.
        /// </summary>
        private void CloudDiskFolder_OnDrop(object sender, DragEventArgs e)
        {
            var target = DataContext as DirectoryViewModel;
            var text = e.Data.GetData(DataFormats.StringFormat) as string;
            if (target == null || text == null) return;

            var dropped = DragDropContainer.FromText(text);
            var cloudDiskBusinessService = ServiceLocator.Current.GetInstance<ICloudDiskBusinessService>();
            // Any drop type other than FileModel is treated as a folder and cast to
            // DirectoryModel. The argument order differs between the two calls: the target comes
            // first for files but second for folders.
            if (dropped.DragDropDataType == DragDropType.FileModel)
            {
                var file = ServiceLocator.Current.GetInstance<DirectoryFileViewModel>();
                file.FillWithModel((FileModel)dropped.Data);
                cloudDiskBusinessService.MoveFileToDirectory(target, file);
            }
            else
            {
                var directory = ServiceLocator.Current.GetInstance<DirectoryViewModel>();
                directory.FillWithModel((DirectoryModel)dropped.Data);
                cloudDiskBusinessService.MoveDirectoryToAnotherDirectory(directory, target);
            }
        }
    }
}
