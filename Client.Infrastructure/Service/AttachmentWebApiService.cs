using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Client.Infrastructure.ServiceInterface;
using Model.WebApi;
using Newtonsoft.Json;

namespace Client.Infrastructure.Service
{
    public class AttachmentWebApiService : IAttachmentWebApiService
    {
        private readonly IClientTokenService _clientTokenService;
        private readonly IHostConfigurationService _hostConfigurationService;

        public AttachmentWebApiService(IClientTokenService clientTokenService, IHostConfigurationService hostConfigurationService)
        {
            _clientTokenService = clientTokenService;
            _hostConfigurationService = hostConfigurationService;
        }

        public async Task<FileModel> GetAttachmentFileById(string fileid)
        {
            var query = await new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("fileid", fileid) }).ReadAsStringAsync();
            var response = await _clientTokenService.GetHttpClient().GetAsync(
                new Uri(new Uri(_hostConfigurationService.MoocWebApiBase), "MOOC/Attachment/GetAttachmentFileById/?" + query));
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<FileModel>(await response.Content.ReadAsStringAsync());
        }

        public async Task<FileModel> AddAttachmentFile(JsonFilePostModel file)
        {
            var content = new StringContent(JsonConvert.SerializeObject(file), Encoding.UTF8, "application/json");
            var response = await _clientTokenService.GetHttpClient().PostAsync(
                new Uri(new Uri(_hostConfigurationService.MoocWebApiBase), "MOOC/Attachment/AddAttachmentFile"), content);
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<FileModel>(await response.Content.ReadAsStringAsync());
        }
    }
}
