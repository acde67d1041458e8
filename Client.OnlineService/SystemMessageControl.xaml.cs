using System.Windows.Controls;

namespace Client.OnlineService
{
    /// <summary>
    ///     Interaction logic for SystemMessageControl.xaml
    /// </summary>
    public partial class SystemMessageControl : UserControl
    {
        /// <summary>
        /// Loads the XAML-defined content, currently an empty grid.
        /// </summary>
        public SystemMessageControl()
        {
            InitializeComponent();
        }
    }
}
