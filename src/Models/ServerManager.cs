/*
 * Fetches the server list as JSON, pings every server in parallel and only then publishes the
 * list, so subscribers see the pings already filled in. Each refresh builds fresh Server objects,
 * and a failed fetch publishes an empty list rather than keeping the old one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text.Json;
using System.Threading.Tasks;
using Serilog;

namespace NordaVia.Models
{
    /// <summary>
    /// Gets the server list from the hub, pings each server and publishes the list.
    /// </summary>
    public class ServerManager
    {
        private static readonly HttpClient Http = new HttpClient();
        /// <summary>
        /// Seeded with an empty array, so subscribers get a list at once and NoServersFound starts
        /// as true.
        /// </summary>
        private readonly BehaviorSubject<IReadOnlyList<Server>> servers = new(Array.Empty<Server>());
        private readonly string serverListUrl;

        public ServerManager(string serverListUrl)
        {
            this.serverListUrl = serverListUrl;
        }

        public IObservable<IReadOnlyList<Server>> Servers => servers;

        public IObservable<bool> NoServersFound => servers.Select(list => list.Count == 0);

        public async Task RefreshAsync()
        {
            List<Server> list;
            try
            {
                // A JSON body of null deserializes to null and becomes an empty list.
                list = JsonSerializer.Deserialize<List<Server>>(await Http.GetStringAsync(serverListUrl)) ?? new();
            }
            catch (Exception e) when (e is HttpRequestException or JsonException or TaskCanceledException)
            {
                Log.Error(e, "Could not get the server list from {Url}", serverListUrl);
                list = new();
            }
            await Task.WhenAll(list.Select(PingAsync));
            servers.OnNext(list);
        }

        private static async Task PingAsync(Server server)
        {
            try
            {
                var reply = await new Ping().SendPingAsync(server.Address, 1000);
                // Any status but success, such as no reply within 1000 ms, clears the ping.
                server.Ping = reply.Status == IPStatus.Success ? reply.RoundtripTime : null;
            }
            catch (Exception e) when (e is PingException or ArgumentException)
            {
                Log.Warning(e, "Could not ping {Address}", server.Address);
            }
        }
    }
}
