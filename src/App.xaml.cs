/*
 * Starts the desktop user interface: after loading the XAML, it builds the main window only under
 * the classic desktop lifetime, giving it a view model created from the settings file, which is
 * read once here.
 */
using Avalonia;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Markup.Xaml;
using NordaVia.Models;
using NordaVia.ViewModels;
using NordaVia.Views;

namespace NordaVia
{
    public class App : Application
    {
        public override void Initialize()
        {
            AvaloniaXamlLoader.Load(this);
        }

        public override void OnFrameworkInitializationCompleted()
        {
            if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
            {
                desktop.MainWindow = new MainWindow
                {
                    DataContext = new MainWindowViewModel(Settings.Load())
                };
            }
            base.OnFrameworkInitializationCompleted();
        }
    }
}
