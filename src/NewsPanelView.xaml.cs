/*
 * Avalonia user control whose constructor loads its matching XAML markup through
 * AvaloniaXamlLoader.
 */
namespace NordaVia.Views
{
    public class NewsPanelView : global::Avalonia.Controls.UserControl
    {
        public NewsPanelView()
        {
            InitializeComponent();
        }

        void InitializeComponent()
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
    }
}
