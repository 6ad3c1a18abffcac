/*
 * Main window code-behind that creates its presenter on construction and routes IView's
 * DataContext setter to the window.
 */
namespace MefBasic
{
    using Microsoft.Practices.Composite.MefExtensions;
    using System.ComponentModel.Composition;
    using System.Windows;

    public partial class MainWindow : Window, IMainWindow, IView
    {
        public MainWindow()
        {
            this.InitializeComponent();
            // The presenter is not stored here; it stays reachable as this window's DataContext.
            new MainWindowPresenter(this);
        }
        object IView.DataContext
        {
            set
            {
                base.DataContext = value;
            }
        }
    }
}
