/*
 * NSOperation that saves a list of DocumentItem objects to iCloud through the resolved
 * ISupportingDocumentCloudKit service. Main starts the save on the thread pool and returns at
 * once. When the save ends, BeginTaskCompleted is raised with the background task identifier given
 * at construction. A failed save sets IsFaulted rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CloudKit;
using Foundation;
using UIKit;
using Jalvelix.iOS;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Services;

namespace Jalvelix.iOS
{
    public class BackgroundTaskOperation : NSOperation
    {
        public string DatabaseSunscriptionId { get; set; }

        public event EventHandler<CompletedTaskEventArgs> BeginTaskCompleted;

        CancellationTokenSource cancellationTokenSource;

        public BackgroundTaskOperation()
        {
            // Both constructors create the token source, since the three-argument one chains to
            // this one.
            cancellationTokenSource = new CancellationTokenSource();
        }

        public void CancelOperations() => cancellationTokenSource.Cancel();

        public void StartTask(nint taskIdentifier, Task task)
        {
            // Runs on a thread-pool thread, so BeginTaskCompleted handlers are not called on the
            // main thread.
            _ = Task.Run(async () =>
            {
                await task;
                // Raised after success and after failure alike, because SaveAsync catches every
                // exception.
                BeginTaskCompleted?.Invoke(this, new CompletedTaskEventArgs(taskIdentifier));
            });
        }

        #region The documents' save

        readonly CKContainer _Container;
        readonly nint _TaskIdentifier;
        readonly List<DocumentItem> _Items;

        /// <summary>
        /// The operation that saves the documents to iCloud in the background task given.
        /// </summary>
        public BackgroundTaskOperation(CKContainer container, nint taskIdentifier, List<DocumentItem> items) : this()
        {
            _Container = container;
            _TaskIdentifier = taskIdentifier;
            _Items = items;
        }

        /// <summary>
        /// Whether the save failed.
        /// </summary>
        public bool IsFaulted { get; private set; }

        public override void Main()
        {
            StartTask(_TaskIdentifier, SaveAsync());
        }

        async Task SaveAsync()
        {
            try
            {
                // Any exception from the service is caught and only recorded in IsFaulted;
                // listeners must check it.
                await ServiceContainer.Resolve<ISupportingDocumentCloudKit>().SaveDocumentsAsync(_Items);
            }
            catch (Exception)
            {
                IsFaulted = true;
            }
        }

        #endregion
    }
}
