namespace Client.Infrastructure.ViewModel
{
    public enum DragDropType
    {
        FileModel,
        DirModel
    }
}
