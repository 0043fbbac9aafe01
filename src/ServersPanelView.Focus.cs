/*
 * Ties the server panel view model's focus hooks to the control's visual-tree lifetime: attaching
 * re-reads the DataContext and calls OnFocused, and detaching calls OnUnFocused on the instance
 * stored at attach.
 */
using System.Net.Http;
using System.Reactive;
using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using Serilog;
using Serilog.Events;
using ReactiveUI;
using NordaVia.Models;
using NordaVia.ViewModels;


namespace NordaVia.Views
{
    public partial class ServersPanelView : UserControl
    {
        private ServersPanelViewModel vm;

        public ServersPanelView()
        {
            InitializeComponent();
            this.AttachedToVisualTree += ServersListAttachedToVisualTree;
            this.DetachedFromVisualTree += ServersListDetachedFromVisualTree;
        }

        private void InitializeComponent()
        {
            AvaloniaXamlLoader.Load(this);
            vm = (ServersPanelViewModel)DataContext;
        }

        private void ServersListAttachedToVisualTree(object sender, VisualTreeAttachmentEventArgs e)
        {
            // Re-read here because the DataContext can be assigned after construction.
            vm = (ServersPanelViewModel)DataContext;
            vm.OnFocused();
        }

        private void ServersListDetachedFromVisualTree(object sender, VisualTreeAttachmentEventArgs e)
        {
            // Uses the instance stored at attach, so the same view model that was focused is
            // unfocused even if DataContext changed meanwhile.
            vm.OnUnFocused();
        }
    }
}
