/*
 * Pairs a creation time with a content string; MagicHelper holds one.
 */
using System;

namespace HBClient.Models
{
    public class WorklistPingResult
    {
        public DateTime created_at { get; set; }
        public string content { get; set; }
    }
}
