/*
 * Backs the dialog for viewing, creating or editing a course announcement, and turns the edited
 * announcement into a submission sent through the announcement business service. Assigning
 * CurrentAnnouncement snapshots its model fields into TempAnnoucment when an existing announcement
 * is in edit mode, so IsNew and IsUiEditMode must already be set when the announcement is
 * assigned. OK builds SubmitionModel from the current title, content and attachment ids, then
 * posts it for a new announcement or puts it for an edited one. Cancel restores the snapshot.
 * Attachments are capped at three: both the add command's CanExecute and its handler check the
 * count, and adding or deleting re-raises CanExecuteChanged.
 */
namespace Client.CourseTabs.Announcement
{
    using Client.CourseTabs.Announcement.Interface;
    using Client.CourseTabs.Announcement.ViewModel;
    using MahApps.Metro.Controls.Dialogs;
    using Client.Infrastructure;
    using Client.Infrastructure.ServiceInterface;
    using Client.Infrastructure.ViewModel;
    using Model;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using Microsoft.Practices.Prism.Commands;
    using CommonServiceLocator;
    using Model.WebApi;
    using Client.Infrastructure.ViewModel.File;
    using System;

    public class AnnouncementDetailMessageBoxViewModel : DialogViewModelBase, IEditableObject
    {
        #region Field
        /// <summary>
        /// Shown in the upload dialog as the requirement text; it names doc, docx and pdf under 2M,
        /// which matches SupportedFileTypeAndSize.
        /// </summary>
        private const string RequirementText = "上传文件要求：doc、docx、pdf，小于2M";
        private readonly ICourseCenterBusinessService _courseCenterBusinessService;
        private readonly ICourseAnnoucementBusinessService _courseAnnoucementBusinessService;
        private readonly IMetroMessageBoxService _metroMessageBoxService;
        private AnnouncementViewModel _currentAnnouncement;
        private bool _isUiEditMode;

        private bool _isNew;
        #endregion

        #region Constructor

        public AnnouncementDetailMessageBoxViewModel(ICourseCenterBusinessService courseCenterBusinessService, ICourseAnnoucementBusinessService courseAnnoucementBusinessService, IMetroMessageBoxService metroMessageBoxService)
        {
            this._courseCenterBusinessService = courseCenterBusinessService;
            this._courseAnnoucementBusinessService = courseAnnoucementBusinessService;
            this._metroMessageBoxService = metroMessageBoxService;
            // CanAddAttachment reads CurrentAnnouncement, so an announcement should be assigned
            // before the UI queries this command.
            this.AddAttachmentCommand = new DelegateCommand(this.OnAddAttachment, this.CanAddAttachment);
            this.DeleteCommand = new DelegateCommand<object>(this.OnDeleteAttachment);
        }

        private bool CanAddAttachment()
        {
            // Enabled only while there are fewer than three attachments: a count of 2 gives true,
            // and 3 gives false.
            return this.CurrentAnnouncement.AttachmentFiles.Count < 3;
        }

        /// <summary>
        /// The command parameter must be an AttachmentFileViewModel, or the cast throws. The add
        /// command is re-evaluated, so it enables again below 3.
        /// </summary>
        private void OnDeleteAttachment(object attachment)
        {
            this.CurrentAnnouncement.AttachmentFiles.Remove((AttachmentFileViewModel)attachment);
            this.AddAttachmentCommand.RaiseCanExecuteChanged();
        }

        #endregion

        #region public property
        /// <summary>
        /// Built by EndEdit and handed to PostAnnoucement or PutAnnouncement in OnMessageBoxOk.
        /// </summary>
        public JsonAnouncementSubmitionModel SubmitionModel { get; set; }
        
        /// <summary>
        /// Use for binding the control
        /// </summary>
        public AnnouncementViewModel CurrentAnnouncement
        {
            get
            {
                return this._currentAnnouncement;
            }

            set
            {
                this._currentAnnouncement = value;
                // BeginEdit runs on every assignment and reads IsNew and IsUiEditMode, so set
                // those flags first; otherwise no snapshot of this announcement is taken.
                this.BeginEdit();
                this.RaisePropertyChanged(() => this.CurrentAnnouncement);
            }
        }

        /// <summary>
        /// Gets the current course.
        /// </summary>
        /// <value>The current course.</value>
        public CourseViewModel CurrentCourse
        {
            get
            {
                // Read through from the course center service on each access rather than stored
                // here.
                return this._courseCenterBusinessService.CurrentCourse;
            }
        }

        /// <summary>
        /// Gets or sets the temporary copy of the announcement.
        /// </summary>
        private AnnouncementModel TempAnnoucment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Is UI edit mode.
        /// </summary>
        public bool IsUiEditMode
        {
            get
            {
                return this._isUiEditMode;
            }
            set
            {
                if (value.Equals(this._isUiEditMode))
                {
                    return;
                }

                this._isUiEditMode = value;
                this.RaisePropertyChanged(() => this.IsUiEditMode);
                // IsUiViewMode is derived from this flag, so its change is announced here as well.
                this.RaisePropertyChanged(() => this.IsUiViewMode);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the announcement is new.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return this._isNew;
            }
            set
            {
                if (value.Equals(this._isNew))
                {
                    return;
                }

                this._isNew = value;
                this.RaisePropertyChanged(() => this.IsNew);
            }
        }

        /// <summary>
        /// Gets a value indicating whether Is UI view mode.
        /// </summary>
        public bool IsUiViewMode
        {
            get
            {
                return !this.IsUiEditMode;
            }
        }

