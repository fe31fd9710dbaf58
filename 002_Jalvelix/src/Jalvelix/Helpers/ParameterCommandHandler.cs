using System;
using System.Windows.Input;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// A command that runs its action on the parameter it is executed with.
    /// </summary>
    public class ParameterCommandHandler : ICommand
    {
        readonly Action<object> _Action;

        public ParameterCommandHandler(Action<object> action)
        {
            _Action = action;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _Action(parameter);
        }
    }
}
