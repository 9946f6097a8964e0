/*
 * Awaits a task while registering a callback that runs if the token is cancelled. The method still
 * waits for the task itself, so the callback has to make the task end. A failure after
 * cancellation is rethrown as OperationCanceledException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace GameCode.Utils
{
    public static class TaskUtils
    {
        public static async Task<T> WithCancellation<T>(
            this Task<T> task,
            CancellationToken cancellationToken,
            Action action,
            bool useSynchronizationContext = true)
        {
            using (cancellationToken.Register(action, useSynchronizationContext))
            {
                try
                {
                    return await task;
                }
                catch (Exception ex)
                {
                    if (cancellationToken.IsCancellationRequested)
                        throw new OperationCanceledException(ex.Message, ex, cancellationToken);

                    // A plain rethrow keeps the original exception and stack trace when the token
                    // was not cancelled.
                    throw;
                }
            }
        }
    }
}
