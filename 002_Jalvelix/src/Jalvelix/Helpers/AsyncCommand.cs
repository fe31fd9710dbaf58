using System;
using System.Threading.Tasks;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// A command that runs a task (Refractored.MvvmHelpers' AsyncCommand).
    /// </summary>
    public class AsyncCommand : MvvmHelpers.Commands.AsyncCommand
    {
        public AsyncCommand(Func<Task> execute) : base(execute)
        {
        }
    }

    /// <summary>
    /// A command that runs a task on its parameter (Refractored.MvvmHelpers' AsyncCommand).
    /// </summary>
    public class AsyncCommand<T> : MvvmHelpers.Commands.AsyncCommand<T>
    {
        public AsyncCommand(Func<T, Task> execute) : base(execute)
        {
        }
    }
}
