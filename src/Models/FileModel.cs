/*
 * Record with an id, a creation time and a list of MyFile entries.
 */
using System;
using System.Collections.Generic;

namespace HBClient.Models
{
    public class FileModel
    {
        public string id { get; set; }
        public DateTime created_at { get; set; }
        public List<MyFile> files { get; set; }
    }
}
