/*
 * A window whose content and layout come wholly from its XAML.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace NordaVia.Views
{
    public class MainWindow : Window
    {
        public MainWindow()
        {
            AvaloniaXamlLoader.Load(this);
        }
    }
}
