using System;
using System.Threading;
using System.Threading.Tasks;
using CloudKit;
using UIKit;
using Jalvelix.iOS;

namespace Jalvelix.iOS
{
    public class BackgroundTaskOperation
    {
        public string DatabaseSunscriptionId { get; set; }

        public event EventHandler<CompletedTaskEventArgs> BeginTaskCompleted;

        CancellationTokenSource cancellationTokenSource;

        public BackgroundTaskOperation()
        {
            cancellationTokenSource = new CancellationTokenSource();
        }

        public void CancelOperations() => cancellationTokenSource.Cancel();

        public void StartTask(nint taskIdentifier, Task task)
        {
            _ = Task.Run(async () =>
            {
                await task;
                BeginTaskCompleted?.Invoke(this, new CompletedTaskEventArgs(taskIdentifier));
            });
        }
    }
}
