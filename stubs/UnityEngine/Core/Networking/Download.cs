/* A download for WWW: file:// addresses are read from disk, http(s) ones handed to HttpClient on a
 * background task with a short timeout (machines here have no internet: a request then ends with an
 * error). The result comes at the start of the next frame, which waits for the request if it must,
 * so runs stay deterministic. */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal sealed class Download
    {
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(5) })
        {
            Timeout = TimeSpan.FromSeconds(10)
        };

        private readonly Task<(byte[], string)> request;

        internal byte[] data = new byte[0];
        internal string error;
        internal bool isDone;

        internal Download(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
            {
                request = Task.FromResult<(byte[], string)>((new byte[0], "<url> malformed"));
            }
            else if (uri.IsFile)
            {
                request = Task.FromResult(Read(uri.LocalPath));
            }
            else if (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
            {
                request = Fetch(uri);
            }
            else
            {
                request = Task.FromResult<(byte[], string)>((new byte[0], "Unsupported protocol"));
            }
            new AsyncOperation(op =>
            {
                (data, error) = request.GetAwaiter().GetResult();
                isDone = true;
                return true;
            });
        }

        private static (byte[], string) Read(string path)
        {
            try
            {
                return (File.ReadAllBytes(path), null);
            }
            catch (Exception)
            {
                return (new byte[0], "Couldn't open file " + path);
            }
        }

        private static async Task<(byte[], string)> Fetch(Uri uri)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(uri).ConfigureAwait(false))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
                }
            }
            catch (TaskCanceledException)
            {
                return (new byte[0], "Request timeout");
            }
            catch (Exception e)
            {
                return (new byte[0], e.GetBaseException().Message);
            }
        }
    }
}
