using System;
using System.Linq;
using Melvalio.Stubs.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace Melvalio.Tests
{
    // Hosts the Melvalio server replacement (stubs/Server) in the test run on a free port and points the SDK at it.
    public class ServerFixture : IDisposable
    {
        readonly WebApplication _server = MelvalioServer.Create(new[] { "--urls", "http://127.0.0.1:0" });

        public string Url { get; }

        public ServerFixture()
        {
            _server.Start();
            Url = _server.Urls.First();
            Environment.SetEnvironmentVariable("MELVALIO_API_URL", Url);
        }

        public void Dispose() => _server.StopAsync().GetAwaiter().GetResult();
    }
}
