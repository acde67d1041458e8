using System.Windows.Input;

namespace Client.Infrastructure.ViewModelInterface
{
    /// <summary>
    /// A link shown beside the course that opens one of its parts.
    /// </summary>
    public interface ICourseLinkViewModel
    {
        string Title { get; }
        ICommand OpenCommand { get; }
    }
}
