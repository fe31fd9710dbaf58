// Stand-in for Xamarin.Forms (not served here): commands that run their action when they are executed.
using System;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public class Command : ICommand
    {
        readonly Action<object> _Execute;

        public Command(Action execute) : this(o => execute())
        {
        }

        public Command(Action<object> execute) => _Execute = execute;

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _Execute(parameter);
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute) : base(o => execute((T)o))
        {
        }
    }
}
