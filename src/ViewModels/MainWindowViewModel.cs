using NordaVia.Models;
using ReactiveUI;

namespace NordaVia.ViewModels
{
    public class MainWindowViewModel : ReactiveObject
    {
        public MainWindowViewModel(Settings settings)
        {
            ServersPanel = new ServersPanelViewModel(new ServerManager(settings.ServerListUrl));
        }

        public ServersPanelViewModel ServersPanel { get; }
    }
}
