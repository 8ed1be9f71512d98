/*
 * Exposes GetAsync, which sends a GET for the device path through HttpHelper and returns its
 * success flag and body.
 */
using System.Net.Http;
using System.Threading.Tasks;
using HBClient.Helpers;

namespace HBClient.APIs
{
    public static class DeviceAPI
    {
        public static Task<(bool isSuccessful, string content)> GetAsync()
        {
            return HttpHelper.SendAsync(HttpMethod.Get, "device");
        }
    }
}
