/*
 * A named file entry: its filename paired with its content string.
 */
namespace HBClient.Models
{
    public class MyFile
    {
        public string filename { get; set; }
        public string content { get; set; }
    }
}
