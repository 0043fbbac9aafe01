/*
 * Constructing this user control loads its layout from the matching Avalonia XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace NordaVia.Views
{
    public class ServerView : UserControl
    {
        public ServerView()
        {
            this.InitializeComponent();
        }

		private void InitializeComponent()
		{
			global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
		}
	}
}
