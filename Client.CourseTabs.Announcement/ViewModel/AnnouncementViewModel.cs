/*
 * Wraps one AnnouncementModel for display in the announcement list and as a context menu item with
 * view, edit and delete actions. FillWithModel sets the model and derives the attachment count
 * text. View and edit hand this view model to the announcement message box service, while delete
 * asks for confirmation and then calls the business service. Edit and delete are offered only when
 * the current course reports IsAboveAssistant; view is always offered.
 */
namespace Client.CourseTabs.Announcement.ViewModel
{
    using System.Collections.ObjectModel;
    using Client.CourseTabs.Announcement.Interface;
    using Client.CourseTabs.Announcement.Service;
    using Client.Infrastructure.ContextMenuOperationBase;
    using Client.Infrastructure.ServiceInterface;
    using Client.Infrastructure.ViewModel.File;
    using MahApps.Metro.Controls.Dialogs;
    using Model;

    public class AnnouncementViewModel : ContextMenuItem
    {
        private readonly ICourseAnnoucementBusinessService _courseAnnoucementBusinessService;

        private readonly CourseAnnoucementMessageBoxService _courseAnnoucementMessageBoxService;

        private readonly IMetroMessageBoxService _metroMessageBoxService;

        private readonly ICourseCenterBusinessService _courseCenterBusinessService;

        #region Properties

        public AnnouncementModel Model { get; set; }

        /// <summary>
        /// Starts empty; the detail dialog adds and removes entries here and caps the count at
        /// three.
        /// </summary>
        public ObservableCollection<AttachmentFileViewModel> AttachmentFiles { get; set; }

        public string AttachmentString { get; set; }

        #endregion

        #region Constructor

        public AnnouncementViewModel(ICourseAnnoucementBusinessService courseAnnoucementBusinessService
            , CourseAnnoucementMessageBoxService courseAnnoucementMessageBoxService
            , IMetroMessageBoxService metroMessageBoxService
            , ICourseCenterBusinessService courseCenterBusinessService)
        {
            this._courseAnnoucementBusinessService = courseAnnoucementBusinessService;
            this._courseAnnoucementMessageBoxService = courseAnnoucementMessageBoxService;
            this._metroMessageBoxService = metroMessageBoxService;
            this._courseCenterBusinessService = courseCenterBusinessService;
            this.AttachmentFiles = new ObservableCollection<AttachmentFileViewModel>();
        }
        #endregion 

        #region public method
        /// <summary>
        /// A model whose Numberofattachments is 0 clears AttachmentString, and a count of 2 gives
        /// "2个附件". Change notifications are raised for Model and AttachmentString because both are
        /// plain auto-properties.
        /// </summary>
        public void FillWithModel(AnnouncementModel model)
        {
            this.Model = model;
            if (model.Numberofattachments == 0)
            {
                this.AttachmentString = string.Empty;
            }
            else
            {
                this.AttachmentString = string.Format("{0}个附件", model.Numberofattachments);
                this.RaisePropertyChanged(() => this.AttachmentString);
            }

            this.RaisePropertyChanged(() => this.Model);
            this.RaisePropertyChanged(() => this.AttachmentString);
        }
        #endregion

        #region context menu override
        public override string ContextMenuTitle
        {
            get
            {
                // The title falls back to the bare prefix while no model is assigned.
                if (this.Model != null)
                {
                    return "通知：" + this.Model.Title;
                }

                return "通知：";
            }
        }

        public override string EditItemTitle
        {
            get
            {
                return "编辑";
            }
        }

        public override bool CanView()
        {
            return true;
        }

        public async override void OnView()
        {
            base.OnView();

            await this._courseAnnoucementMessageBoxService.View(this);
        }

        public override bool CanEdit()
        {
            // Edit and delete share this rule and read the current course on each call, so a
            // current course must be set.
            return _courseCenterBusinessService.CurrentCourse.IsAboveAssistant;
        }

        public override bool CanDelete()
        {
            return _courseCenterBusinessService.CurrentCourse.IsAboveAssistant;
        }

        public async override void OnEdit()
        {
            base.OnEdit();
            await this._courseAnnoucementMessageBoxService.Edit(this);
        }

        public async override void OnDelete()
        {
            base.OnDelete();
            // The prompt names the announcement by its title, and any result other than
            // Affirmative leaves the announcement in place.
            MessageDialogResult result = await this._metroMessageBoxService.DeleteConfrimationMessageBoxAsync(string.Format("通知：{0}", this.Model.Title));
            if (result == MessageDialogResult.Affirmative)
            {
               await this._courseAnnoucementBusinessService.DeleteAnnoucement(this);
            }
        }
        #endregion

        #region helper method
        public string DateString
        {
            get
            {
                // Takes the first 8 characters of PublishTime; a null string, or one shorter than
                // 8 characters, throws.
                return this.Model.PublishTime.Substring(0, 8);
            }
        }
        #endregion
    }
}
