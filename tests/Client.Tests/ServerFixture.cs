using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using Calvinia.Contracts.Public;
using Client.Infrastructure.MoocFileServiceReference;
using Client.Infrastructure.Service;
using Unity;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Starts the MoocServer stand-in in this process, on the ports of the tests' App.config, with
    /// an empty file folder, and the client's container.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly List<IDisposable> _services;

        public ServerFixture()
        {
            var folder = MoocServer.Program.Setting("FileDataFolder");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            _services = MoocServer.Program.Start();
            LetWcfSkipTheViewAssemblies();
            Container = new UnityContainer();
            InfrastructureServices.Register(Container);
        }

        /// <summary>
        /// The container joined as the client's start joins it.
        /// </summary>
        public IUnityContainer Container { get; private set; }

        /// <summary>
        /// Mono's WCF finds a configured contract by reading the types of every loaded assembly,
        /// which fails once for each assembly that holds WPF views (WPF is not there) and skips it
        /// after that; this loads the client's assemblies and lets those failures happen here.
        /// </summary>
        private static void LetWcfSkipTheViewAssemblies()
        {
            foreach (var name in typeof(ServerFixture).Assembly.GetReferencedAssemblies())
            {
                Assembly.Load(name);
            }
            for (var tries = 0; tries < 20; tries++)
            {
                try
                {
                    new ChannelFactory<IService>("ServerLink").Abort();
                    new MoocFileServiceClient().Abort();
                    return;
                }
                catch (ReflectionTypeLoadException)
                {
                }
            }
        }

        public void Dispose()
        {
            _services.ForEach(service => service.Dispose());
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
