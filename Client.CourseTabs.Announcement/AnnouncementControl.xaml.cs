/*
 * Code-behind for the announcement user control; the constructor only loads its XAML content.
 */
namespace Client.CourseTabs.Announcement
{
    using System.Windows.Controls;
using System.Windows;
    using CommonServiceLocator;

    public partial class AnnouncementControl : UserControl
    {
        public AnnouncementControl()
        {
            this.InitializeComponent();
        }
    }
}
