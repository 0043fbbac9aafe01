/*
 * Sets up the console logger that the other classes write to through Serilog, then starts the
 * Avalonia app with ReactiveUI under the classic desktop lifetime.
 */
using Avalonia;
using Avalonia.ReactiveUI;
using Serilog;

namespace NordaVia
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Log.Logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();
            BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);
        }

        public static AppBuilder BuildAvaloniaApp()
            => AppBuilder.Configure<App>().UsePlatformDetect().UseReactiveUI();
    }
}
