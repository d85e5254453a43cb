using System;
using System.Windows.Input;

namespace VelriBex.Core.Infrastructure
{
    /// <summary>
    /// Command that runs its action whatever argument it is given.
    /// </summary>
    public class CustomCommand : ICommand
    {
        private readonly Action _action;

        public CustomCommand(Action action)
        {
            _action = action;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            _action();
        }
    }

    /// <summary>
    /// Command that passes its argument to the action. A null argument is ignored: ListViewEx
    /// executes its command a second time with null when it clears the selection after a tap.
    /// </summary>
    public class CustomCommand<T> : ICommand
    {
        private readonly Action<T> _action;

        public CustomCommand(Action<T> action)
        {
            _action = action;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            if (parameter == null)
            {
                return;
            }
            _action((T)parameter);
        }
    }
}
