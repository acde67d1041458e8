using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModel;
using CommonServiceLocator;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.Win32;
using Model.WebApi;

namespace Client.Infrastructure
{
    /// <summary>
    /// Messages, questions and uploads shown over the main window.
    /// </summary>
    public class MetroMessageBoxService : IMetroMessageBoxService
    {
        private static MetroWindow MainWindow
        {
            get { return (MetroWindow)Application.Current.MainWindow; }
        }

        public Task<MessageDialogResult> DeleteConfrimationMessageBoxAsync(string itemDescription)
        {
            return DialogManager.ShowMessageAsync(MainWindow, "确认删除", "删除" + itemDescription, MessageDialogStyle.AffirmativeAndNegative);
        }

        public Task<string> ShowRenameInputMessageBoxAsync(string itemType, string oldTitle)
        {
            return DialogManager.ShowInputAsync(MainWindow, "重命名", string.Format("将{0}“{1}”重命名为：", itemType, oldTitle));
        }

        /// <summary>
        /// An empty answer takes the default title.
        /// </summary>
        public async Task<string> ShowNewItemInputMessageBoxAsync(string itemType, string defaultTitle)
        {
            var title = await DialogManager.ShowInputAsync(MainWindow, "新建" + itemType,
                string.Format("新{0}的名称（不填为“{1}”）：", itemType, defaultTitle));
            return title == string.Empty ? defaultTitle : title;
        }

        public Task ShowTextMessage(string message)
        {
            return DialogManager.ShowMessageAsync(MainWindow, "提示", message);
        }

        public async Task ShowUploadFileMessageBox(List<TypeSizeMapping> supportedFileTypeAndSize, string requirementText,
            Action<JsonFilePostModel> fileUploadedCallBack)
        {
            var path = PickFile();
            if (path == null) return;
            if (!FileUploader.IsSupported(path, supportedFileTypeAndSize))
            {
                await ShowTextMessage(requirementText);
                return;
            }
            fileUploadedCallBack(await Task.Run(() => FileUploader.UploadFile(path)));
        }

        public async Task ShowUploadAttachmentMessageBox(List<TypeSizeMapping> supportedFileTypeAndSize, string requirementText,
            Action<FileModel> attachmentUploadedCallBack, BaseMetroDialog hostDialog)
        {
            var path = PickFile();
            if (path != null)
            {
                if (!FileUploader.IsSupported(path, supportedFileTypeAndSize))
                {
                    await ShowTextMessage(requirementText);
                }
                else
                {
                    var file = await Task.Run(() => FileUploader.UploadFile(path));
                    var attachmentWebApiService = ServiceLocator.Current.GetInstance<IAttachmentWebApiService>();
                    attachmentUploadedCallBack(await attachmentWebApiService.AddAttachmentFile(file));
                }
            }
            await DialogManager.ShowMetroDialogAsync(MainWindow, hostDialog);
        }

        /// <summary>
        /// Hosts the view in a dialog for the view model. The view gets its DataContext when it is
        /// shown, after the caller has filled the view model.
        /// </summary>
        public CustomDialog WireUpDialogMessgaBox(FrameworkElement view, DialogViewModelBase dialogViewModel)
        {
            var dialog = new CustomDialog { Content = view };
            dialogViewModel.HostDialog = dialog;
            view.Loaded += (sender, e) => view.DataContext = dialogViewModel;
            return dialog;
        }

        private static string PickFile()
        {
            var dialog = new OpenFileDialog();
            return dialog.ShowDialog(MainWindow) == true ? dialog.FileName : null;
        }
    }
}
