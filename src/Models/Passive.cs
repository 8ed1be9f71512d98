/*
 * One passive entry: a description, a listen port as text and a WebSocket endpoint.
 */
namespace HBClient.Models
{
    public class Passive
    {
        public string desc { get; set; }
        public string listen_port { get; set; }
        public string ws_endpoint { get; set; }
    }
}
