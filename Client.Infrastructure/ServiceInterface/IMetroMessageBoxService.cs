using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Client.Infrastructure.ViewModel;
using MahApps.Metro.Controls.Dialogs;
using Model.WebApi;

namespace Client.Infrastructure.ServiceInterface
{
    public interface IMetroMessageBoxService
    {
        Task<MessageDialogResult> DeleteConfrimationMessageBoxAsync(string itemDescription);

        /// <summary>
        /// The new title, or null or empty when the user does not rename.
        /// </summary>
        Task<string> ShowRenameInputMessageBoxAsync(string itemType, string oldTitle);

        /// <summary>
        /// The title of the new item, or null when the user cancels.
        /// </summary>
        Task<string> ShowNewItemInputMessageBoxAsync(string itemType, string defaultTitle);

        Task ShowTextMessage(string message);

        /// <summary>
        /// Lets the user pick a file, checks it against the list, sends it to the file server and
        /// hands its record to the callback.
        /// </summary>
        Task ShowUploadFileMessageBox(List<TypeSizeMapping> supportedFileTypeAndSize, string requirementText,
            Action<JsonFilePostModel> fileUploadedCallBack);

        /// <summary>
        /// As ShowUploadFileMessageBox, but registers the file as an attachment, hands its model to
        /// the callback and shows the host dialog again.
        /// </summary>
        Task ShowUploadAttachmentMessageBox(List<TypeSizeMapping> supportedFileTypeAndSize, string requirementText,
            Action<FileModel> attachmentUploadedCallBack, BaseMetroDialog hostDialog);

        CustomDialog WireUpDialogMessgaBox(FrameworkElement view, DialogViewModelBase dialogViewModel);
    }
}
