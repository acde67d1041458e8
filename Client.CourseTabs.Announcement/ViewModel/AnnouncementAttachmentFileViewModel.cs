namespace Client.CourseTabs.Announcement.ViewModel
{
    using Client.Infrastructure.ViewModel.File;

    /// <summary>
    /// A file attached to an announcement, listed in the announcement's dialog.
    /// </summary>
    public class AnnouncementAttachmentFileViewModel : AttachmentFileViewModel
    {
    }
}
