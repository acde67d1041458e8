namespace Client.Infrastructure.ViewModelInterface
{
    public interface IBusy
    {
        bool IsBusy { get; }
    }
}