        public DelegateCommand AddAttachmentCommand { get; set; }

        public DelegateCommand<object> DeleteCommand { get; set; }

        #endregion 

        #region public method
        /// <summary>
        /// Takes a snapshot only for an existing announcement in edit mode; new announcements and
        /// view mode skip it. Fields are assigned one by one into a fresh AnnouncementModel
        /// obtained from the service locator.
        /// </summary>
        public void BeginEdit()
        {
            if (this.IsNew) return ;
            if (this.IsUiEditMode == false) return;
            this.TempAnnoucment = ServiceLocator.Current.GetInstance<AnnouncementModel>();
            this.TempAnnoucment.Attachments = this.CurrentAnnouncement.Model.Attachments;
            this.TempAnnoucment.Content = this.CurrentAnnouncement.Model.Content;
            this.TempAnnoucment.Id = this.CurrentAnnouncement.Model.Id;
            this.TempAnnoucment.Title = this.CurrentAnnouncement.Model.Title;
            this.TempAnnoucment.PublishTime = this.CurrentAnnouncement.Model.PublishTime;
        }

        public void EndEdit()
        {
            // In view mode nothing is built, and SubmitionModel keeps whatever value it already
            // had.
            if (this.IsUiViewMode) return;
            this.SubmitionModel = ServiceLocator.Current.GetInstance<JsonAnouncementSubmitionModel>();
            this.SubmitionModel.Title = this.CurrentAnnouncement.Model.Title;
            this.SubmitionModel.Content = this.CurrentAnnouncement.Model.Content;
            // Ids are taken in the order the attachments appear in AttachmentFiles and are passed
            // to ConcatWithChar with ',' as the separator.
            var attachmentIdList = this.CurrentAnnouncement.AttachmentFiles.Select(att => att.Model.Id);
            this.SubmitionModel.Attachids = attachmentIdList.ToList().ConcatWithChar(',');
        }

        public void CancelEdit()
        {
            if (this.IsNew) return;
            if (this.IsUiEditMode == false) return;
            // Replaces the announcement's Model with the snapshot through FillWithModel, which
            // also refreshes AttachmentString and raises change notifications. The AttachmentFiles
            // collection is not touched here.
            this.CurrentAnnouncement.FillWithModel(this.TempAnnoucment);
        }
        #endregion

        #region UI

        public override void OnMessageBoxCancel()
        {
            // The snapshot is restored before the base class handles the cancel.
            this.CancelEdit();
            base.OnMessageBoxCancel();
        }

        public override void OnMessageBoxOk()
        {
            // EndEdit must run first so that SubmitionModel holds the current edits before it is
            // sent.
            this.EndEdit();
            base.OnMessageBoxOk();
            // A new announcement takes priority and is posted. Otherwise an edited one is put
            // together with its view model, and in view mode nothing is sent.
            if (this.IsNew)
            {
                this._courseAnnoucementBusinessService.PostAnnoucement(this.SubmitionModel);
                return;
            }
            if (this.IsUiEditMode)
            {
                this._courseAnnoucementBusinessService.PutAnnouncement(this.SubmitionModel, this.CurrentAnnouncement);
                return;
            }
        }

        
        private async void OnAddAttachment()
        {
            // This guard in the handler repeats CanAddAttachment's limit. The host dialog is
            // hidden so the message box can show, then shown again so the user returns to the
            // editor.
            if (CurrentAnnouncement.AttachmentFiles.Count >= 3)
            {
                await DialogManager.HideMetroDialogAsync((MahApps.Metro.Controls.MetroWindow)Application.Current.MainWindow, this.HostDialog);
                await this._metroMessageBoxService.ShowTextMessage("该作业已经包含3个附件，不能添加更多的附件了");
                 await DialogManager.ShowMetroDialogAsync((MahApps.Metro.Controls.MetroWindow)Application.Current.MainWindow, this.HostDialog);
                 return;
            }
            // The host dialog is hidden and passed to the upload box, together with the allowed
            // types, the requirement text and the callback that receives each uploaded file.
            await this.HideDialog();
            await this._metroMessageBoxService.ShowUploadAttachmentMessageBox(SupportedFileTypeAndSize, RequirementText, this.AttachmentUploadedCallBack, this.HostDialog);

        }

        /// <summary>
        /// Wraps the uploaded FileModel in a view model, links it to this dialog through
        /// ParentDialog and appends it. The add command is then re-evaluated, so it disables once
        /// the count reaches three.
        /// </summary>
        private void AttachmentUploadedCallBack(FileModel fileModel)
        {
            var attachmentFile = ServiceLocator.Current.GetInstance<AnnouncementAttachmentFileViewModel>();
            attachmentFile.FillWithModel(fileModel);
            attachmentFile.ParentDialog = this.HostDialog;
            this.CurrentAnnouncement.AttachmentFiles.Add(attachmentFile);
            this.AddAttachmentCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// 2097152 bytes is 2 × 1024 × 1024, the 2M limit named in RequirementText; all three
        /// extensions share this limit.
        /// </summary>
        private static readonly List<TypeSizeMapping> SupportedFileTypeAndSize =
            new List<TypeSizeMapping>()
                {
                    new TypeSizeMapping(".doc", 2097152L),
                    new TypeSizeMapping(".docx", 2097152L),
                    new TypeSizeMapping(".pdf", 2097152L)
                };
        #endregion

    }
}
