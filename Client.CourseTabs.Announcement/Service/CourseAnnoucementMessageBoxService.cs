/*
 * Opens the announcement detail dialog on the main MahApps window in one of three modes: creating,
 * editing or read-only viewing. Edit and View first rebuild the announcement's attachment list by
 * fetching each file record from the attachment web API, then resolve a fresh dialog and view
 * model from the service locator and wire them together. Two instance flags, one for the
 * attachment loading and one for the dialog showing, make a second call return at once while the
 * first is still awaiting. Failures in either phase show a fixed text message and write a log line
 * tagged with the method and phase.
 */
using System;
using System.Windows;
using Client.CourseTabs.Announcement.ViewModel;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModel.File;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using CommonServiceLocator;
using PublishLogger = Client.CloudDiskControl.Log;
using System.Threading.Tasks;

namespace Client.CourseTabs.Announcement.Service
{
    public class CourseAnnoucementMessageBoxService
    {
        /// <summary>
        /// Used by Edit and View to fetch each attachment file by its id.
        /// </summary>
        private readonly IAttachmentWebApiService _attachmentWebApiService;
        /// <summary>
        /// Builds the dialog from a view and view model, and shows the error text box.
        /// </summary>
        private readonly IMetroMessageBoxService _metroMessageBoxService;

        public CourseAnnoucementMessageBoxService(IAttachmentWebApiService attachmentWebApiService,
            IMetroMessageBoxService metroMessageBoxService)
        {
            _attachmentWebApiService = attachmentWebApiService;
            _metroMessageBoxService = metroMessageBoxService;
        }

        /// <summary>
        /// Set while a dialog is being resolved and shown. New, Edit and View all read it, so only
        /// one of them shows a dialog at a time on this instance.
        /// </summary>
        private bool _locked;

        /// <summary>
        /// Opens an empty detail dialog in edit mode with IsNew set. Unlike Edit and View, it loads
        /// no attachments and sets HostDialog on the dialog view model.
        /// </summary>
        public async Task New(AnnouncementViewModel announcementViewModel)
        {

            // A call made while another show is still awaiting is dropped silently, with no
            // message.
            if (this._locked == true)
            {
                return;
            }
            this._locked = true;

            try
            {
                var announcementDetailMessageBox = ServiceLocator.Current.GetInstance<AnnouncementDetailMessageBox>();
                var announcementDetailMessageBoxViewModel = ServiceLocator.Current.GetInstance<AnnouncementDetailMessageBoxViewModel>();
                var metroWindow = _metroMessageBoxService.WireUpDialogMessgaBox(announcementDetailMessageBox,
                    announcementDetailMessageBoxViewModel);

                announcementDetailMessageBoxViewModel.HostDialog = metroWindow;
                announcementDetailMessageBoxViewModel.IsUiEditMode = true;
                announcementDetailMessageBoxViewModel.IsNew = true;

                announcementDetailMessageBoxViewModel.CurrentAnnouncement = announcementViewModel;
                // The title is a fixed prefix followed by the announcement title, so Model must be
                // non-null here.
                metroWindow.Title = "通知详情:" + announcementViewModel.Model.Title;
                // The flag is not cleared until this awaited call returns or throws.
                await DialogManager.ShowMetroDialogAsync((MetroWindow)Application.Current.MainWindow, metroWindow);
            }
            catch (Exception ex)
            {
                WhenFailed(ex);
                PublishLogger.LogCls.WriteLog(PublishLogger.LogCls.LogPath, "<CourseAnnoucementMessageBoxService.New>__________" + ex.Message.ToString());
            }
            finally
            {
                // Cleared in finally so that a failure cannot leave all later calls blocked.
                this._locked = false;
            }
          
        }

