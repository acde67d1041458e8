namespace Client.CourseTabs.Announcement
{
    using Client.CourseTabs.Announcement.ViewModel;
    using MahApps.Metro.Controls;
    using Microsoft.Practices.Prism.Regions;

    /// <summary>
    /// The announcement tab of the current course.
    /// </summary>
    [ViewSortHint("20")]
    public partial class AnnouncementPanel : MetroTabItem
    {
        public AnnouncementPanel(AnnouncementPanelViewModel announcementPanelViewModel)
        {
            this.InitializeComponent();
            // The view model is a container singleton, so any panel instance binds to the same
            // state.
            this.DataContext = announcementPanelViewModel;
        }
    }
}
