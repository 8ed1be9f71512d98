/*
 * Dialog that edits the worklist folder, execution file and arguments in MagicHelper.SettingModel.
 * The boxes start from the shared model. Save builds a fresh SettingModel from the boxes and
 * writes it to the settings file as indented JSON. It swaps the shared model only after that write
 * succeeds. On failure it shows the error and keeps the old settings in memory.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Windows.Forms;
using HBClient.Helpers;
using HBClient.Models;

namespace HBClient.Forms
{
    public partial class SettingsForm : Form
    {
        public SettingsForm()
        {
            InitializeComponent();
            textBox_worklist_folder.Text = MagicHelper.SettingModel.worklist_folder;
            textBox_execution_file.Text = MagicHelper.SettingModel.execution_file;
            textBox_execute_arguments.Text = MagicHelper.SettingModel.execute_arguments;
        }

        private void Button_Save_Click(object sender, EventArgs e)
        {
            // Values are taken as typed, with no trimming and no emptiness check, so blank fields
            // are saved as empty strings.
            var settings = new SettingModel
            {
                worklist_folder = textBox_worklist_folder.Text,
                execution_file = textBox_execution_file.Text,
                execute_arguments = textBox_execute_arguments.Text
            };

            try
            {
                File.WriteAllText(MagicHelper.SettingsFilePath, JsonConvert.SerializeObject(settings, Formatting.Indented));
                // Replacing the reference only after File.WriteAllText returns keeps memory and
                // file in step when the write throws.
                MagicHelper.SettingModel = settings;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Save Settings", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
