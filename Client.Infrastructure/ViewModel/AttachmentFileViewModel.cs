using MahApps.Metro.Controls.Dialogs;

namespace Client.Infrastructure.ViewModel.File
{
    /// <summary>
    /// A file attached to an item that a dialog edits.
    /// </summary>
    public class AttachmentFileViewModel : FileViewModel
    {
        public BaseMetroDialog ParentDialog { get; set; }
    }
}
