/*
 * Local settings: worklist folder, execution file path and its argument string.
 */
namespace HBClient.Models
{
    public class SettingModel
    {
        public string worklist_folder { get; set; }
        public string execution_file { get; set; }
        public string execute_arguments { get; set; }
    }
}
