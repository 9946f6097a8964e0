/*
 * Downloads a text file with an HTTP GET; the task faults on a network or HTTP error and is
 * cancelled by the token.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace XPool
{
    public class RemoteDownloader : IRemoteDownloader
    {
        private static readonly HttpClient Client = new HttpClient();

        public async Task<string> Download(string filePathEndPoint, CancellationToken token)
        {
            using (var response = await Client.GetAsync(filePathEndPoint, token))
            {
                response.EnsureSuccessStatusCode();
                return await response.Content.ReadAsStringAsync();
            }
        }
    }
}
