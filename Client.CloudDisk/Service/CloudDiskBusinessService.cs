/*
 * Connects the cloud-disk view models, a web API service and a dialog service. It holds the root
 * and current DirectoryViewModel and loads their contents through ICloudDiskWebApiService. It also
 * deletes, renames, moves, creates and uploads items, after asking the user to confirm or to enter
 * a name. UpdateRoot and UpdateCurrent raise CurrentDirectoryUpdating before the request and
 * CurrentDirectoryUpdated after filling the view model. The other actions do not reload anything:
 * after a successful call they raise ShouldUpdateCurrentDir and leave the reload to its
 * subscribers. Before a listing is filled, CheckTheStatus rewrites each file's Name in place, and
 * most action methods are async void and write any caught exception to the LogCls log.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using Client.CloudDisk.Interface;
using Client.Infrastructure;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModel;
using Client.Infrastructure.ViewModel.File;
using Client.Infrastructure.ViewModel.Folder;
using MahApps.Metro.Controls.Dialogs;
using CommonServiceLocator;
using Model.WebApi;
using Client.CloudDiskControl.Log;
using Client.CloudDiskControl;

namespace Client.CloudDisk.Service
{
    public class CloudDiskBusinessService : ICloudDiskBusinessService
    {
        private readonly ICloudDiskWebApiService _cloudDiskWebApiService;
        private readonly IMetroMessageBoxService _metroMessageBoxService;
        /// <summary>
        /// Account prefix in the form "&lt;id&gt;_", parsed from the clipboard in CheckTheStatus
        /// and then kept for the life of this instance; while it is null or empty, the clipboard is
        /// read again for every file.
        /// </summary>
        private string currentLoginId;

        /// <summary>
        /// Extensions accepted by the upload dialog, each with its size ceiling in bytes. For
        /// example, 200*1024*1024 = 209,715,200 for video, 20*1024*1024 = 20,971,520 for audio and
        /// documents, and 10*1024*1024 = 10,485,760 for images; every product fits in an int.
        /// </summary>
        private static readonly List<TypeSizeMapping> SupportedFileTypeAndSize = new List<TypeSizeMapping>
                                                                                     {
                                                                                         new TypeSizeMapping(".wmv",200*1024*1024),
                                                                                         new TypeSizeMapping(".avi",200*1024*1024),
                                                                                         new TypeSizeMapping(".mkv",200*1024*1024),
                                                                                         new TypeSizeMapping(".flv",200*1024*1024),
                                                                                         new TypeSizeMapping(".rmvb",200*1024*1024),
                                                                                         new TypeSizeMapping(".vob",200*1024*1024),
                                                                                         new TypeSizeMapping(".ts",200*1024*1024),
                                                                                         new TypeSizeMapping(".mov",200*1024*1024),
                                                                                         new TypeSizeMapping(".f4v",200*1024*1024),
                                                                                         new TypeSizeMapping(".wma",20*1024*1024),
                                                                                         new TypeSizeMapping(".mp3",20*1024*1024),
                                                                                         new TypeSizeMapping(".aac",20*1024*1024),
                                                                                         new TypeSizeMapping(".wav",20*1024*1024),
                                                                                         new TypeSizeMapping(".xps",20*1024*1024),
                                                                                        new TypeSizeMapping(".doc",20*1024*1024),
                                                                                        new TypeSizeMapping(".docx",20*1024*1024),
                                                                                        new TypeSizeMapping(".ppt",20*1024*1024),
                                                                                        new TypeSizeMapping(".pptx",20*1024*1024),
                                                                                        new TypeSizeMapping(".xls",20*1024*1024),
                                                                                        new TypeSizeMapping(".xlsx",20*1024*1024),
                                                                                        new TypeSizeMapping(".pdf",20*1024*1024),
                                                                                        new TypeSizeMapping(".png",10*1024*1024),
                                                                                        new TypeSizeMapping(".jpg",10*1024*1024),
                                                                                        new TypeSizeMapping(".swf",20*1024*1024),
                                                                                        new TypeSizeMapping(".zip",30*1024*1024),
                                                                                        new TypeSizeMapping(".rar",30*1024*1024),
                                                                                     };

        /// <summary>
        /// Multi-line text passed to the upload dialog together with the table above; each
        /// requirement starts on a new line joined with \r\n, and a new string is built on every
        /// read.
        /// </summary>
        private static string RequirementText
        {
            get
            {
                var requirement = "上传文件要求：";
                requirement += "\r\n视频：wmv，小于200M";
                requirement += "\r\n音频：wma，小于20M";
                requirement += "\r\n文档：doc、docx、ppt、pptx、xls、xlsx、pdf、xps，小于20M";
                requirement += "\r\n压缩文件：zip、rar，小于30M";
                requirement += "\r\n图片：jpg、png，小于10M";
                requirement += "\r\n动画：swf：小于20M";
                return requirement;
            }
        }

        public CloudDiskBusinessService(ICloudDiskWebApiService cloudDiskWebApiService, IMetroMessageBoxService metroMessageBoxService)
        {
            _cloudDiskWebApiService = cloudDiskWebApiService;
            _metroMessageBoxService = metroMessageBoxService;
        }

        public DirectoryViewModel CloudDiskRoot { get; private set; }

        public DirectoryViewModel CurrentDirectory { get; private set; }

        public event EventHandler ShouldUpdateCurrentDir;

        /// <summary>
        /// True only when both directories and both models exist and their Ids are equal. The
        /// comparison is by Id, not by reference, so a separately loaded view model of the root
        /// also counts; any null along the way gives false.
        /// </summary>
        public bool IsCurrentRoot
        {
            get
            {
                if (CurrentDirectory == null) return false;
                if (CloudDiskRoot == null) return false;
                if (CurrentDirectory.Model == null) return false;
                if (CloudDiskRoot.Model == null) return false;
                if (CurrentDirectory.Model.Id != CloudDiskRoot.Model.Id) return false;
                return true;
            }
        }

        /// <summary>
        /// UpdateRoot and UpdateCurrent raise Updating with a null sender before the web request
        /// and Updated with CurrentDirectory as sender after filling; if the request throws,
        /// Updated is not raised.
        /// </summary>
        public event EventHandler CurrentDirectoryUpdating;
        public event EventHandler CurrentDirectoryUpdated;

        /// <summary>
        /// Moves to the parent and requests a reload; with no await inside, this runs
        /// synchronously, and a null CurrentDirectory throws NullReferenceException, which is
        /// caught and logged.
        /// </summary>
        public async void GoUpward()
        {
            try
            {
                CurrentDirectory = CurrentDirectory.ParentDirectory;
                InvokeUpdateCurrentEvent();
            }
            catch (Exception ex)
            {
                WhenFailed(ex);
                LogCls.WriteLog(LogCls.LogPath, "<CloudDiskBusinessService.GoUpward>__________" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fetches the user's root listing, cleans its file names, fills a view model resolved from
        /// the service locator and makes it both root and current. There is no try here, so web or
        /// parsing failures surface through the returned Task to the caller.
        /// </summary>
        public async Task UpdateRoot()
        {
            if (this.CurrentDirectoryUpdating != null)
            {
                this.CurrentDirectoryUpdating(null, EventArgs.Empty);
            }
            var directoryModel = await _cloudDiskWebApiService.GetUserRoot();
            // Runs before FillWithModel so the view model only ever receives names already
            // stripped of prefixes and marked with status.
            this.CheckTheStatus(directoryModel.SubItem);
            var viewModel = ServiceLocator.Current.GetInstance<DirectoryViewModel>();
            viewModel.FillWithModel(directoryModel);
            CloudDiskRoot = viewModel;
            CurrentDirectory = viewModel;
            if (this.CurrentDirectoryUpdated != null)
            {
                this.CurrentDirectoryUpdated(this.CurrentDirectory, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Refreshes the sub items of the existing current directory by its Id and fills that same
        /// view model instance instead of replacing it; CurrentDirectory must already be set, for
        /// example by UpdateRoot.
        /// </summary>
        public async Task UpdateCurrent()
        {
            if (this.CurrentDirectoryUpdating != null)
            {
                this.CurrentDirectoryUpdating(null, EventArgs.Empty);
            }
            var directorySubItem = await _cloudDiskWebApiService.GetDirectorySubItems(CurrentDirectory.Model.Id);
            // Same ordering as in UpdateRoot: names are rewritten before FillWithSubItems copies
            // them into the view model.
            this.CheckTheStatus(directorySubItem);
            CurrentDirectory.FillWithSubItems(directorySubItem);
            if (this.CurrentDirectoryUpdated != null)
            {
                this.CurrentDirectoryUpdated(this.CurrentDirectory, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows a confirmation naming the file; only an Affirmative result deletes it and requests
        /// a reload, and any other result returns without calling the web service.
        /// </summary>
        public async void DeleteFile(DirectoryFileViewModel directoryFileViewModel)
        {
            try
            {
                var result =
                    await
                    _metroMessageBoxService.DeleteConfrimationMessageBoxAsync(string.Format("网盘文件：{0}，您确定要这样做吗",
                                                                                         directoryFileViewModel.Model.Name));
                if (result == MessageDialogResult.Affirmative)
                {
                    await _cloudDiskWebApiService.DeleteFile(directoryFileViewModel.Model.Id);
                    InvokeUpdateCurrentEvent();
                }
            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath, "<CloudDiskBusinessService.DeleteFile>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        /// <summary>
        /// Sent with this service as sender; with no subscriber, nothing is reloaded after an
        /// action.
        /// </summary>
        private void InvokeUpdateCurrentEvent()
        {
            if (this.ShouldUpdateCurrentDir != null)
            {
                this.ShouldUpdateCurrentDir(this, new EventArgs());
            }
        }

        /// <summary>
        /// No check is made on the argument; it follows the same two steps as GoUpward.
        /// </summary>
        public void SetCurrentDirectory(DirectoryViewModel directoryViewModel)
        {
            CurrentDirectory = directoryViewModel;
            InvokeUpdateCurrentEvent();
        }

        /// <summary>
        /// Same flow as DeleteFile, but the prompt shows the directory Title and the directory Id
        /// is deleted.
        /// </summary>
        public async void DeleteDirectory(DirectoryViewModel directoryViewModel)
        {
            try
            {
                var result =
                    await
                    _metroMessageBoxService.DeleteConfrimationMessageBoxAsync(string.Format("网盘目录：{0}，您确定要这样做吗",
                                                                                        directoryViewModel.Model.Title));
                if (result == MessageDialogResult.Affirmative)
                {
                    await _cloudDiskWebApiService.DeleteDirectory(directoryViewModel.Model.Id);
                    InvokeUpdateCurrentEvent();
                }
            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath, "<CloudDiskBusinessService.DeleteDirectory>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        /// <summary>
        /// The rename prompt is pre-filled with the current title; a null, empty or whitespace
        /// answer cancels, and any other answer is sent exactly as entered.
        /// </summary>
        public async void RenameDirectory(DirectoryViewModel directoryViewModel)
        {
            try
            {
                var newTitle = await _metroMessageBoxService.ShowRenameInputMessageBoxAsync("目录", directoryViewModel.Model.Title);
                if (!string.IsNullOrWhiteSpace(newTitle))
                {
                    await _cloudDiskWebApiService.RenameDirectory(directoryViewModel.Model.Id, newTitle);
                    InvokeUpdateCurrentEvent();
                }
            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath, "<CloudDiskBusinessService.RenameDirectory>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        /// <summary>
        /// The target is the parent of CurrentDirectory, not of the argument, so this moves an item
        /// shown in the current listing up one level; with no parent, the property access throws
        /// and is logged.
        /// </summary>
        public async void MoveUpDirectory(DirectoryViewModel directoryViewModel)
        {
            try
            {
                await _cloudDiskWebApiService.MoveDirectory(directoryViewModel.Model.Id, CurrentDirectory.ParentDirectory.Model.Id);
                InvokeUpdateCurrentEvent();
            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath, "<CloudDiskBusinessService.MoveUpDirectory>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        /// <summary>
        /// Prompts with the default title "新目录"; the new directory is created under the current
        /// directory, and a blank answer creates nothing.
        /// </summary>
        public async void NewDirectory()
        {
            try
            {
                var defaultTitle = await _metroMessageBoxService.ShowNewItemInputMessageBoxAsync("目录", "新目录");
                if (!string.IsNullOrWhiteSpace(defaultTitle))
                {
                    await _cloudDiskWebApiService.AddDirectory(defaultTitle, CurrentDirectory.Model.Id);
                    InvokeUpdateCurrentEvent();
                }
            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath, "<CloudDiskBusinessService.NewDirectory>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        /// <summary>
        /// File counterpart of MoveUpDirectory: the file goes to the parent of the current
        /// directory.
        /// </summary>
        public async void MoveUpFile(DirectoryFileViewModel directoryFileViewModel)
        {
            try
            {
                await _cloudDiskWebApiService.MoveDirectoryFile(directoryFileViewModel.Model.Id, CurrentDirectory.ParentDirectory.Model.Id);
                InvokeUpdateCurrentEvent();
            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath, "<CloudDiskBusinessService.MoveUpFile>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        /// <summary>
        /// Dropping a file onto the directory that is already current does nothing, compared by Id;
        /// otherwise the file is moved and a reload is requested.
        /// </summary>
        public async void MoveFileToDirectory(DirectoryViewModel directoryViewModel, DirectoryFileViewModel file)
        {
            try
            {
                if(CurrentDirectory.Model.Id==directoryViewModel.Model.Id)
                {
                    return;
                }
                await _cloudDiskWebApiService.MoveDirectoryFile(file.Model.Id, directoryViewModel.Model.Id);
                InvokeUpdateCurrentEvent();
            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath, "<CloudDiskBusinessService.MoveFileToDirectory>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        /// <summary>
        /// Dropping a directory onto itself, compared by Id, is ignored; otherwise the source is
        /// moved under the target and a reload is requested.
        /// </summary>
        public async void MoveDirectoryToAnotherDirectory(DirectoryViewModel sourcedirectory,DirectoryViewModel targetdirectory)
        {
            try
            {
                if (sourcedirectory.Model.Id == targetdirectory.Model.Id)
                {
                    return;
                }
                await _cloudDiskWebApiService.MoveDirectory(sourcedirectory.Model.Id, targetdirectory.Model.Id);
                InvokeUpdateCurrentEvent();
            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath, "<CloudDiskBusinessService.MoveDirectoryToAnotherDirectory>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        /// <summary>
        /// Opens the upload dialog with the type table and requirement text; each file the dialog
        /// reports as uploaded comes back through FileUploadedCallBack, which does the registration
        /// and the reload.
        /// </summary>
        public async void UploadToCurrentDirectory()
        {
            try
            {
                IMetroMessageBoxService metroMessageBoxService = new MetroMessageBoxService();
                await metroMessageBoxService.ShowUploadFileMessageBox(SupportedFileTypeAndSize, RequirementText, FileUploadedCallBack);


            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath,
                                "<CloudDiskBusinessService.UploadToCurrentDirectory>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        /// <summary>
        /// Reads CurrentDirectory when the callback runs, so the file is added to whatever
        /// directory is current at that moment, not necessarily the one current when the dialog
        /// opened.
        /// </summary>
        private async void FileUploadedCallBack(JsonFilePostModel jsonFilePostModel)
        {
            try
            {
                await _cloudDiskWebApiService.AddFileToDirectory(jsonFilePostModel, CurrentDirectory.Model.Id);
                InvokeUpdateCurrentEvent();
            }
            catch (Exception ex)
            {
                LogCls.WriteLog(LogCls.LogPath,
                                "<CloudDiskBusinessService.FileUploadedCallBack>__________" + ex.Message.ToString());
                WhenFailed(ex);
            }
        }

        public void WhenFailed(Exception e)
        {
        }

        /// <summary>
        /// Rewrites each FileModel.Name in dir.Files in place, in two steps: account or numeric
        /// prefix removal, then a status marker for media files. A null dir or Files throws to the
        /// caller, and UpdateRoot and UpdateCurrent do not catch it.
        /// </summary>
        public void CheckTheStatus(DirectorySubItemModel dir)
        {
            string clipboardText = string.Empty;
            foreach (FileModel fileItem in dir.Files)
            {
                #region 去除主客户端系统禁上的文件含有，自已加的帐号前缀：帐号+_
                // Any exception in this block is swallowed: the name keeps its current form and
                // the status step below still runs.
                try
                {
                    // Looks for the "|IDPSW|" marker in the clipboard text, removes it, and takes
                    // the text before the first '|' plus "_" as the prefix. For example,
                    // "|IDPSW|u01|x" becomes "u01|x", then "u01_". Clipboard.GetText needs an STA
                    // thread such as the WPF UI thread; otherwise its exception falls into the
                    // catch above.
                    if (string.IsNullOrEmpty(currentLoginId))
                    {
                        clipboardText = System.Windows.Clipboard.GetText();
                        if (clipboardText.Contains("|IDPSW|"))
                        {
                            clipboardText = clipboardText.Replace("|IDPSW|", "");
                            string[] clipboardParts = clipboardText.Split('|');
                            currentLoginId = clipboardParts[0] + "_";
                        }
                    }

                    // Replace removes every occurrence of the prefix, not only a leading one.
                    if (fileItem.Name.Contains(currentLoginId))
                    {
                        fileItem.Name = fileItem.Name.Replace(currentLoginId, "");
                    }
                    else
                    {
                        try
                        {
                            // Without the account prefix, a leading ten-digit number followed by
                            // "_" is stripped: "1234567890_a.doc" (16 chars) becomes "a.doc". A
                            // name of exactly 11 characters is left alone because the length check
                            // is strictly greater than 11.
                            if (fileItem.Name.Length > 11)
                            {
                                var head = fileItem.Name.Substring(0, 11);
                                if (IsAllDigital(head.Substring(0, 10)) && head.Substring(10, 1) == "_")
                                {
                                    fileItem.Name = fileItem.Name.Substring(11);
                                }
                            } 
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }

                #endregion

                #region 更新文件状态
                // Status markers apply only to files that IfFileIsMedio accepts by TypePreview and
                // that carry a non-empty FlagStatus. Every case builds the name from GetRealName,
                // so a marker from an earlier pass is replaced rather than stacked; unlisted codes
                // leave the name unchanged.
                if (CloudDiskWebApiService.IfFileIsMedio(fileItem.TypePreview) && !string.IsNullOrEmpty(fileItem.FlagStatus))
                {
                    switch (fileItem.FlagStatus)
                    {
                        // Success shows the bare name: GetRealName removes any marker and nothing
                        // is added.
                        case "1":     //文件转码成功
                            fileItem.Name = GetRealName(fileItem.Name);
                            break;
                        case "0":     //文件转码中
                            #region 只有公开文件夹中的文件转码中才显示文件的预览地址
                            // A UrlPreview longer than 30 characters leaves the name untouched. A
                            // shorter one gets the in-checking marker, and so does a null one,
                            // because the NullReferenceException is logged and execution continues
                            // to the marking line.
                            try
                            {
                                //修改：不是公开文件夹中的预览地址存储的是：system-1 格式，文件名不加文件转码中标记
                                if (fileItem.UrlPreview.Length > 30)
                                {
                                    // This leaves the switch for this file only; files later in
                                    // dir.Files are still processed.
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                LogCls.WriteLog(LogCls.LogPath,
                                               "<CloudDiskBusinessService.FileUploadedCallBack>__________" + ex.Message.ToString());
                            }
                            fileItem.Name = FileViewModel.fileInChecking + GetRealName(fileItem.Name);
                            #endregion
                            break;
                        // Codes 3, 4 and 5 each put their own failure marker in front of the
                        // cleaned name.
                        case "3":     //文件转码失败
                            fileItem.Name = FileViewModel.convertFaile + GetRealName(fileItem.Name);
                            break;
                        case "4":     //文件转码完成，但未
                            fileItem.Name = FileViewModel.inCloudFaile + GetRealName(fileItem.Name);
                            break;
                        case "5":     //P2P未截取成功
                            fileItem.Name = FileViewModel.inP2PFaile + GetRealName(fileItem.Name);
                            break;
                        default:
                            break;
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Removes at most one kind of marker, tested in fixed order (convertFaile, inP2PFaile,
        /// inCloudFaile, fileInChecking, fileCheckOK); all occurrences of the first kind found are
        /// removed. A name holding both convertFaile and fileInChecking loses only convertFaile.
        /// </summary>
        public string GetRealName(string fileName)
        {
            string realName = fileName;
            if (fileName.Contains(FileViewModel.convertFaile))
            {
                realName = fileName.Replace(FileViewModel.convertFaile, "");
            }
            else if (fileName.Contains(FileViewModel.inP2PFaile))
            {
                realName = fileName.Replace(FileViewModel.inP2PFaile, "");
            }
            else if (fileName.Contains(FileViewModel.inCloudFaile))
            {
                realName = fileName.Replace(FileViewModel.inCloudFaile, "");
            }
            else if (fileName.Contains(FileViewModel.fileInChecking))
            {
                realName = fileName.Replace(FileViewModel.fileInChecking, "");
            }
            else if (fileName.Contains(FileViewModel.fileCheckOK))
            {
                realName = fileName.Replace(FileViewModel.fileCheckOK, "");
            }
            return realName;
        }

        /// <summary>
        /// The pattern ^\d+$ needs at least one character, so an empty string gives false; .NET's
        /// \d also matches non-ASCII Unicode digits, and a new Regex is built on every call.
        /// </summary>
        public static bool IsAllDigital(string strTemp)
        {
            string regexString = @"^\d+$";
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(regexString);
            if (reg.IsMatch(strTemp))
            {
                return true;
            }
            else
            {
                return false;
            }

        }
    }
}
