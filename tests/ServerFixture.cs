using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Melvalio.Stubs.Server;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Hosting;

namespace Melvalio.Tests
{
    // Hosts the Melvalio server replacement (stubs/Server) in the test run on a free port and points the SDK at it.
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS choose a free port. The real address is read after Start.
        /// </summary>
        readonly WebApplication _server = MelvalioServer.Create(new[] { "--urls", "http://127.0.0.1:0" });

        public string Url { get; }

        // While a test sets Hold, rows pushed to the tables wait at the server (a slow network); Holding counts them.
        public static TaskCompletionSource Hold;
        public static int Holding;

        public ServerFixture()
        {
            _server.Use(async (context, next) =>
            {
                // Only pushes (POSTs under /tables) are held. Reads and other calls pass, so the
                // app stays usable while a save waits.
                if (Hold != null && context.Request.Method == "POST" && context.Request.Path.StartsWithSegments("/tables"))
                {
                    // Interlocked, because held requests arrive on separate threads.
                    Interlocked.Increment(ref Holding);
                    await Hold.Task;
                }
                await next(context);
            });
            _server.Start();
            Url = _server.Urls.First();
            Environment.SetEnvironmentVariable("MELVALIO_API_URL", Url);
        }

        /// <summary>
        /// Blocks until the server stops, because xUnit calls Dispose synchronously.
        /// </summary>
        public void Dispose() => _server.StopAsync().GetAwaiter().GetResult();
    }
}
