/*
 * Device record of four strings: id, name, customer and branch.
 */
namespace HBClient.Models
{
    public class DeviceModel
    {
        public string id { get; set; }
        public string name { get; set; }
        public string customer { get; set; }
        public string branch { get; set; }
    }
}
