/*
 * A view model for the cloud disk tab, layered thinly over ICloudDiskBusinessService, which holds
 * the current directory and does the actual work. Commands forward to the service, and the panel
 * reads CurrentDirectory and the path straight from it. When the service raises
 * CurrentDirectoryUpdated, the view model re-raises property changes and re-checks which commands
 * may run. Loading the root and refreshing the current folder both run under the IsBusy flag,
 * which turns away a second request while one is in progress. Failures are reported to the user
 * and written to the log instead of escaping.
 */
using System;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModel.Folder;
using Client.Infrastructure.ViewModelInterface;

namespace Client.CloudDisk
{
    public class CloudDiskPanelViewModel : NotificationObject, IBusy
    {
        private readonly ICloudDiskBusinessService _cloudDiskBusinessService;
        private readonly IClientReportingService _clientReportingService;
        private Visibility _addUpCommandsVisiblilty;
        private bool _isBusy;

        public bool IsBusy
        {
            get { return _isBusy; }
            // The setter raises PropertyChanged on every assignment, even when the value is
            // unchanged.
            private set
            {
               _isBusy = value;
               RaisePropertyChanged(() => IsBusy);
            }
        }

        public CloudDiskPanelViewModel(ICloudDiskBusinessService cloudDiskBusinessService,
            IClientReportingService clientReportingService)
        {
            _cloudDiskBusinessService = cloudDiskBusinessService;
            _clientReportingService = clientReportingService;
            // These subscriptions are not removed anywhere here. The module registers this view
            // model as a single instance, so they last as long as the container.
            _cloudDiskBusinessService.CurrentDirectoryUpdated += _cloudDiskBusinessService_CurrentDirectoryUpdated;
            _cloudDiskBusinessService.ShouldUpdateCurrentDir += _cloudDiskBusinessService_ShouldUpdateCurrentDir;
            UpwardCommand = new DelegateCommand(GoUpward, CanGoUpward);
            UploadFileCommand = new DelegateCommand(UploadFile, CanUpload);
            NewDirectoryCommand = new DelegateCommand(NewDirectory);
            LoadedCommand = new DelegateCommand(OnLoaded);
            RefreshCommand = new DelegateCommand(RefreshRecordInfo);
        }

        void _cloudDiskBusinessService_ShouldUpdateCurrentDir(object sender, EventArgs e)
        {
            Update();
        }

        //刷新信息
        private void RefreshRecordInfo()
        {
            Update();
        }

        /// <summary>
        /// Declared async void, so nothing can await it and every exception must be caught here.
        /// Example: if the service asks for an update while a refresh is still awaiting
        /// UpdateCurrent, IsBusy is true and the second request is dropped, not queued.
        /// </summary>
        private async void Update()
        {
            if (IsBusy)
                return;
            try
            {
                IsBusy = true;
                await _cloudDiskBusinessService.UpdateCurrent();
            }
            catch (Exception ex)
            {
                _clientReportingService.ReportError("更新网盘目录时发生了错误");
                Client.CloudDiskControl.Log.LogCls.WriteLog(Client.CloudDiskControl.Log.LogCls.LogPath,
                    "<CloudDiskPanelViewModel.Update>__________" + ex.Message.ToString());
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// CurrentDirectory and DirectoryPathString have no backing fields. Without these
        /// notifications, the bindings and the upward and upload buttons would keep showing the
        /// previous folder's state.
        /// </summary>
        private void _cloudDiskBusinessService_CurrentDirectoryUpdated(object sender, EventArgs e)
        {
            RaisePropertyChanged(() => CurrentDirectory);
            RaisePropertyChanged(() => DirectoryPathString);
            UpwardCommand.RaiseCanExecuteChanged();
            UploadFileCommand.RaiseCanExecuteChanged();
        }
        /// <summary>
        /// 当前目录地址
        /// </summary>
        public string DirectoryPathString
        {
            get
            {
                // Before any directory has loaded, CurrentDirectory is null and a fixed root label
                // is shown instead.
                return CurrentDirectory != null ? CurrentDirectory.DirectoryPathString : @"/我的网盘";
            }
        }

        public DirectoryViewModel CurrentDirectory
        {
            get
            {
                return _cloudDiskBusinessService.CurrentDirectory;
            }
        }

        public DelegateCommand LoadedCommand { get; set; }
        public DelegateCommand UpwardCommand { get; set; }
        public DelegateCommand UploadFileCommand { get; set; }
        public DelegateCommand RefreshCommand { get; set; }
        public DelegateCommand NewDirectoryCommand { get; set; }
        /// <summary>
        /// 是否显示上传,新增文件夹,刷新，显示
        /// </summary>
        public Visibility AddUpCommandsVisiblilty
        {
            get { return _addUpCommandsVisiblilty; }
            set
            {
                // Only a real change raises PropertyChanged.
                if (value == _addUpCommandsVisiblilty) return;
                _addUpCommandsVisiblilty = value;
                RaisePropertyChanged(() => AddUpCommandsVisiblilty);
            }
        }
        private void OnLoaded()
        {
            if (IsBusy)
                return;
            try
            {

                IsBusy = true;

                // IsBusy covers only the time until UpdateRoot returns. The view learns of the new
                // root through CurrentDirectoryUpdated.
                _cloudDiskBusinessService.UpdateRoot();
 
            }
            catch (Exception ex)
            {
                _clientReportingService.ReportError("更新网盘目录时发生了错误");
                Client.CloudDiskControl.Log.LogCls.WriteLog(Client.CloudDiskControl.Log.LogCls.LogPath,
                    "<CloudDiskPanelViewModel.OnLoaded>__________" + ex.Message.ToString());
            }
            finally
            {
                IsBusy = false;
            }
          
        }
        private void NewDirectory()
        {
            _cloudDiskBusinessService.NewDirectory();
        }
        private void UploadFile()
        {
            _cloudDiskBusinessService.UploadToCurrentDirectory();
        }
        private bool CanUpload()
        {
            // Uploading needs a directory to upload into, so the command stays disabled until the
            // first directory has loaded.
            return CurrentDirectory != null;
        }
        private bool CanGoUpward()
        {
            return !_cloudDiskBusinessService.IsCurrentRoot;
        }
        private void GoUpward()
        {
            _cloudDiskBusinessService.GoUpward();
        }
    }
}
