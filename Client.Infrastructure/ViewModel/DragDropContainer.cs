using Model.WebApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Client.Infrastructure.ViewModel
{
    /// <summary>
    /// What a cloud disk item carries while it is dragged: its model and which kind it is, passed
    /// between controls as JSON text.
    /// </summary>
    public class DragDropContainer
    {
        public object Data { get; set; }

        public DragDropType DragDropDataType { get; set; }

        public string ToText()
        {
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Reads text made by ToText; Data comes back as a FileModel or a DirectoryModel.
        /// </summary>
        public static DragDropContainer FromText(string text)
        {
            var container = JsonConvert.DeserializeObject<DragDropContainer>(text);
            var data = (JObject)container.Data;
            container.Data = container.DragDropDataType == DragDropType.FileModel
                ? (object)data.ToObject<FileModel>()
                : data.ToObject<DirectoryModel>();
            return container;
        }
    }
}
