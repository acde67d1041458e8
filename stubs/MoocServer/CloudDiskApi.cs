// Stand-in for the platform's cloud disk servers: the web API routes MOOC/Directory/*, the upload
// service and the download-files service, over the Store.
using Model.WebApi;

namespace MoocServer
{
    public static class CloudDiskApi
    {
        public static void Register(WebServer server, Store store, string uploadPath, string downloadFilesPath)
        {
            server.Route("GET", "/MOOC/Directory/GetUserRoot", call => store.Root(store.UserOf(call.Token)));
            server.Route("GET", "/MOOC/Directory/GetDirectorySubItems", call => store.SubItems(call.Query("directoryid")));
            server.Route("POST", "/MOOC/Directory/AddDirectory", call =>
            {
                store.AddFolder(call.Query("directoryid"), call.BodyAs<JsonPostDirectoryModel>().Title);
                return null;
            });
            server.Route("POST", "/MOOC/Directory/AddFileToDirectory",
                call => store.AddFile(call.Query("directoryid"), call.BodyAs<JsonFilePostModel>()).Id);
            server.Route("PUT", "/MOOC/Directory/PutDirectory", call =>
            {
                store.RenameFolder(call.Query("directoryid"), call.BodyAs<JsonPostDirectoryModel>().Title);
                return null;
            });
            server.Route("PUT", "/MOOC/Directory/MoveDirectory", call =>
            {
                store.MoveFolder(call.Query("directoryid"), call.Query("targetid"));
                return null;
            });
            server.Route("PUT", "/MOOC/Directory/MoveFileToDirectory", call =>
            {
                store.MoveFile(call.Query("fileid"), call.Query("targetid"));
                return null;
            });
            server.Route("DELETE", "/MOOC/Directory/DeleteDirectory", call =>
            {
                store.DeleteFolder(call.Query("directoryid"));
                return null;
            });
            server.Route("DELETE", "/MOOC/Directory/DeleteFile", call =>
            {
                store.DeleteFile(call.Query("fileid"));
                return null;
            });

            // The upload service answers the new file's id in the second response header (index 1),
            // after the folder's id; the listener writes its own headers after these.
            server.Route("POST", uploadPath, call =>
            {
                var file = store.AddFile(call.Header("folderid"), call.BodyAs<JsonFilePostModel>());
                call.Context.Response.Headers.Add("folderid", call.Header("folderid"));
                call.Context.Response.Headers.Add("fileid", file.Id);
                return null;
            });
            server.Route("GET", downloadFilesPath, call => store.SubItems(call.Header("folderid")));
        }
    }
}
