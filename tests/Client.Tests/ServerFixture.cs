using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// Starts the MoocServer stand-in in this process, on the ports of the tests' App.config, with
    /// an empty file folder.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        private readonly List<ICommunicationObject> _services;

        public ServerFixture()
        {
            var folder = MoocServer.Program.Setting("FileDataFolder");
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            _services = MoocServer.Program.Start();
        }

        public void Dispose()
        {
            _services.ForEach(service => service.Close());
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
