/*
 * Lets a command react to selection changes on a WPF Selector: each time the selection changes,
 * the command runs with the selector's SelectedValue. Setting the attached property subscribes one
 * shared static handler and clearing it unsubscribes, and the handler reads the command back from
 * the element when the event fires.
 */
namespace MefBasic.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    public class SelectionBehavior
    {
        // Using a DependencyProperty as the backing store. This enables animation, styling, binding, etc...
        public static DependencyProperty SelectionChangedProperty =
            DependencyProperty.RegisterAttached("SelectionChanged",
                typeof(ICommand),
                typeof(SelectionBehavior),
            new UIPropertyMetadata(OnPropertyChanged));

        public static void SetSelectionChanged(DependencyObject target, ICommand value)
        {
            target.SetValue(SelectionChangedProperty, value);
        }


        private static void OnPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            Selector selector = target as Selector;
            if (selector == null)
                throw new InvalidOperationException("This behavior can be attached to Selector item only.");

            // The subscription changes only when going from no command to a command, or back to
            // none. Replacing one command with another keeps a single handler, which picks up the
            // new command at event time.
            if (e.NewValue != null && e.OldValue == null)
            {
                selector.SelectionChanged += SelectionChanged;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                selector.SelectionChanged -= SelectionChanged;
            }
        }

        static void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UIElement element = (UIElement)sender;
            ICommand command = (ICommand)element.GetValue(SelectionChangedProperty);
            command.Execute(((Selector)sender).SelectedValue);
        }
    }
}
