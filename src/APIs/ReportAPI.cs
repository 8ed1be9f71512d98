/*
 * Exposes PutAsync, which sends a PUT with no body to reports/{id} through HttpHelper; the id goes
 * into the path exactly as given.
 */
using System.Net.Http;
using System.Threading.Tasks;
using HBClient.Helpers;

namespace HBClient.APIs
{
    public static class ReportAPI
    {
        public static Task<(bool isSuccessful, string content)> PutAsync(string id)
        {
            return HttpHelper.SendAsync(HttpMethod.Put, $"reports/{id}");
        }
    }
}
