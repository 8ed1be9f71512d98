/*
 * Groups the active and passive HL7 MLLP entry lists kept inside ConfigModel.
 */
using System.Collections.Generic;

namespace HBClient.Models
{
    public class Hl7MllpModel
    {
        public List<Active> active { get; set; }
        public List<Passive> passive { get; set; }
    }
}
