/*
 * Builds both panel view models from the settings: the news panel takes them whole, the servers
 * panel only a manager for the server list address.
 */
using NordaVia.Models;
using ReactiveUI;

namespace NordaVia.ViewModels
{
    public class MainWindowViewModel : ReactiveObject
    {
        public MainWindowViewModel(Settings settings)
        {
            NewsPanel = new NewsPanelViewModel(settings);
            ServersPanel = new ServersPanelViewModel(new ServerManager(settings.ServerListUrl));
        }

        public NewsPanelViewModel NewsPanel { get; }

        public ServersPanelViewModel ServersPanel { get; }
    }
}
