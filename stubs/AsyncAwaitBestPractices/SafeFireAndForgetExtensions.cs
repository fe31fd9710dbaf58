// Stand-in for AsyncAwaitBestPractices (not served here): runs a task without awaiting it; an exception of
// the task goes to the handler given.
using System;
using System.Threading.Tasks;

namespace AsyncAwaitBestPractices
{
    public static class SafeFireAndForgetExtensions
    {
        public static async void SafeFireAndForget(this Task task, Action<Exception> onException = null)
        {
            try
            {
                await task;
            }
            catch (Exception exception) when (onException != null)
            {
                onException(exception);
            }
        }
    }
}
