/*
 * Tests that DeviceAPI and ReportAPI return false with readable text when the server rejects a
 * token or id, or when the host cannot be reached.
 */
using System.Threading.Tasks;
using HBClient.APIs;
using HBClient.Helpers;
using Xunit;

namespace HBClient.Tests
{
    // Below the message boxes of MainForm: what the APIs hand it when the server refuses or cannot be reached.
    [Collection("App")]
    public class ApiTests
    {
        /// <summary>
        /// Taking the fixture makes xUnit start the server and the program before these tests run;
        /// nothing is kept from it.
        /// </summary>
        public ApiTests(AppFixture app) { }

        [Fact]
        public async Task DeviceAPI_RefusedTokenGivesTheServersAnswer()
        {
            // MagicHelper is static and shared by the whole collection, so the token is saved and
            // restored in finally to keep later tests unaffected.
            var token = MagicHelper.ConfigModel.token;
            MagicHelper.ConfigModel.token = "no-such-token";
            try
            {
                var (isSuccessful, content) = await DeviceAPI.GetAsync();
                Assert.False(isSuccessful);
                // The server's error body passes through unchanged because HttpHelper returns
                // content even on failure.
                Assert.Contains("Unknown device token", content);
            }
            finally
            {
                MagicHelper.ConfigModel.token = token;
            }
        }

        [Fact]
        public async Task ReportAPI_UnknownIdIsRefused()
        {
            // The id becomes the path reports/no-such-id.
            var (isSuccessful, content) = await ReportAPI.PutAsync("no-such-id");
            Assert.False(isSuccessful);
            Assert.Contains("No worklist no-such-id", content);
        }

        [Fact]
        public async Task DeviceAPI_UnreachableServerGivesTheErrorsMessage()
        {
            var apiBase = MagicHelper.ConfigModel.api_base;
            // The test expects the request to fail, so HttpHelper's catch returns the exception
            // message, which must be non-empty.
            MagicHelper.ConfigModel.api_base = "http://127.0.0.1:1";
            try
            {
                var (isSuccessful, content) = await DeviceAPI.GetAsync();
                Assert.False(isSuccessful);
                Assert.False(string.IsNullOrEmpty(content));
            }
            finally
            {
                MagicHelper.ConfigModel.api_base = apiBase;
            }
        }
    }
}
