namespace Model
{
    public class AttachmentModel
    {
        public string Fileid { get; set; }
    }
}
