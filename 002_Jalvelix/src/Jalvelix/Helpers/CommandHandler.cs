using System;
using System.Windows.Input;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// A command that runs its action whenever it is executed.
    /// </summary>
    public class CommandHandler : ICommand
    {
        readonly Action _Action;

        public CommandHandler(Action action)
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
            _Action();
        }
    }
}
