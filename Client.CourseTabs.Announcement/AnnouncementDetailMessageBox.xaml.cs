namespace Client.CourseTabs.Announcement
{
    using System.Windows.Controls;

    /// <summary>
    /// The view of AnnouncementDetailMessageBoxViewModel: an announcement's title, content and
    /// attachments, read-only in view mode.
    /// </summary>
    public partial class AnnouncementDetailMessageBox : UserControl
    {
        public AnnouncementDetailMessageBox()
        {
            this.InitializeComponent();
        }
    }
}
