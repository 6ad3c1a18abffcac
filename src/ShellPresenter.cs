namespace MefBasic
{
    using System.ComponentModel.Composition;
    using System.Windows;
    using Microsoft.Practices.Composite.Events;
    using MefBasic.Commans;


    /// <summary>
    /// The shell presenter which provides as a model to the shell view.
    /// </summary>
    [Export(typeof(ShellPresenter))]
    public class ShellPresenter : APresenter<IShellView>
    {
        /// <summary>
        /// Initializes a new instance of the ShellPresenter class.
        /// </summary>
        /// <param name="view">The associated view.</param>
        /// <param name="eventAggregator">The system wide event aggregator.</param>
        [ImportingConstructor]
        public ShellPresenter(
            IShellView view, 
            IEventAggregator eventAggregator)
            : base(view)
        {
            // Follow changes of the shell's disabled state
            eventAggregator.GetEvent<BaseEvent<ShellDisabledChangedEventArgs>>().Subscribe(this.HandleShellDisabledChangedEvent);
        }

        private void HandleShellDisabledChangedEvent(ShellDisabledChangedEventArgs obj)
        {
            // SetValue must run on the thread that owns this object. PublishWithDispatcher
            // delivers on the application dispatcher, and plain Publish runs on the caller's
            // thread.
            Disabled = obj.Disabled;
        }

        #region Dependency properties ------------------------------------------

        /// <summary>
        /// The <see cref="Disabled"/> dependency property's name.
        /// </summary>
        public static readonly DependencyProperty DisabledProperty =
            DependencyProperty.Register(
                "Disabled",
                typeof(bool),
                typeof(ShellPresenter),
                new UIPropertyMetadata(false));

        /// <summary>
        /// Gets or sets a disabled value indicating whether the associated view resources are disabled.
        /// </summary>
        public bool Disabled
        {
            get { return (bool)this.GetValue(DisabledProperty); }
            set { this.SetValue(DisabledProperty, value); }
        }


        /// <summary>
        /// The <see cref="ShellWidth"/> dependency property's name.
        /// </summary>
        public static readonly DependencyProperty ShellWidthProperty =
            DependencyProperty.Register("ShellWidth", typeof(double), typeof(ShellPresenter),
                new UIPropertyMetadata(0D));

        /// <summary>
        /// Gets or sets the ShellWidth property.  This dependency property 
        /// indicates the usable width of the main window.
        /// </summary>
        public double ShellWidth
        {
            get { return (double)GetValue(ShellWidthProperty); }
            set { SetValue(ShellWidthProperty, value); }
        }


        /// <summary>
        /// The <see cref="ShellHeight"/> dependency property's name.
        /// </summary>
        public static readonly DependencyProperty ShellHeightProperty =
            DependencyProperty.Register("ShellHeight", typeof(double), typeof(ShellPresenter),
                new UIPropertyMetadata(0D));

        /// <summary>
        /// Gets or sets the ShellHeight property.  This dependency property 
        /// indicates the usable height of the main window.
        /// </summary>
        public double ShellHeight
        {
            get { return (double)GetValue(ShellHeightProperty); }
            set { SetValue(ShellHeightProperty, value); }
        }
        #endregion

        #region Public methods
        public void Initialize()
        {
            // Requires a main window to exist; the handler reads Application.Current.MainWindow
            // every time without a null check.
            Application.Current.MainWindow.SizeChanged += HandleWindowSizeChanged;
            // Called once by hand so the sizes are set before the first resize; before this call
            // both stay 0. The handler ignores its arguments, so null is fine.
            HandleWindowSizeChanged(null, null);
        }

        private void HandleWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Worked example: an 800 x 600 window with a border style gives ShellHeight 562 and
            // ShellWidth 782. With WindowStyle.None the height is 586 instead.
            if (Application.Current.MainWindow.WindowStyle == WindowStyle.None)
                ShellHeight = Application.Current.MainWindow.ActualHeight - 14;
            else
                ShellHeight = Application.Current.MainWindow.ActualHeight - 38;
            ShellWidth = Application.Current.MainWindow.ActualWidth - 18;
        }
        #endregion
    }


    /// <summary>
    /// The event arguments used in the ShellDisabledChangedEvent 
    /// which defines whether the SOD components should be disabled.
    /// </summary>
    public class ShellDisabledChangedEventArgs : BaseEventArgs
    {
        /// <summary>
        /// Gets or sets a value indicating whether the SOD view is disabled.
        /// </summary>
        public bool Disabled { get; set; }
    }
}
