/*
 * Presenter for an IMainWindow view that does its setup during construction. It runs the MEF
 * bootstrapper, takes the ShellPresenter from the container and initializes it, then registers
 * itself in the container. Title and ShellPresenter are dependency properties, so the view can
 * bind to them.
 */
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;
using MefBasic.Helper;

namespace MefBasic
{
    public class MainWindowPresenter : APresenter<IMainWindow>
    {
        public ShellPresenter ShellPresenter
        {
            get { return (ShellPresenter)GetValue(ShellPresenterProperty); }
            set { SetValue(ShellPresenterProperty, value); }
        }
        public static readonly DependencyProperty ShellPresenterProperty =
            DependencyProperty.Register("ShellPresenter", typeof(ShellPresenter), typeof(MainWindowPresenter), new UIPropertyMetadata(null));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(MainWindowPresenter), new UIPropertyMetadata(null));

        public MainWindowPresenter(IMainWindow view)
            : base(view)
        {
            MefApplication.Bootstrapper.Run();

            this.ShellPresenter = MefApplication.Bootstrapper.Container.GetExportedValue<ShellPresenter>();
            this.ShellPresenter.Initialize();

            MefApplication.Bootstrapper.Container.ComposeExportedValue(this);
            // Stores the synchronization context of the thread running this constructor, so later
            // code can send work back to that thread. On a WPF UI thread this is the dispatcher's
            // context.
            SynchronizationContextHelper.Context = SynchronizationContext.Current;
        }
    }

}
