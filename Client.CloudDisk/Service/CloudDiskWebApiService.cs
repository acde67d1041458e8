/*
 * Wraps a remote cloud-disk service for a desktop client, covering listing, creating, renaming,
 * moving and deleting folders and files. The async methods take an HttpClient from the token
 * service and join a fixed "MOOC/Directory/<action>" path onto the configured web API base. They
 * put ids in a URL-encoded query string, send JSON bodies where needed, and throw on a non-success
 * status. Two synchronous methods instead use HttpWebRequest against URLs that InitConfigValue
 * lazily loads from app settings into shared fields. Adding a media file also queues a conversion
 * job on a separate service-reference client once the web API returns the new file id.
 */
using Client.CloudDisk.Interface;
using Client.CloudDiskControl.Log;
using Client.Infrastructure.MoocFileServiceReference;
using Client.Infrastructure.ServiceInterface;
using Client.Infrastructure.ViewModel.File;
using Model.WebApi;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Client.CloudDisk.Service
{
    public class CloudDiskWebApiService : ICloudDiskWebApiService
    {
        /// <summary>
        /// Empty until the first call to AddFileToDirectoryFunc or GetDirectorySubItems_Local fills
        /// it from app settings. If the key is missing, AppSettings.Get returns null, so the
        /// emptiness check stays true and loading repeats on each call.
        /// </summary>
        private string UpdateServiceUrl = "";
        /// <summary>
        /// Loaded in the same InitConfigValue call as UpdateServiceUrl and read only by
        /// GetDirectorySubItems_Local.
        /// </summary>
        private string DownloadFilesServiceUrl = "";

        /// <summary>
        /// Supplies the HttpClient for every async web API call; a client is fetched on each call
        /// and is not disposed here.
        /// </summary>
        private readonly IClientTokenService _clientTokenService;
        private readonly IHostConfigurationService _hostConfigurationService;

        public CloudDiskWebApiService(IClientTokenService clientTokenService, IHostConfigurationService hostConfigurationService)
        {
            _clientTokenService = clientTokenService;
            _hostConfigurationService = hostConfigurationService;
        }

        public async Task<Model.WebApi.DirectoryModel> GetUserRoot()
        {
            HttpClient client = _clientTokenService.GetHttpClient();

            var uri = new Uri(_hostConfigurationService.MoocWebApiBase);
            var path = String.Format("{0}/{1}", "MOOC/Directory", "GetUserRoot");

            HttpResponseMessage httpResponse = await client.GetAsync(new Uri(uri, path));
            // Throws HttpRequestException on any non-2xx status, so callers get an exception
            // rather than a null model.
            httpResponse.EnsureSuccessStatusCode();

            string content = await httpResponse.Content.ReadAsStringAsync();
            // Json.NET returns null for an empty body or a literal null, so callers can still
            // receive null on success.
            DirectoryModel root = JsonConvert.DeserializeObject<DirectoryModel>(content);

            return root;
        }

        public async Task<DirectorySubItemModel> GetDirectorySubItems(string directoryid)
        {
            HttpClient client = _clientTokenService.GetHttpClient();

            var uri = new Uri(_hostConfigurationService.MoocWebApiBase);

            // FormUrlEncodedContent is used only to percent-encode the query string; for example,
            // directoryid "a b" becomes "directoryid=a+b", giving
            // GetDirectorySubItems/?directoryid=a+b.
            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            keys.Add(new KeyValuePair<string, string>("directoryid", directoryid));
            var postContent = new FormUrlEncodedContent(keys);

            var para = await postContent.ReadAsStringAsync();
            var path = String.Format("{0}/{1}/?{2}", "MOOC/Directory", "GetDirectorySubItems", para);

            HttpResponseMessage httpResponse = await client.GetAsync(new Uri(uri, path));
            httpResponse.EnsureSuccessStatusCode();

            string content = await httpResponse.Content.ReadAsStringAsync();
            DirectorySubItemModel directorySubItems = JsonConvert.DeserializeObject<DirectorySubItemModel>(content);

            return directorySubItems;
        }

        /// <summary>
        /// The parent id travels in the query under the name directoryid, while the new title
        /// travels in the JSON body.
        /// </summary>
        public async Task AddDirectory(string newtitle,string parentid)
        {
            HttpClient client = _clientTokenService.GetHttpClient();

            var uri = new Uri(_hostConfigurationService.MoocWebApiBase);

            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            keys.Add(new KeyValuePair<string, string>("directoryid", parentid));
            var postContent = new FormUrlEncodedContent(keys);

            var para = await postContent.ReadAsStringAsync();
            var path = String.Format("{0}/{1}/?{2}", "MOOC/Directory", "AddDirectory", para);

            // Only Title is set; every other property serializes with its default value.
            JsonPostDirectoryModel directory = new JsonPostDirectoryModel();
            directory.Title = newtitle;

            string jsonString = JsonConvert.SerializeObject(directory);
            HttpResponseMessage httpResponse = await client.PostAsync(
                        new Uri(uri, path),
                        new StringContent(jsonString, System.Text.Encoding.UTF8, "application/json")
                        );
            httpResponse.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Posts the file model as JSON to the separate UpdateServiceUrl endpoint, with the target
        /// folder in a "folderid" header, and returns a response header value. An exception inside
        /// the try, including a failed status from GetResponse, is logged and swallowed, so the
        /// result is an empty string.
        /// </summary>
        public string AddFileToDirectoryFunc(JsonFilePostModel parameter, string directoryid)
        {
            string res = "";
            if (string.IsNullOrEmpty(UpdateServiceUrl))
            {
                InitConfigValue();
            }
            //调用上传文件服务接口

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(UpdateServiceUrl));
            try
            {
                // The timeout is in milliseconds, so 50000 is 50 seconds.
                request.Timeout = 50000;
                request.Method = "POST";
                request.ContentType = "application/json";
                request.Headers.Add("folderid", directoryid);
 
                byte[] byteArray = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(parameter));
                // The body must be fully written and the stream closed before GetResponse sends
                // the request.
                using (Stream dataStream = request.GetRequestStream())
                {
                    dataStream.Write(byteArray, 0, byteArray.Length);
                }
                using (HttpWebResponse re = (HttpWebResponse)request.GetResponse())
                {             
                    // Reads the header at index 1 in the collection's order, not by name.
                    res =       re.Headers.Get(1);    
                }
            }
            catch (Exception ex)
            {
                Client.CloudDiskControl.Log.LogCls.WriteLog(Client.CloudDiskControl.Log.LogCls.LogPath,  "<CloudDiskWebApiService.AddFileToDirectoryFunc>__________"+ex.Message.ToString());
            }
            return res;
        }

        public async Task AddFileToDirectory(JsonFilePostModel file, string parentid)
        {

            // For media types, empty UrlOrg and UrlPreview are replaced with
            // FileViewModel.UrlUnPassFlag, so the server receives a marker rather than an empty
            // URL. This changes the caller's model in place, and TypeOrg must be non-null.
            if (file != null && IfFileIsMedio(file.TypeOrg))
            {
                if (string.IsNullOrEmpty(file.UrlOrg))
                {
                    file.UrlOrg = FileViewModel.UrlUnPassFlag;
                }

                if (string.IsNullOrEmpty(file.UrlPreview))
                {
                    file.UrlPreview = FileViewModel.UrlUnPassFlag;
                }
           }
         
           // A null file sends nothing and completes without error.
           if(file != null)
            {
                 HttpClient client = _clientTokenService.GetHttpClient();

                var uri = new Uri(_hostConfigurationService.MoocWebApiBase);

                List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
                keys.Add(new KeyValuePair<string, string>("directoryid", parentid));
                var postContent = new FormUrlEncodedContent(keys);

                var para = await postContent.ReadAsStringAsync();
                var path = String.Format("{0}/{1}/?{2}", "MOOC/Directory", "AddFileToDirectory", para);

                string jsonString = JsonConvert.SerializeObject(file);
                HttpResponseMessage httpResponse = await client.PostAsync(
                            new Uri(uri, path),
                            new StringContent(jsonString, System.Text.Encoding.UTF8, "application/json")
                            );
                httpResponse.EnsureSuccessStatusCode();

                // The response body is taken as the new file id. Quotes are stripped only when it
                // contains "user": "\"user123\"" becomes user123, but a quoted id without that
                // text keeps its quotes.
                string fileID = await httpResponse.Content.ReadAsStringAsync();
                if (fileID.Contains("user"))
                {
                    fileID = fileID.Replace("\"","");
                }
                // Returns straight away because it only queues the conversion; for non-media files
                // it does nothing.
                RunConvertAndSaveToCloud(file, fileID);
            }
        }

        /// <summary>
        /// Runs only for media files with a non-empty id. The name passed on is the last path
        /// segment of UrlOrg; for example, "x/y/clip.wmv" gives "clip.wmv".
        /// </summary>
        public void RunConvertAndSaveToCloud(JsonFilePostModel file, string fileID)
        {
            if (!IfFileIsMedio(file.TypeOrg)) return;
            if (String.IsNullOrEmpty(fileID)) return;

            //调用转换和复制视频服务
            string fileName = Path.GetFileName(file.UrlOrg);
            // A new client is made for each call and is closed after success or aborted after an
            // exception, never reused.
            MoocFileServiceClient moocFileService = new MoocFileServiceClient();
            // Conversion is started without being awaited and its task is not kept, so the caller
            // returns before conversion ends; a failure inside it is logged.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    moocFileService.ConvertAndSaveToCloud(fileName, file.SizeOrg, "101", file.UrlOrg, fileID);
                    moocFileService.Close();
                }
                catch (Exception ex)
                {
                    moocFileService.Abort();
                    LogCls.WriteLog(LogCls.LogPath, "<CloudDiskWebApiService.RunConvertAndSaveToCloud>__________" + ex.Message.ToString());
                }
            });

        }

        /// <summary>
        /// Issues a DELETE with the directory id in the query and no body.
        /// </summary>
        public async Task DeleteDirectory(string directoryid)
        {
            HttpClient client = _clientTokenService.GetHttpClient();

            var uri = new Uri(_hostConfigurationService.MoocWebApiBase);

            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            keys.Add(new KeyValuePair<string, string>("directoryid", directoryid));
            var postContent = new FormUrlEncodedContent(keys);

            var para = await postContent.ReadAsStringAsync();
            var path = String.Format("{0}/{1}/?{2}", "MOOC/Directory", "DeleteDirectory", para);
            
            HttpResponseMessage httpResponse = await client.DeleteAsync(new Uri(uri, path));
            httpResponse.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Same pattern as DeleteDirectory, but the id is sent under the key fileid and the action
        /// is DeleteFile.
        /// </summary>
        public async Task DeleteFile(string fileid)
        {
            HttpClient client = _clientTokenService.GetHttpClient();

            var uri = new Uri(_hostConfigurationService.MoocWebApiBase);

            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            keys.Add(new KeyValuePair<string, string>("fileid", fileid));
            var postContent = new FormUrlEncodedContent(keys);

            var para = await postContent.ReadAsStringAsync();
            var path = String.Format("{0}/{1}/?{2}", "MOOC/Directory", "DeleteFile", para);

            HttpResponseMessage httpResponse = await client.DeleteAsync(new Uri(uri, path));
            httpResponse.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// The rename goes through a PUT to the PutDirectory action, with the id in the query and
        /// the new name as Title in the JSON body.
        /// </summary>
        public async Task RenameDirectory(string directoryid,string newname)
        {  
            HttpClient client = _clientTokenService.GetHttpClient();

            var uri = new Uri(_hostConfigurationService.MoocWebApiBase);

            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            keys.Add(new KeyValuePair<string, string>("directoryid", directoryid));
            var postContent = new FormUrlEncodedContent(keys);

            var para = await postContent.ReadAsStringAsync();
            var path = String.Format("{0}/{1}/?{2}", "MOOC/Directory", "PutDirectory", para);

            JsonPostDirectoryModel directory = new JsonPostDirectoryModel();
            directory.Title = newname;

            string jsonString = JsonConvert.SerializeObject(directory);
            HttpResponseMessage httpResponse = await client.PutAsync(
                        new Uri(uri, path),
                        new StringContent(jsonString, System.Text.Encoding.UTF8, "application/json")
                        );
            httpResponse.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Both ids go in the query, for example directoryid=1&amp;targetid=2, and the PUT carries
        /// a null body.
        /// </summary>
        public async Task MoveDirectory(string directoryid,string targetid)
        {
            HttpClient client = _clientTokenService.GetHttpClient();

            var uri = new Uri(_hostConfigurationService.MoocWebApiBase);

            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            keys.Add(new KeyValuePair<string, string>("directoryid", directoryid));
            keys.Add(new KeyValuePair<string, string>("targetid", targetid));
            var postContent = new FormUrlEncodedContent(keys);

            var para = await postContent.ReadAsStringAsync();
            var path = String.Format("{0}/{1}/?{2}", "MOOC/Directory", "MoveDirectory", para);

            HttpResponseMessage httpResponse = await client.PutAsync(new Uri(uri, path),null);
            httpResponse.EnsureSuccessStatusCode();

        }

        /// <summary>
        /// Same shape as MoveDirectory, but it uses fileid and the MoveFileToDirectory action.
        /// </summary>
        public async Task MoveDirectoryFile(string fileid,string targetid)
        {
            HttpClient client = _clientTokenService.GetHttpClient();

            var uri = new Uri(_hostConfigurationService.MoocWebApiBase);

            List<KeyValuePair<string, string>> keys = new List<KeyValuePair<string, string>>();
            keys.Add(new KeyValuePair<string, string>("fileid", fileid));
            keys.Add(new KeyValuePair<string, string>("targetid", targetid));
            var postContent = new FormUrlEncodedContent(keys);

            var para = await postContent.ReadAsStringAsync();
            var path = String.Format("{0}/{1}/?{2}", "MOOC/Directory", "MoveFileToDirectory", para);

            HttpResponseMessage httpResponse = await client.PutAsync(new Uri(uri, path), null);
            httpResponse.EnsureSuccessStatusCode();

        }

        /// <summary>
        /// Overwrites both URL fields from app settings; a missing key yields null.
        /// </summary>
        public void InitConfigValue()
        {
            this.UpdateServiceUrl = ConfigurationManager.AppSettings.Get("UpdateServiceUrl");
            this.DownloadFilesServiceUrl = ConfigurationManager.AppSettings.Get("DownloadFilesServiceUrl");
        }

        /// <summary>
        /// A case-sensitive substring test: "wmv" and "video/x-ms-wmv" match, but "WMV" does not. A
        /// null fileType throws NullReferenceException.
        /// </summary>
        public static bool IfFileIsMedio(string fileType)
        {
            if (fileType.Contains("wma") || fileType.Contains("wmv"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lists a folder synchronously from DownloadFilesServiceUrl, with the folder id in a
        /// "folderid" header rather than the query. Nothing here catches errors, so a failed status
        /// throws WebException from GetResponse.
        /// </summary>
        public Model.WebApi.DirectorySubItemModel GetDirectorySubItems_Local(string directoryid)
        {
            if (string.IsNullOrEmpty(UpdateServiceUrl))
            {
                InitConfigValue();
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new Uri(DownloadFilesServiceUrl));
            request.Timeout = 50000;
            request.Method = "GET";
            request.Headers.Add("folderid", directoryid);

            using (WebResponse response = request.GetResponse())
            {
                // Decodes the body as UTF-8 whatever charset the response declares.
                using (TextReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    string strJSON = reader.ReadToEnd();
                    Model.WebApi.DirectorySubItemModel directorySubItems = JsonConvert.DeserializeObject<Model.WebApi.DirectorySubItemModel>(strJSON);
                    return directorySubItems;
                }
            }
        } 

    }
}
