using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalvelix.Models;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// The command of a row: it runs its action, on the shop whose row is tapped where it takes one.
    /// </summary>
    public class TapCommand : ICommand
    {
        readonly Func<ShopItem, Task> _Action;

        public TapCommand(Func<ShopItem, Task> action)
        {
            _Action = action;
        }

        public TapCommand(Func<Task> action) : this(shop => action())
        {
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public async void Execute(object parameter)
        {
            await _Action(parameter as ShopItem);
        }
    }
}
