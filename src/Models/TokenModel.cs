/*
 * Wraps a single token string so it maps to a JSON object.
 */
namespace HBClient.Models
{
    public class TokenModel
    {
        public string token { get; set; }
    }
}
