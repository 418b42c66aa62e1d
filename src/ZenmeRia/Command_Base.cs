/*
 * Adapts a delegate and an optional predicate to WPF's ICommand, so a view model can bind a
 * control to an action without writing its own command class.
 */
using System;
using System.Windows.Input;

namespace ZenmeRia
{
    class Command_Base : ICommand
    {
        private readonly Action<object> executeAction;
        private readonly Predicate<object> canExecutePredicate;
        /// <summary>
        /// Handlers go straight onto CommandManager.RequerySuggested, so WPF asks CanExecute again
        /// on its own requery passes; this class never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public Command_Base(Action<object> executeAction, Predicate<object> canExecutePredicate)
        {
            this.executeAction = executeAction;
            this.canExecutePredicate = canExecutePredicate;
        }

        public Command_Base(Action<object> executeAction)
            : this(executeAction, null)
        {
        }

        public virtual bool CanExecute(object parameter)
        {
            // With no predicate, as the one-argument constructor gives, the command is enabled for
            // every parameter.
            return this.canExecutePredicate == null || this.canExecutePredicate(parameter);
        }

        public virtual void Execute(object parameter)
        {
            this.executeAction?.Invoke(parameter);
        }
    }

}
