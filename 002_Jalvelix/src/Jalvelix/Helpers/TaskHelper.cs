using System;
using System.Threading.Tasks;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// Runs the view models' work that nothing waits for.
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// Starts the work and lets it finish on its own; what goes wrong in it stays in it.
        /// </summary>
        public static async void RunAndForget(Func<Task> work)
        {
            try
            {
                await work();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the work and hands what goes wrong in it to the handler given.
        /// </summary>
        public static async void SafeThrow(Func<Task> work, Action<Exception> onException)
        {
            try
            {
                await work();
            }
            catch (Exception exception)
            {
                onException(exception);
            }
        }
    }
}
