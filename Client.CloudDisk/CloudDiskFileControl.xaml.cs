using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Client.Infrastructure.ViewModel;
using Client.Infrastructure.ViewModel.File;

namespace Client.CloudDisk
{
    /// <summary>
    /// CloudDiskFileControl.xaml 的交互逻辑
    /// </summary>
    public partial class CloudDiskFileControl : UserControl
    {
        public CloudDiskFileControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts a drag whenever the mouse moves with the left button down, with no minimum
        /// distance.
        /// </summary>
        private void CloudDiskFile_MouseMove(object sender, MouseEventArgs e)
        {
            var sd = sender as CloudDiskFileControl;
            if (sd == null) return;

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Only file view models can be dragged; any other data context is ignored.
                var vm = DataContext as DirectoryFileViewModel;
                if (vm == null) return;

                var dragData = new DragDropContainer
                {
                    Data = vm.Model,
                    DragDropDataType = DragDropType.FileModel
                };

                // The model is passed as text, so a drop target has to parse the string and check
                // DragDropDataType.
                string datacopy = dragData.ToText();

                // DoDragDrop blocks until the drop ends. Only Copy is offered as the effect, but a
                // drop on a folder moves the file into that folder on the server.
                DragDrop.DoDragDrop(sd, datacopy, DragDropEffects.Copy);

            }
        }
    }
}
