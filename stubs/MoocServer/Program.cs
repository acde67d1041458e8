// Stand-in for the course platform's servers, which are not part of this repository: one console
// program that serves, on loopback ports from its own App.config, what the client talks to.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.ServiceModel;
using System.Threading;
using Calvinia.Contracts.Public;
using Client.Infrastructure.MoocFileServiceReference;

namespace MoocServer
{
    public static class Program
    {
        public static void Main()
        {
            Start();
            Console.WriteLine("MoocServer stand-in is running; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Opens every service at the addresses of the appSettings and returns them for closing.
        /// </summary>
        public static List<IDisposable> Start()
        {
            var store = new Store();
            var fileHost = new ServiceHost(typeof(FileDataService));
            fileHost.AddServiceEndpoint(typeof(IService), LargeMessageBinding(), Setting("FileDataServiceUrl"));
            fileHost.Open();
            var conversionHost = new ServiceHost(new FileConversionService(store));
            conversionHost.AddServiceEndpoint(typeof(IMoocFileService), LargeMessageBinding(), Setting("FileConversionServiceUrl"));
            conversionHost.Open();

            var webServer = new WebServer(Setting("WebServerPrefix"));
            CloudDiskApi.Register(webServer, store, new Uri(Setting("UpdateServiceUrl")).AbsolutePath,
                new Uri(Setting("DownloadFilesServiceUrl")).AbsolutePath);
            CourseApi.Register(webServer, store);
            new MoocHub(store).Register(webServer, new Uri(Setting("MoocHubUrl")).AbsolutePath.TrimEnd('/') + "/signalr");
            webServer.Start();
            foreach (var key in new[] { "FileDataServiceUrl", "FileConversionServiceUrl", "WebServerPrefix" })
            {
                Console.WriteLine(key + ": " + Setting(key));
            }
            return new List<IDisposable> { fileHost, conversionHost, webServer };
        }

        public static string Setting(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        private static BasicHttpBinding LargeMessageBinding()
        {
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, HostNameComparisonMode = HostNameComparisonMode.Exact };
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            return binding;
        }
    }
}
