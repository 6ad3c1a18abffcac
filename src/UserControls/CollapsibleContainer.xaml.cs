/*
 * Shows Child in a panel that opens and closes along one axis set by Direction, with a clickable
 * handle icon on the matching edge. Changes to IsExpanded, Child and Direction all pass through
 * DoPropertyChanged. IsExpanded changes reach RefreshView, which swaps the icon and then either
 * animates contentContainer's width or height between 0 and ContentSize or, with IsAnimationOn
 * false, toggles contentHolder's visibility. After SetSizable(true), dragging a handle border
 * resizes the panel through zero-length animations that also update ContentSize. Each finished
 * animation runs ExpandCollapseChangedCommand and, outside drags, raises AnimationCompleted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace MefBasic.UserControls
{
    public partial class CollapsibleContainer : UserControl
    {
        /// <summary>
        /// InitializeComponent has to run first, because the named parts used here come from the
        /// XAML. FindResource throws if any of the four icon keys is missing from the resources in
        /// scope.
        /// </summary>
        public CollapsibleContainer()
        {
            InitializeComponent();
            InitializeMyComponent();

            this.imgLeft.Content = FindResource(LeftIcon);
            this.imgTop.Content = FindResource(UpIcon);
            this.imgRight.Content = FindResource(RightIcon);
            this.imgBottom.Content = FindResource(DownIcon);
        }

        #region public properties

        /// <summary>
        /// Defaults to true, so the panel starts expanded. WPF fires the callback only when the
        /// value actually changes, so setting the same value again does nothing.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(CollapsibleContainer), new UIPropertyMetadata(true, OnPropertyChanged));

        /// <summary>
        /// Shared change callback for IsExpanded, Child and Direction. WPF requires it to be
        /// static, so it forwards to the instance.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var container = (CollapsibleContainer)d;
            container.DoPropertyChanged(e);
        }

        private void DoPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            switch (e.Property.Name)
            {
                case "IsExpanded":
                    this.RefreshView();
                    break;
                case "Child":
                    // Child is shown by handing it to childContentControl, so it can be any object
                    // a ContentControl can present.
                    this.childContentControl.Content = this.Child;
                    break;
                case "Direction":
                    // Hide every handle first so that UpdateImage shows only the one for the new
                    // Direction. The old axis is freed from its animation, and the size is measured
                    // again along the new one.
                    this.HideAllBorder();
                    this.contentContainer.BeginAnimation(WidthProperty, null);
                    this.contentContainer.BeginAnimation(HeightProperty, null);
                    this.ContentSize = this.GetActualSize();
                    this.RefreshView();
                    break;
            }
        }

        /// <summary>
        /// Hidden, unlike Collapsed, keeps each handle's layout space. UpdateImage only ever makes
        /// handles visible, so this is what removes the handle of a previous Direction.
        /// </summary>
        private void HideAllBorder()
        {
            this.btnLeft.Visibility = Visibility.Hidden;
            this.btnTop.Visibility = Visibility.Hidden;
            this.btnRight.Visibility = Visibility.Hidden;
            this.btnBottom.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Plain CLR property, set to true in InitializeMyComponent. It is not a dependency
        /// property, so it cannot be the target of a binding.
        /// </summary>
        public bool IsAnimationOn { set; get; }

        public bool CanCollapse { get; set; }

        public bool IsExpanded
        {
            get { return (bool)this.GetValue(IsExpandedProperty); }
            set { this.SetValue(IsExpandedProperty, value); }
        }

        public static readonly DependencyProperty ChildProperty = DependencyProperty.Register("Child", typeof(object), typeof(CollapsibleContainer), new UIPropertyMetadata(null, OnPropertyChanged));

        public object Child
        {
            get { return this.GetValue(ChildProperty); }
            set { this.SetValue(ChildProperty, value); }
        }

        #endregion

        #region private
        /// <summary>
        /// Hooks the icon clicks, the holder's load measurement and its later size changes, and
        /// starts _delay at the normal animation length.
        /// </summary>
        private void InitializeMyComponent()
        {
            this.IsAnimationOn = true;
            this.SubscribeMouseDown();

            this.contentHolder.Loaded += HandleLoaded;
            this.contentHolder.SizeChanged += HandleContentHolderSizeChanged;

            this._delay = Delay;
        }

        private void HandleContentHolderSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            // Runs only while no size has been recorded, for example when Loaded measured 0 before
            // layout. A later change to 200 then sets ContentSize to 200, but once it is non-zero,
            // a change to 150 leaves it at 200. Math.Max against 0 simply yields the measured
            // size.
            if (this.ContentSize == 0)
            {
                this.ContentSize = Math.Max(this.ContentSize, this.GetActualSize());
            }
        }

        private void SubscribeMouseDown()
        {
            this.imgLeft.PreviewMouseDown += BtnShowHideMouseDown;
            this.imgTop.PreviewMouseDown += BtnShowHideMouseDown;
            this.imgRight.PreviewMouseDown += BtnShowHideMouseDown;
            this.imgBottom.PreviewMouseDown += BtnShowHideMouseDown;
        }

        private double GetActualSize()
        {
            switch (this.Direction)
            {
                case Direction.LeftToRight:
                case Direction.RightToLeft:
                    return this.contentHolder.ActualWidth;
                case Direction.TopToBottom:
                case Direction.BottomToTop:
                    return this.contentHolder.ActualHeight;
            }

            return 0;
        }
        private void HandleLoaded(object sender, RoutedEventArgs e)
        {

            // Loaded can fire again when the control re-enters the visual tree, and this flag
            // keeps the first measurement. Collapse and Expand return early until the flag is set.
            if (this._isLoaded) return;
            this._isLoaded = true;
            this.ContentSize = this.GetActualSize();
            this.UpdateImage();
        }
        private const string LeftIcon = "LeftIcon";
        private const string RightIcon = "RightIcon";
        private const string UpIcon = "UpIcon";
        private const string DownIcon = "DownIcon";
        private const double Delay = 0.25;
        /// <summary>
        /// Current animation length. Each drag step sets it to 0, and it goes back to Delay when an
        /// animation completes.
        /// </summary>
        private double _delay;
        /// <summary>
        /// Last mouse point, relative to this control, from which the next drag step is measured.
        /// </summary>
        private Point _initialMousePosition;
        private bool _isDragging;
        private bool _isLoaded;
        /// <summary>
        /// Raised from DoubleAnimationCompleted after expand and collapse animations, but not for
        /// the animations of drag steps.
        /// </summary>
        public event EventHandler AnimationCompleted;

        private void OnAnimationCompleted()
        {
            if (this.AnimationCompleted != null) this.AnimationCompleted(this, new EventArgs());
        }

        private void BtnShowHideMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.IsExpanded = !this.IsExpanded;
            RefreshView();
            // Marking the tunnelling event handled also marks the bubbling MouseDown that shares
            // its arguments, so handlers further along that route do not run.
            e.Handled = true;
        }


        #region ExpandCollapseChanged - support MVVM Command
        /// <summary>
        /// Executed with ExpandCollapseChangedCommandParameter after every completed animation,
        /// drag steps included. CanExecute is not consulted.
        /// </summary>
        public static readonly DependencyProperty ExpandCollapseChangedCommandProperty = DependencyProperty.Register("ExpandCollapseChangedCommand", typeof(ICommand), typeof(CollapsibleContainer), new UIPropertyMetadata(null));

        public ICommand ExpandCollapseChangedCommand
        {
            get { return (ICommand)this.GetValue(ExpandCollapseChangedCommandProperty); }
            set { this.SetValue(ExpandCollapseChangedCommandProperty, value); }
        }
        #endregion

        #region ExpandCollapseChanged - support MVVM Command
        public static readonly DependencyProperty ExpandCollapseChangedCommandParameterProperty = DependencyProperty.Register("ExpandCollapseChangedCommandParameter", typeof(object), typeof(CollapsibleContainer), new UIPropertyMetadata(null));

        public object ExpandCollapseChangedCommandParameter
        {
            get { return this.GetValue(ExpandCollapseChangedCommandParameterProperty); }
            set { this.SetValue(ExpandCollapseChangedCommandParameterProperty, value); }
        }
        #endregion

        /// <summary>
        /// Animations use explicit From values. A collapse started mid-expansion therefore first
        /// jumps to ContentSize, and an expansion started mid-collapse first jumps to 0.
        /// </summary>
        private void RefreshView()
        {
            this.UpdateImage();
            if (IsExpanded)
            {
                this.Expand();
            }
            else
            {
                this.Collapse();
            }
        }

        /// <summary>
        /// Only the handle borders become drag targets. The top and bottom handles resize the
        /// height and the others the width, each with the matching resize cursor.
        /// </summary>
        public void SetSizable(bool isSizable)
        {
            // Each true call adds one more copy of every handler, and each false call removes one
            // copy.
            if (isSizable)
            {
                this.SubscribeEventsForSizable(this.btnLeft);
                this.SubscribeEventsForSizable(this.btnTop);
                this.SubscribeEventsForSizable(this.btnRight);
                this.SubscribeEventsForSizable(this.btnBottom);

            }
            else
            {
                this.UnsubscribeEventsForSizable(this.btnLeft);
                this.UnsubscribeEventsForSizable(this.btnTop);
                this.UnsubscribeEventsForSizable(this.btnRight);
                this.UnsubscribeEventsForSizable(this.btnBottom);
            }
        }

        private void UnsubscribeEventsForSizable(Border border)
        {
            border.MouseMove -= OnBorderMouseMove;
            border.MouseLeftButtonDown -= OnBorderMouseLeftButtonDown;
            border.MouseLeftButtonUp -= OnBorderMouseLeftButtonUp;
            border.Cursor = Cursors.Arrow;
        }

        private void SubscribeEventsForSizable(Border border)
        {
            border.MouseMove += OnBorderMouseMove;
            border.MouseLeftButtonDown += OnBorderMouseLeftButtonDown;
            border.MouseLeftButtonUp += OnBorderMouseLeftButtonUp;
            border.Cursor = border == this.btnTop || border == this.btnBottom ? Cursors.SizeNS : Cursors.SizeWE;
        }

        public void Collapse()
        {
            // Before the holder's first Loaded this does nothing.
            if (!this._isLoaded) return;
            if (this.IsAnimationOn)
            {
                this.Animate(this.ContentSize, 0);
            }
            else
            {
                // Without animation only contentHolder's visibility changes, and
                // contentContainer's size is left as it is.
                this.contentHolder.Visibility = Visibility.Collapsed;
            }
        }

        public void Expand()
        {
            if (!this._isLoaded) return;
            if (this.IsAnimationOn)
            {
                this.Animate(0, this.ContentSize);
            }
            else
            {
                this.contentHolder.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Defaults to LeftToRight. Changes go through DoPropertyChanged, which measures
        /// ContentSize again on the new axis.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register("Direction", typeof(Direction), typeof(CollapsibleContainer), new UIPropertyMetadata(Direction.LeftToRight, OnPropertyChanged));

        public Direction Direction
        {
            get { return (Direction)this.GetValue(DirectionProperty); }
            set { this.SetValue(DirectionProperty, value); }
        }

        /// <summary>
        /// Expanded size along the current axis. It is set by the load measurement, the first
        /// non-zero size change, a Direction change and each drag step.
        /// </summary>
        public double ContentSize { get; set; }

        public void Animate(double from, double to)
        {
            // Each call creates a new animation. BeginAnimation replaces any running one on the
            // same property, and by default the final value is held afterwards, so
            // contentContainer keeps the To size until another animation starts or a Direction
            // change clears it.
            var animation = new DoubleAnimation();
            animation.Completed += DoubleAnimationCompleted;
            animation.From = from;
            animation.To = to;
            animation.Duration = new Duration(TimeSpan.FromSeconds(this._delay));

            // An undefined Direction starts no animation, so Completed never fires.
            switch (this.Direction)
            {
                case Direction.LeftToRight:
                case Direction.RightToLeft:
                    this.contentContainer.BeginAnimation(WidthProperty, animation);
                    break;
                case Direction.TopToBottom:
                case Direction.BottomToTop:
                    this.contentContainer.BeginAnimation(HeightProperty, animation);
                    break;
            }
        }

        private void DoubleAnimationCompleted(object sender, EventArgs e)
        {
            // Because Delay is restored here, each drag step must set _delay to 0 again before
            // animating.
            this.UpdateImage();
            this._delay = Delay;
            if (!this._isDragging) this.OnAnimationCompleted();

            if (this.ExpandCollapseChangedCommand != null)
            {
                this.ExpandCollapseChangedCommand.Execute(this.ExpandCollapseChangedCommandParameter);
            }
        }

        /// <summary>
        /// Update the image based on the current condition
        /// </summary>
        private void UpdateImage()
        {
            // Only shows the current Direction's handle and never hides the others. The expanded
            // and collapsed states use opposite icon keys on the handle's axis; for example,
            // LeftToRight shows RightIcon when expanded and LeftIcon when collapsed.
            switch (this.Direction)
            {
                case Direction.LeftToRight:
                    this.btnLeft.Visibility = Visibility.Visible;
                    this.imgLeft.Content = FindResource(this.IsExpanded ? RightIcon : LeftIcon);
                    break;
                case Direction.RightToLeft:
                    this.btnRight.Visibility = Visibility.Visible;
                    this.imgRight.Content = FindResource(this.IsExpanded ? LeftIcon : RightIcon);
                    break;
                case Direction.TopToBottom:
                    this.btnTop.Visibility = Visibility.Visible;
                    this.imgTop.Content = FindResource(this.IsExpanded ? DownIcon : UpIcon);
                    break;
                case Direction.BottomToTop:
                    this.btnBottom.Visibility = Visibility.Visible;
                    this.imgBottom.Content = FindResource(this.IsExpanded ? UpIcon : DownIcon);
                    break;
            }
        }

        #region Borders drag & drop resizing
        private void OnBorderMouseMove(object sender, MouseEventArgs e)
        {
            if (!this.IsExpanded) return;
            if (e.LeftButton != MouseButtonState.Pressed) return;

            // A TopToBottom or BottomToTop panel is resized along its height.
            bool isVertical = this.Direction == Direction.TopToBottom || this.Direction == Direction.BottomToTop;
            var mousePosition = e.GetPosition(this);
            double delta = isVertical ? mousePosition.Y - this._initialMousePosition.Y : mousePosition.X - this._initialMousePosition.X;

            var neededMove = Math.Abs(delta);
            // Moves below the system drag threshold leave _initialMousePosition unchanged, so they
            // add up. With a threshold of 4, moves of 2 and then 3 pixels give a delta of 5 from
            // the press point, applied as one step.
            if (neededMove < (isVertical ? SystemParameters.MinimumVerticalDragDistance : SystemParameters.MinimumHorizontalDragDistance)) return;

            if (!this._isDragging) this._isDragging = true;

            // Moving the origin makes each later delta cover only the distance since the last
            // applied step.
            this._initialMousePosition = mousePosition;

            // The step starts from the holder's current rendered size, not from ContentSize.
            double from = this.GetActualSize();
            double to = from;

            if (this.IsWidthIncreasing(delta))
            {
                // Growth is capped at half the main window's width (its height for a vertical
                // panel), and a step that would pass the cap is dropped rather than clamped.
                // Example: window 1000, width 480, step 30 gives 510 > 500, so the width stays 480.
                if ((to + neededMove) <= (isVertical ? Application.Current.MainWindow.ActualHeight : Application.Current.MainWindow.ActualWidth) / 2) to = to + neededMove;
            }
            else
            {
                // Likewise, a step that would go below MinWidth (MinHeight) is dropped entirely.
                if ((to - neededMove) >= (isVertical ? this.contentHolder.MinHeight : this.contentHolder.MinWidth)) to = to - neededMove;
            }

            // Zero duration makes the size follow the mouse at once. DoubleAnimationCompleted
            // restores the normal delay. The new size is the one that collapse and expand use.
            this._delay = 0;
            this.ContentSize = to;
            this.Animate(from, to);
        }

        /// <summary>
        /// For LeftToRight, a move from x=100 to x=90 gives a delta of -10, which counts as growth.
        /// For RightToLeft the same move shrinks the panel.
        /// </summary>
        private bool IsWidthIncreasing(double delta)
        {
            // The handle sits on the side facing the content's free edge. Dragging right or down
            // grows a RightToLeft or BottomToTop panel, and dragging left or up grows the others.
            if (this.Direction == Direction.RightToLeft || this.Direction == Direction.BottomToTop) return delta > 0;

            return delta < 0;
        }

        private void OnBorderMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var border = (Border)sender;
            // Capturing the mouse keeps MouseMove arriving at the border while the pointer leaves
            // the thin handle during a drag.
            Mouse.Capture(border);
            // Stored relative to this control, the same reference OnBorderMouseMove uses.
            // _isDragging stays false until the threshold is passed.
            this._initialMousePosition = e.GetPosition(this);

        }

        private void OnBorderMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            // Clearing the flag lets later animation completions raise AnimationCompleted again.
            // Releasing capture returns mouse input to normal hit testing.
            this._isDragging = false;
            Mouse.Capture(null);
        }
        #endregion

        #endregion
    }

}
