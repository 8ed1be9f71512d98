/*
 * Dialog for the connection settings held in the shared MagicHelper.ConfigModel. The constructor
 * fills the three boxes from that model. OK requires all three fields to be non-blank, copies the
 * trimmed values back into the model and writes the whole model to the config file as indented
 * JSON. A successful write closes the dialog with OK. A failed write shows the error and leaves
 * the dialog open. Cancel closes it through the DialogResult set in the designer.
 */
using Newtonsoft.Json;
using System;
using System.IO;
using System.Windows.Forms;
using HBClient.Helpers;

namespace HBClient.Forms
{
    public partial class RegisterForm : Form
    {
        public RegisterForm()
        {
            InitializeComponent();
            // A null value in the model shows as an empty box.
            textBox_api_base.Text = MagicHelper.ConfigModel.api_base;
            textBox_socket_base.Text = MagicHelper.ConfigModel.socket_base;
            textBox_token.Text = MagicHelper.ConfigModel.token;
        }

        private void Button_OK_Click(object sender, EventArgs e)
        {
            // Text made only of spaces counts as empty; the early return keeps the dialog open
            // with nothing changed.
            if (string.IsNullOrWhiteSpace(textBox_api_base.Text)
                || string.IsNullOrWhiteSpace(textBox_socket_base.Text)
                || string.IsNullOrWhiteSpace(textBox_token.Text))
            {
                MessageBox.Show("Please fill in API Base, Socket Base and Token.", "Register", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            try
            {
                // The shared model is changed before the write, so after a failed write memory
                // holds the new values while the file still holds the old ones.
                MagicHelper.ConfigModel.api_base = textBox_api_base.Text.Trim();
                MagicHelper.ConfigModel.socket_base = textBox_socket_base.Text.Trim();
                MagicHelper.ConfigModel.token = textBox_token.Text.Trim();
                // Serializing the whole model keeps hl7_mllp and any other loaded fields in the
                // file alongside the edited three.
                File.WriteAllText(MagicHelper.ConfigFilePath, JsonConvert.SerializeObject(MagicHelper.ConfigModel, Formatting.Indented));
                // Setting DialogResult on a modal form closes it and hands OK back to the caller
                // of ShowDialog.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Register", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
