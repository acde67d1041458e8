using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace Client.Infrastructure.ContextMenuOperationBase
{
    /// <summary>
    /// An item with a context menu of View, Edit and Delete; a subclass says which of them it
    /// allows and what they do.
    /// </summary>
    public class ContextMenuItem : NotificationObject
    {
        public ContextMenuItem()
        {
            ViewCommand = new DelegateCommand(OnView, CanView);
            EditCommand = new DelegateCommand(OnEdit, CanEdit);
            DeleteCommand = new DelegateCommand(OnDelete, CanDelete);
        }

        public DelegateCommand ViewCommand { get; private set; }
        public DelegateCommand EditCommand { get; private set; }
        public DelegateCommand DeleteCommand { get; private set; }

        public virtual string ContextMenuTitle
        {
            get { return string.Empty; }
        }

        public virtual string EditItemTitle
        {
            get { return "编辑"; }
        }

        public virtual bool CanView()
        {
            return false;
        }

        public virtual void OnView()
        {
        }

        public virtual bool CanEdit()
        {
            return false;
        }

        public virtual void OnEdit()
        {
        }

        public virtual bool CanDelete()
        {
            return false;
        }

        public virtual void OnDelete()
        {
        }
    }
}
