/*
 * Sends one authenticated request per call and returns whether it succeeded, together with a text
 * payload. The URL is built from the shared api_base, and the token is sent as a Bearer header.
 * Any exception is turned into a failed result that carries the exception message.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace HBClient.Helpers
{
    public static class HttpHelper
    {
        public static async Task<(bool isSuccessful, string content)> SendAsync(HttpMethod method, string path)
        {
            try
            {
                using (var client = new HttpClient())
                using (var request = new HttpRequestMessage(method, $"{MagicHelper.ConfigModel.api_base}/{path}"))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", MagicHelper.ConfigModel.token);
                    var response = await client.SendAsync(request);
                    var content = await response.Content.ReadAsStringAsync();
                    // A non-2xx status still returns the response body, paired with false, so
                    // callers can show the server's message.
                    return (response.IsSuccessStatusCode, content);
                }
            }
            catch (Exception ex)
            {
                // Network failures, bad URLs and similar errors never reach the caller; they come
                // back as (false, message).
                return (false, ex.Message);
            }
        }
    }
}
