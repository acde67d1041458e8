using System;
using System.Threading.Tasks;
using Client.Infrastructure.ViewModel.File;
using Client.Infrastructure.ViewModel.Folder;

namespace Client.Infrastructure.ServiceInterface
{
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
}
