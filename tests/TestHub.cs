/*
 * Serves each test's files over HTTP on a free loopback port and doubles as the Avalonia headless
 * test application. The constructor starts the listener and a background loop that answers from
 * Files until Dispose closes the listener; tests may change Files between requests to change the
 * answers.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Headless;
using Avalonia.ReactiveUI;
using Xunit;

[assembly: AvaloniaTestApplication(typeof(NordaVia.Tests.TestHub))]

namespace NordaVia.Tests
{
    /// <summary>
    /// The hub for a test: an HttpListener on 127.0.0.1 that answers each path with the body the test gives it.
    /// </summary>
    public sealed class TestHub : IDisposable
    {
        private readonly HttpListener listener = new();
        public readonly Dictionary<string, byte[]> Files = new();

        /// <summary>
        /// Used by the headless test runner named in the assembly attribute; real Skia drawing lets
        /// tests save and decode bitmaps.
        /// </summary>
        public static AppBuilder BuildAvaloniaApp() => AppBuilder.Configure<App>()
            .UseSkia().UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false }).UseReactiveUI();

        public TestHub()
        {
            var port = FreePort();
            Url = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        public string Url { get; }

        public void Put(string path, string body) => Files[path] = Encoding.UTF8.GetBytes(body);

        public static int FreePort()
        {
            // Port 0 asks the system for a free port, which is read back and released for the
            // listener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>Runs the dispatcher until the condition holds, for at most ten seconds.</summary>
        public static async Task Until(Func<bool> condition)
        {
            // 200 tries 50 ms apart; the final assert fails the test if the condition is still
            // false.
            for (var i = 0; i < 200 && !condition(); i++)
                await Task.Delay(50);
            Assert.True(condition());
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                // Request path /news.json looks up key news.json; an unknown path gets 404 with no
                // body.
                var body = Files.GetValueOrDefault(context.Request.Url.AbsolutePath.TrimStart('/'));
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null)
                    await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();
    }
}
