using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;
using Microsoft.Practices.Prism.Regions;

namespace Client.CloudDisk
{
    /// <summary>
    /// CloudDiskPanel.xaml 的交互逻辑
    /// </summary>
    [ViewSortHint("10")]
    public partial class CloudDiskPanel:MetroTabItem
    {
        /// <summary>
        /// The view model is a container singleton, so every instance of this panel binds to the
        /// same state.
        /// </summary>
        public CloudDiskPanel(CloudDiskPanelViewModel cloudDiskPanelViewModel)
        {
            InitializeComponent();
            DataContext = cloudDiskPanelViewModel;
        }

        /// <summary>
        /// Loads the user's root folder when the panel is shown.
        /// </summary>
        private void CloudDiskPanel_OnLoaded(object sender, RoutedEventArgs e)
        {
            ((CloudDiskPanelViewModel)DataContext).LoadedCommand.Execute(null);
        }
    }
}
