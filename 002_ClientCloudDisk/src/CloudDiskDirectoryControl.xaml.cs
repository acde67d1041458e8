using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using Client.Infrastructure.ViewModel;
using Client.Infrastructure.ViewModel.File;
using Client.Infrastructure.ViewModel.Folder;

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

        /// <summary>
        /// Same drag start as the file control, but carries the folder model tagged as DirModel.
        /// </summary>
        private void CloudDiskFolder_MouseMove(object sender, MouseEventArgs e)
        {
            var sd = sender as CloudDiskDirectoryControl;
            if (sd == null) return;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Only directory view models start a drag; other data contexts are ignored.
                var vm = DataContext as DirectoryViewModel;
                if (vm == null) return;

                var dragData = new DragDropContainer
                {
                    Data = vm.Model
                    ,
                    DragDropDataType = Infrastructure.ViewModel.DragDropType.DirModel
                };

                // Serialized to a string so the drop target gets plain text rather than a live
                // object reference.
                string datacopy = dragData.ToText();

                // Blocks until the drop finishes and offers only Copy.
                DragDrop.DoDragDrop(sd, datacopy, DragDropEffects.Copy);

            }
        }
    }
}
