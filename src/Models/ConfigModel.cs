/*
 * Connection config: API base, socket base, token and the HL7 MLLP entry lists.
 */
namespace HBClient.Models
{
    public class ConfigModel
    {
        public string api_base { get; set; }
        public string socket_base { get; set; }
        public string token { get; set; }
        public Hl7MllpModel hl7_mllp { get; set; }
    }
}
