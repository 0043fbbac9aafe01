using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace NordaVia.Views
{
    /// <summary>
    /// Shows either the server list or the notice, switched by ServersFound.
    /// </summary>
    public class ServersPanelView : UserControl
    {
        public ServersPanelView()
        {
            this.InitializeComponent();
        }

		private void InitializeComponent()
		{
			global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
		}
	}
}
