using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using Client.Infrastructure.ViewModel;
using Client.Infrastructure.ViewModel.File;
using Client.Infrastructure.ViewModel.Folder;
using MahApps.Metro.Controls.Dialogs;
using Microsoft.AspNet.SignalR.Client;
using Model.WebApi;

namespace Client.Infrastructure.ServiceInterface
{
    /// <summary>
    /// Gives the signed-in user's connections: an HttpClient that sends the user's token, and the
    /// proxy of the MoocHub.
    /// </summary>
    public interface IClientTokenService
    {
        HttpClient GetHttpClient();
        IHubProxy GetMoocHubProxy();
    }

    /// <summary>
    /// The server addresses and the user's token, from the program's appSettings.
    /// </summary>
    public interface IHostConfigurationService
    {
        string MoocWebApiBase { get; }
        string MoocHubUrl { get; }
        string UserToken { get; }
    }

    public interface IClientReportingService
    {
        void ReportError(string message);
    }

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

    public interface IAttachmentWebApiService
    {
        Task<FileModel> GetAttachmentFileById(string fileid);
        Task<FileModel> AddAttachmentFile(JsonFilePostModel file);
    }

    public interface ICourseCenterBusinessService
    {
        CourseViewModel CurrentCourse { get; }
        Task<IEnumerable<CourseViewModel>> GetUserCourses();

        /// <summary>
        /// Leaves the current course, if any, and enters this one.
        /// </summary>
        void EnterCourse(CourseViewModel course);
    }

    /// <summary>
    /// The cloud disk: the user's root and current folders and what can be done with their items.
    /// </summary>
    public interface ICloudDiskBusinessService
    {
        event EventHandler CurrentDirectoryUpdated;
        event EventHandler ShouldUpdateCurrentDir;

        DirectoryViewModel CurrentDirectory { get; }
        bool IsCurrentRoot { get; }

        Task UpdateRoot();
        Task UpdateCurrent();
        void GoUpward();
        void SetCurrentDirectory(DirectoryViewModel directoryViewModel);
        void NewDirectory();
        void RenameDirectory(DirectoryViewModel directoryViewModel);
        void DeleteDirectory(DirectoryViewModel directoryViewModel);
        void MoveUpDirectory(DirectoryViewModel directoryViewModel);
        void DeleteFile(DirectoryFileViewModel directoryFileViewModel);
        void MoveUpFile(DirectoryFileViewModel directoryFileViewModel);
        void MoveFileToDirectory(DirectoryViewModel directoryViewModel, DirectoryFileViewModel file);
        void MoveDirectoryToAnotherDirectory(DirectoryViewModel sourcedirectory, DirectoryViewModel targetdirectory);
        void UploadToCurrentDirectory();
    }

    /// <summary>
    /// Reports course entry and exit to the hub and asks it who is online.
    /// </summary>
    public interface IOnlineServiceAgent
    {
        void SubscibeEvents();
        Task<int> GetUserOnlineTotal();
        Task<IEnumerable<string>> GetCouresOnlineUsers(string courseid);
    }
}
