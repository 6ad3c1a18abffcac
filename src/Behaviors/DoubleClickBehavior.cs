/*
 * Attached properties that turn a control's mouse double-click into an ICommand call. Setting
 * Command hooks MouseDoubleClick on the control. One static handler then reads Command and
 * CommandParameter from the clicked control each time the event fires.
 */
namespace MefBasic.Behaviors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    public class DoubleClickBehavior
    {
        private const string CommandName = "Command";
        public static DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command",
                                           typeof(ICommand), typeof(DoubleClickBehavior), new UIPropertyMetadata(OnPropertyChanged));
        public static void SetCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(CommandProperty, value);
        }
        private const string CommandParameterName = "CommandParameter";
        public static DependencyProperty CommandParameterProperty = DependencyProperty.RegisterAttached("CommandParameter",	typeof(object),
                                            typeof(DoubleClickBehavior), new UIPropertyMetadata(OnPropertyChanged));
        public static void SetCommandParameter(DependencyObject target, object value)
        {
            target.SetValue(CommandParameterProperty, value);
        }
        /// <summary>
        /// Both properties share this callback, so a target that is not a Control throws, even when
        /// only CommandParameter is set. A CommandParameter change matches no case and does
        /// nothing, because the handler reads the parameter fresh on each double-click.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            var element = target as Control;
            if (element == null)
            {
                throw new InvalidOperationException("This behavior can be attached to Control item only.");
            }

            switch (e.Property.Name)
            {
                case CommandName:
                    SubscribeOrUnsubscribeEvent(element, e);
                    break;
            }
        }

        private static void SubscribeOrUnsubscribeEvent(Control element, DependencyPropertyChangedEventArgs e)
        {
            // The handler is added only on a change from null to non-null and removed only on the
            // reverse. Replacing one command with another therefore keeps exactly one
            // subscription.
            if (e.NewValue != null && e.OldValue == null)
            {
                element.MouseDoubleClick += HandleEvent;
            }
            else if (e.NewValue == null && e.OldValue != null)
            {
                element.MouseDoubleClick -= HandleEvent;
            }
        }

        private static void HandleEvent(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // One static handler serves every control, so all state comes from the sender. Execute
            // receives whatever parameter is set, or null if none was set.
            var element = (Control)sender;
            var command = (ICommand)element.GetValue(CommandProperty);
            var commandParameter = element.GetValue(CommandParameterProperty);
            command.Execute(commandParameter);
        }
    }
}
