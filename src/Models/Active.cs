/*
 * One active HL7 MLLP entry: a description, a host:port remote server and a WebSocket endpoint.
 */
namespace HBClient.Models
{
    public class Active
    {
        public string desc { get; set; }
        public string remote_server { get; set; }
        public string ws_endpoint { get; set; }
    }
}
