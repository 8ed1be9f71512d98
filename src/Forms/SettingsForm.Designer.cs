namespace HBClient.Forms
{
    partial class SettingsForm
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置 Managed 資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label_worklist_folder = new System.Windows.Forms.Label();
            this.label_execution_file = new System.Windows.Forms.Label();
            this.label_execute_arguments = new System.Windows.Forms.Label();
            this.textBox_worklist_folder = new System.Windows.Forms.TextBox();
            this.textBox_execution_file = new System.Windows.Forms.TextBox();
            this.textBox_execute_arguments = new System.Windows.Forms.TextBox();
            this.button_Save = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_worklist_folder
            // 
            this.label_worklist_folder.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_worklist_folder.Location = new System.Drawing.Point(8, 16);
            this.label_worklist_folder.Name = "label_worklist_folder";
            this.label_worklist_folder.Size = new System.Drawing.Size(128, 24);
            this.label_worklist_folder.TabIndex = 0;
            this.label_worklist_folder.Text = "Worklist Folder";
            this.label_worklist_folder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_execution_file
            // 
            this.label_execution_file.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_execution_file.Location = new System.Drawing.Point(8, 56);
            this.label_execution_file.Name = "label_execution_file";
            this.label_execution_file.Size = new System.Drawing.Size(128, 24);
            this.label_execution_file.TabIndex = 2;
            this.label_execution_file.Text = "Execution File";
            this.label_execution_file.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_execute_arguments
            // 
            this.label_execute_arguments.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_execute_arguments.Location = new System.Drawing.Point(8, 96);
            this.label_execute_arguments.Name = "label_execute_arguments";
            this.label_execute_arguments.Size = new System.Drawing.Size(128, 24);
            this.label_execute_arguments.TabIndex = 4;
            this.label_execute_arguments.Text = "Arguments";
            this.label_execute_arguments.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox_worklist_folder
            // 
            this.textBox_worklist_folder.Location = new System.Drawing.Point(144, 16);
            this.textBox_worklist_folder.Name = "textBox_worklist_folder";
            this.textBox_worklist_folder.Size = new System.Drawing.Size(248, 24);
            this.textBox_worklist_folder.TabIndex = 1;
            // 
            // textBox_execution_file
            // 
            this.textBox_execution_file.Location = new System.Drawing.Point(144, 56);
            this.textBox_execution_file.Name = "textBox_execution_file";
            this.textBox_execution_file.Size = new System.Drawing.Size(248, 24);
            this.textBox_execution_file.TabIndex = 3;
            // 
            // textBox_execute_arguments
            // 
            this.textBox_execute_arguments.Location = new System.Drawing.Point(144, 96);
            this.textBox_execute_arguments.Name = "textBox_execute_arguments";
            this.textBox_execute_arguments.Size = new System.Drawing.Size(248, 24);
            this.textBox_execute_arguments.TabIndex = 5;
            // 
            // button_Save
            // 
            this.button_Save.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.button_Save.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_Save.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Save.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.button_Save.Location = new System.Drawing.Point(224, 136);
            this.button_Save.Name = "button_Save";
            this.button_Save.Size = new System.Drawing.Size(80, 40);
            this.button_Save.TabIndex = 6;
            this.button_Save.Text = "Save";
            this.button_Save.UseVisualStyleBackColor = false;
            this.button_Save.Click += new System.EventHandler(this.Button_Save_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.button_Cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Cancel.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.button_Cancel.Location = new System.Drawing.Point(312, 136);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(80, 40);
            this.button_Cancel.TabIndex = 7;
            this.button_Cancel.Text = "Cancel";
            this.button_Cancel.UseVisualStyleBackColor = false;
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.button_Save;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(400, 184);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_Save);
            this.Controls.Add(this.textBox_execute_arguments);
            this.Controls.Add(this.textBox_execution_file);
            this.Controls.Add(this.textBox_worklist_folder);
            this.Controls.Add(this.label_execute_arguments);
            this.Controls.Add(this.label_execution_file);
            this.Controls.Add(this.label_worklist_folder);
            this.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_worklist_folder;
        private System.Windows.Forms.Label label_execution_file;
        private System.Windows.Forms.Label label_execute_arguments;
        private System.Windows.Forms.TextBox textBox_worklist_folder;
        private System.Windows.Forms.TextBox textBox_execution_file;
        private System.Windows.Forms.TextBox textBox_execute_arguments;
        private System.Windows.Forms.Button button_Save;
        private System.Windows.Forms.Button button_Cancel;
    }
}
