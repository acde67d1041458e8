/*
 * Calls a remote web API to list, add, modify and delete the announcements of one course. Each
 * method gets an HTTP client from the injected token service and the base address from the host
 * configuration service. It builds a "MOOC/CourseAnnouncement/<action>/?query" path with
 * form-URL-encoded ids and sends a single request. Add and modify send the submission model as a
 * UTF-8 JSON body, and listing parses the response JSON into announcement models. A non-success
 * status throws instead of returning.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Client.CourseTabs.Announcement.Interface;
using Client.Infrastructure.ServiceInterface;
using Model;
using Model.WebApi;
using Newtonsoft.Json;

namespace Client.CourseTabs.Announcement.Service
{
    public class CourseAnnoucementWebApiService : ICourseAnnoucementWebApiService
    {
        private readonly IClientTokenService _clientTokenService;

        private readonly IHostConfigurationService _hostConfigurationService;

        public CourseAnnoucementWebApiService(IClientTokenService clientTokenService,
            IHostConfigurationService hostConfigurationService)
        {
            _clientTokenService = clientTokenService;
            _hostConfigurationService = hostConfigurationService;
        }

        public async Task<IEnumerable<AnnouncementModel>> GetCourseAnnouncements(string courseid)
        {
            var httpClient = _clientTokenService.GetHttpClient();
            var address = new Uri(_hostConfigurationService.MoocWebApiBase);

            var query = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("courseid", courseid)
            };
            // FormUrlEncodedContent is used only to escape the query text. Example: courseid "c 1"
            // becomes "courseid=c+1".
            var queryString = await new FormUrlEncodedContent(query).ReadAsStringAsync();
            var path = string.Format("{0}/{1}/?{2}", "MOOC/CourseAnnouncement", "GetAll", queryString);
            var response = await httpClient.GetAsync(new Uri(address, path));
            // Throws HttpRequestException on any non-2xx status, so callers never parse an error
            // body.
            response.EnsureSuccessStatusCode();
            var json = await response.Content.ReadAsStringAsync();

            // A response body of "null" yields a null sequence, not an empty one.
            return JsonConvert.DeserializeObject<IEnumerable<AnnouncementModel>>(json);
        }

        //发布公告
        public async Task Post(JsonAnouncementSubmitionModel submitionModel, string courseid)
        {
            var httpClient = _clientTokenService.GetHttpClient();
            var address = new Uri(_hostConfigurationService.MoocWebApiBase);
            var query = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("courseid", courseid)
            };
            var queryString = await new FormUrlEncodedContent(query).ReadAsStringAsync();
            var path = string.Format("{0}/{1}/?{2}", "MOOC/CourseAnnouncement", "Add", queryString);
            // The model goes in the body as JSON, while the course id goes only in the query
            // string.
            var jsonObj = JsonConvert.SerializeObject(submitionModel);
            var content = new StringContent(jsonObj, Encoding.UTF8, "application/json");

            var response = await httpClient.PostAsync(new Uri(address, path), content);
            response.EnsureSuccessStatusCode();
        }

        //修改公告
        public async Task Put(JsonAnouncementSubmitionModel submitionModel, string announceid, string courseid)
        {
            var httpClient = _clientTokenService.GetHttpClient();
            var address = new Uri(_hostConfigurationService.MoocWebApiBase);
            var query = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("courseid", courseid),
                new KeyValuePair<string, string>("announceid", announceid),
            };
            var queryString = await new FormUrlEncodedContent(query).ReadAsStringAsync();
            var path = string.Format("{0}/{1}/?{2}", "MOOC/CourseAnnouncement", "Modify", queryString);
            var jsonObj = JsonConvert.SerializeObject(submitionModel);
            var content = new StringContent(jsonObj, Encoding.UTF8, "application/json");

            var response = await httpClient.PutAsync(new Uri(address, path), content);
            response.EnsureSuccessStatusCode();
        }

        //删除公告
        public async Task Delete(string announceid, string courseid)
        {
            var httpClient = _clientTokenService.GetHttpClient();
            var address = new Uri(_hostConfigurationService.MoocWebApiBase);
            var query = new List<KeyValuePair<string, string>>()
            {
                new KeyValuePair<string, string>("courseid", courseid),
                new KeyValuePair<string, string>("announceid", announceid),
            };
            var queryString = await new FormUrlEncodedContent(query).ReadAsStringAsync();
            var path = string.Format("{0}/{1}/?{2}", "MOOC/CourseAnnouncement", "Delete", queryString);
            // No body is sent; both ids travel in the query string.
            var response = await httpClient.DeleteAsync(new Uri(address, path));
            response.EnsureSuccessStatusCode();
        }
    }
}
