/*
 * Checks the server list against a local test hub: rows with pings in the full window, servers
 * that cannot be pinged, and the no-servers notice as the hub's answers change.
 */
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.VisualTree;
using NordaVia.Models;
using NordaVia.ViewModels;
using NordaVia.Views;
using Xunit;

namespace NordaVia.Tests
{
    public class ServersTests
    {
        /// <summary>
        /// Both addresses are loopback, so both pings are expected to succeed.
        /// </summary>
        private const string TwoServers = """
            [{ "Name": "Alpha", "Map": "Outpost", "Online": 3, "Address": "127.0.0.1" },
             { "Name": "Beta", "Map": "Station", "Online": 5, "Address": "localhost" }]
            """;

        [AvaloniaFact]
        public async Task ServersTabListsTheHubsServersWithTheirPing()
        {
            using var hub = new TestHub();
            hub.Put("servers.json", TwoServers);
            var window = new MainWindow { DataContext = new MainWindowViewModel(new Settings { ServerListUrl = hub.Url + "servers.json" }) };
            window.Show();

            // Index 1 selects the second tab; the test relies on showing it to start a refresh,
            // then waits for one row per server.
            window.GetVisualDescendants().OfType<TabControl>().Single().SelectedIndex = 1;

            await TestHub.Until(() => window.GetVisualDescendants().OfType<ServerView>().Count() == 2);
            var rows = window.GetVisualDescendants().OfType<ServerView>().Select(v => (Server)v.DataContext).ToList();
            Assert.Equal(new[] { "Alpha", "Beta" }, rows.Select(s => s.Name));
            Assert.All(rows, s => Assert.NotNull(s.Ping));
            Assert.Contains(window.GetVisualDescendants().OfType<TextBlock>(), t => t.Text == "Alpha");
        }

        /// <summary>
        /// A plain fact: only the manager is tested, without any window.
        /// </summary>
        [Fact]
        public async Task AServerThatCannotBePingedIsListedWithoutAPing()
        {
            using var hub = new TestHub();
            // Gamma has no address, so the ping throws an argument error, and Delta's .invalid
            // name cannot resolve; both are caught, leaving Ping null.
            hub.Put("servers.json", """[{ "Name": "Gamma" }, { "Name": "Delta", "Address": "nohost.invalid" }]""");
            var manager = new ServerManager(hub.Url + "servers.json");
            await manager.RefreshAsync();
            Assert.All(await manager.Servers.FirstAsync(), s => Assert.Null(s.Ping));
        }

        [AvaloniaFact]
        public async Task RefreshEmptiesTheListAndShowsTheNoticeWhenTheHubFails()
        {
            using var hub = new TestHub();
            hub.Put("servers.json", TwoServers);
            var vm = new ServersPanelViewModel(new ServerManager(hub.Url + "servers.json"));
            var window = new Avalonia.Controls.Window { Content = new ServersPanelView { DataContext = vm } };
            window.Show();
            var notice = window.GetVisualDescendants().OfType<TextBlock>().Single(t => t.Text == "No Servers were found.");
            // The notice starts visible because the list starts empty; waiting for it to hide
            // shows the first refresh brought servers.
            await TestHub.Until(() => !notice.IsVisible);

            // An object instead of a list throws JsonException, so the refresh publishes an empty
            // list.
            hub.Put("servers.json", """{ "error": "not a list" }""");
            await vm.Refresh.Execute();
            Assert.Empty(await vm.ServerManager.Servers.FirstAsync());
            Assert.True(notice.IsVisible);

            hub.Put("servers.json", TwoServers);
            await vm.Refresh.Execute();
            Assert.False(notice.IsVisible);

            // Closing the listener makes the next fetch fail, which also publishes an empty list.
            hub.Dispose();
            await vm.Refresh.Execute();
            Assert.True(notice.IsVisible);
        }
    }
}
