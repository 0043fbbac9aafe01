using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace NordaVia.Views
{
    /// <summary>
    /// Shows either the server list or the notice, switched by ServerManager.NoServersFound.
    /// </summary>
    public partial class ServersPanelView : UserControl
    {
    }
}
