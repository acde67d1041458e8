using System.Threading.Tasks;
using System.Windows;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

namespace Client.Infrastructure.ViewModel
{
    /// <summary>
    /// The view model of a dialog shown in the main window: OK and Cancel close it.
    /// </summary>
    public class DialogViewModelBase : NotificationObject
    {
        public DialogViewModelBase()
        {
            OkCommand = new DelegateCommand(OnMessageBoxOk);
            CancelCommand = new DelegateCommand(OnMessageBoxCancel);
        }

        public BaseMetroDialog HostDialog { get; set; }

        public DelegateCommand OkCommand { get; private set; }

        public DelegateCommand CancelCommand { get; private set; }

        public virtual void OnMessageBoxOk()
        {
            HideDialog();
        }

        public virtual void OnMessageBoxCancel()
        {
            HideDialog();
        }

        public Task HideDialog()
        {
            return DialogManager.HideMetroDialogAsync((MetroWindow)Application.Current.MainWindow, HostDialog);
        }
    }
}
