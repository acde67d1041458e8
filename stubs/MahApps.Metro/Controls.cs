// Stand-in for MahApps.Metro, which no registry here serves: the window and tab item of the Metro
// look, as plain WPF controls.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
    }

    public class MetroTabItem : TabItem
    {
    }
}
