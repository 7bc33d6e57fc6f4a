// Stand-in for Prism (not served here): ICommand over a delegate, always executable.
using System;
using System.Globalization;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action _execute;

        public DelegateCommand(Action execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        event EventHandler ICommand.CanExecuteChanged { add { } remove { } }

        public void Execute() => _execute();

        /// <summary>
        /// This always returns true and CanExecuteChanged drops its handlers, whereas Prism's
        /// DelegateCommand can take a canExecute delegate and raises CanExecuteChanged.
        /// </summary>
        bool ICommand.CanExecute(object parameter) => true;

        void ICommand.Execute(object parameter) => Execute();
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> _execute;

        public DelegateCommand(Action<T> execute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        }

        event EventHandler ICommand.CanExecuteChanged { add { } remove { } }

        public void Execute(T parameter) => _execute(parameter);

        bool ICommand.CanExecute(object parameter) => true;

        // A bound parameter may arrive as another type (e.g. the string "3" for an int).
        void ICommand.Execute(object parameter)
        {
            if (parameter == null || parameter is T)
            {
                Execute(parameter == null ? default : (T)parameter);
                return;
            }
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            Execute((T)Convert.ChangeType(parameter, type, CultureInfo.InvariantCulture));
        }
    }
}
