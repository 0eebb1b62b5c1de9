using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZALBEFEN.Addins.WindowsWordAddin
{
    /// <summary>
    /// Runs an async call to its end from synchronous code. The call runs on the thread pool, so
    /// blocking the UI thread on it cannot deadlock on the UI's synchronization context.
    /// </summary>
    internal static class AsyncHelper
    {
        private static readonly TaskFactory taskFactory = new TaskFactory(CancellationToken.None, TaskCreationOptions.None, TaskContinuationOptions.None, TaskScheduler.Default);

        public static TResult RunSync<TResult>(Func<Task<TResult>> func)
        {
            return taskFactory.StartNew(func).Unwrap().GetAwaiter().GetResult();
        }
    }
}