        /// <summary>
        /// Runs in two phases, each guarded by its own flag: it reloads attachments behind a
        /// progress dialog, then opens the detail dialog in edit mode with IsNew cleared.
        /// </summary>
        public async Task Edit(AnnouncementViewModel announcementViewModel)
        {
            if (this._attachmentLocked == true)
            {
                return;
            }
            this._attachmentLocked = true;

            try
            {
                // With zero attachments the list is not cleared, so any files already in
                // AttachmentFiles stay as they were.
                if (announcementViewModel.Model.Numberofattachments > 0)
                {
                    var progress =
                          await
                              DialogManager.ShowProgressAsync((MetroWindow)Application.Current.MainWindow, "请稍后", "加载中……");

                    // This inner finally closes the progress dialog even when a fetch throws. The
                    // exception then reaches the outer catch.
                    try
                    {
                        // The list is cleared before it is refilled, so repeated opens do not
                        // duplicate entries. Fetches run one after another, in the order of
                        // Model.Attachments.
                        announcementViewModel.AttachmentFiles.Clear();
                        foreach (var attachment in announcementViewModel.Model.Attachments)
                        {
                            var attachmentModel = await
                                _attachmentWebApiService.GetAttachmentFileById(attachment.Fileid);
                            var attachmentFile =
                                    ServiceLocator.Current.GetInstance<AnnouncementAttachmentFileViewModel>();
                            attachmentFile.FillWithModel(attachmentModel);
                            announcementViewModel.AttachmentFiles.Add(attachmentFile);

                        }
                    }
                    finally
                    {
                        await progress.CloseAsync();
                    }

                }
            }
            catch (Exception ex)
            {
                // After a load failure the method still goes on to open the dialog, with whatever
                // attachments were added before the error.
                this.WhenFailed(ex);
                PublishLogger.LogCls.WriteLog(PublishLogger.LogCls.LogPath, "<CourseAnnoucementMessageBoxService.Edit-01>__________" + ex.Message.ToString());
            }
            finally
            {
                this._attachmentLocked = false;
            }
            // The attachment flag is already released here. A call is dropped at this point only
            // if another dialog is being shown.
            if (this._locked == true)
            {
                return;
            }
            this._locked = true;

            try
            {

                var announcementDetailMessageBox = ServiceLocator.Current.GetInstance<AnnouncementDetailMessageBox>();
                var announcementDetailMessageBoxViewModel = ServiceLocator.Current.GetInstance<AnnouncementDetailMessageBoxViewModel>();
                var metroWindow = _metroMessageBoxService.WireUpDialogMessgaBox(announcementDetailMessageBox,
                    announcementDetailMessageBoxViewModel);
                announcementDetailMessageBoxViewModel.IsNew = false;
                announcementDetailMessageBoxViewModel.IsUiEditMode = true;

                // Each attachment view model gets a reference to this dialog as its parent before
                // the dialog is shown.
                foreach (var attachmentFileViewModel in announcementViewModel.AttachmentFiles)
                {
                    attachmentFileViewModel.ParentDialog = metroWindow;
                }
                announcementDetailMessageBoxViewModel.CurrentAnnouncement = announcementViewModel;
                metroWindow.Title = "通知详情:" + announcementViewModel.Model.Title;
                await DialogManager.ShowMetroDialogAsync((MetroWindow)Application.Current.MainWindow, metroWindow);
            }
            catch (Exception ex)
            {
                WhenFailed(ex);
                PublishLogger.LogCls.WriteLog(PublishLogger.LogCls.LogPath, "<CourseAnnoucementMessageBoxService.Edit-02>__________" + ex.Message.ToString());
            }
            finally
            {
                this._locked = false;
            }
         
        }


        /// <summary>
        /// Works like Edit, but the dialog opens with IsUiEditMode false and no progress indicator
        /// is shown while the attachments load.
        /// </summary>
        public async Task View(AnnouncementViewModel announcementViewModel)
        {
            if (this._attachmentLocked == true)
            {
                return;
            }
            this._attachmentLocked = true;

            try
            {
                // For example, with Numberofattachments at 3, three awaited fetches run and three
                // view models are added. With 0, nothing is fetched or cleared.
                if (announcementViewModel.Model.Numberofattachments > 0)
                {
                    announcementViewModel.AttachmentFiles.Clear();
                    foreach (var attachment in announcementViewModel.Model.Attachments)
                    {
                        var attachmentModel = await
                            _attachmentWebApiService.GetAttachmentFileById(attachment.Fileid);
                        var attachmentFile =
                                ServiceLocator.Current.GetInstance<AnnouncementAttachmentFileViewModel>();
                        attachmentFile.FillWithModel(attachmentModel);
                        announcementViewModel.AttachmentFiles.Add(attachmentFile);

                    }

                }
            }
            catch (Exception ex)
            {
                // The error text is the same one used for the dialog phase. Only the log tag tells
                // the two phases apart.
                this.WhenFailed(ex);
                PublishLogger.LogCls.WriteLog(PublishLogger.LogCls.LogPath, "<CourseAnnoucementMessageBoxService.View-01>__________" + ex.Message.ToString());
            }
            finally
            {
                this._attachmentLocked = false;
            }
            if (this._locked == true)
            {
                return;
            }
            this._locked = true;

            try
            {

                var announcementDetailMessageBox = ServiceLocator.Current.GetInstance<AnnouncementDetailMessageBox>();
                var announcementDetailMessageBoxViewModel = ServiceLocator.Current.GetInstance<AnnouncementDetailMessageBoxViewModel>();
                var metroWindow = _metroMessageBoxService.WireUpDialogMessgaBox(announcementDetailMessageBox,
                    announcementDetailMessageBoxViewModel);
                // Read-only mode: both IsUiEditMode and IsNew are false.
                announcementDetailMessageBoxViewModel.IsUiEditMode = false;
                announcementDetailMessageBoxViewModel.IsNew = false;

                foreach (var attachmentFileViewModel in announcementViewModel.AttachmentFiles)
                {
                    attachmentFileViewModel.ParentDialog = metroWindow;
                }
                announcementDetailMessageBoxViewModel.CurrentAnnouncement = announcementViewModel;
                metroWindow.Title = "通知详情:" + announcementViewModel.Model.Title;
                await DialogManager.ShowMetroDialogAsync((MetroWindow)Application.Current.MainWindow, metroWindow);
            }
            catch (Exception ex)
            {
                WhenFailed(ex);
                PublishLogger.LogCls.WriteLog(PublishLogger.LogCls.LogPath, "<CourseAnnoucementMessageBoxService.View-02>__________" + ex.Message.ToString());
            }
            finally
            {
                this._locked = false;
            }

        }

        /// <summary>
        /// The exception is not used here. Callers log its message separately.
        /// </summary>
        private void WhenFailed(Exception exception)
        {
            _metroMessageBoxService.ShowTextMessage("打开通知详情时发生了错误");
        }

        /// <summary>
        /// Set while Edit or View is loading attachments. It is separate from _locked, so a load in
        /// progress does not block New.
        /// </summary>
        private bool _attachmentLocked;
    }
}
