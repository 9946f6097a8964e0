/*
 * Waits the given number of seconds without blocking, then resumes on the caller's synchronization
 * context, such as Unity's main thread.
 */
using System.Threading.Tasks;

namespace Xpool.Utils
{
    public static class GameTimer
    {
        public static async Task Wait(double seconds)
        {
            await Task.Delay(System.TimeSpan.FromSeconds(seconds)).ConfigureAwait(continueOnCapturedContext: true);
        }
    }
}
