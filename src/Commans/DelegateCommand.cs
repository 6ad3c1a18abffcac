namespace MefBasic.Commans
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// The common command implementation by delegating relevant methods.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        /// <summary>
        /// The delegated method to invoke when the CanExecute is invoked.
        /// </summary>
        protected Func<object, bool> CanExecuteDelegate;

        /// <summary>
        /// The delegated method to invoke when the Execute is invoked.
        /// </summary>
        protected Action<object> ExecuteDelegate;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="executeDelegate">The delegated execution method.</param>
        public DelegateCommand(Action<object> executeDelegate)
            : this(executeDelegate, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="executeDelegate">The delegated execution method.</param>
        /// <param name="canExecuteDelegate">The delegated verification method.</param>
        public DelegateCommand(Action<object> executeDelegate, Func<object, bool> canExecuteDelegate)
        {
            // Either delegate may be null. A null execute delegate makes Execute do nothing.
            CanExecuteDelegate = canExecuteDelegate;
            ExecuteDelegate = executeDelegate;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        protected DelegateCommand()
        {
        }

        /// <summary>
        /// Tells whether the command can be executed.
        /// </summary>
        /// <param name="parameter">The associated parameter to be used in the delegated handler.</param>
        /// <returns>True or false indicates whether the Execute should be invoked.</returns>
        public bool CanExecute(object parameter)
        {
            // With no verification delegate, the command is always executable.
            return CanExecuteDelegate == null || CanExecuteDelegate(parameter);
        }

        /// <summary>
        /// Occurs when the result of CanExecute may have changed.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Invokes the associated action.
        /// </summary>
        /// <param name="parameter">The associated parameter to be used in the delegated handler.</param>
        public void Execute(object parameter)
        {
            // The protected constructor leaves both delegates null until a derived class assigns
            // them, so this guard is needed.
            if (ExecuteDelegate == null) return;
            ExecuteDelegate(parameter);
        }

        /// <summary>
        /// Raises the CanExecute changed event.
        /// </summary>
        public virtual void RaiseCanExecuteChanged()
        {
            // The handler is copied first so that an unsubscribe between the check and the call
            // cannot cause a null invocation. Bound controls recheck CanExecute only when this
            // method is called, because the event is not tied to CommandManager.
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
