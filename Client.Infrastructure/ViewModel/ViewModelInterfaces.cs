using System.Windows.Input;

namespace Client.Infrastructure.ViewModelInterface
{
    public interface IBusy
    {
        bool IsBusy { get; }
    }

    /// <summary>
    /// A link shown beside the course that opens one of its parts.
    /// </summary>
    public interface ICourseLinkViewModel
    {
        string Title { get; }
        ICommand OpenCommand { get; }
    }
}
