/*
 * Exposes a server manager to the servers panel, with a refresh command and an automatic refresh
 * that runs only between OnFocused and OnUnFocused.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using NordaVia.Models;
using ReactiveUI;

namespace NordaVia.ViewModels
{
    public class ServersPanelViewModel : ReactiveObject
    {
        private IDisposable autoRefresh;

        public ServersPanelViewModel(ServerManager serverManager)
        {
            ServerManager = serverManager;
            Refresh = ReactiveCommand.CreateFromTask(serverManager.RefreshAsync);
        }

        public ServerManager ServerManager { get; }

        public Server SelectedServer { get; set; }

        public ReactiveCommand<Unit, Unit> Refresh { get; }

        /// <summary>
        /// Refreshes at once, then every 30 seconds while the panel is shown.
        /// </summary>
        public void OnFocused()
        {
            // InvokeCommand skips a tick while the command is still running, so slow refreshes do
            // not pile up; ticks arrive on the UI thread.
            autoRefresh = Observable.Timer(TimeSpan.Zero, TimeSpan.FromSeconds(30), RxApp.MainThreadScheduler)
                .Select(_ => Unit.Default)
                .InvokeCommand(Refresh);
        }

        public void OnUnFocused() => autoRefresh?.Dispose();
    }
}
