/*
 * Downloads an endpoint's content as a string, cancellable through a token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace XPool
{
    public interface IRemoteDownloader
    {
        Task<string> Download(string filePathEndPoint, CancellationToken token);
    }
}
