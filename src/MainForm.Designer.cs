namespace HBClient
{
    partial class MainForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label_device_customer_content = new System.Windows.Forms.Label();
            this.label_device_branch_content = new System.Windows.Forms.Label();
            this.label_device_name_content = new System.Windows.Forms.Label();
            this.label_device_id_content = new System.Windows.Forms.Label();
            this.label_device_customer = new System.Windows.Forms.Label();
            this.label_device_branch = new System.Windows.Forms.Label();
            this.label_device_name = new System.Windows.Forms.Label();
            this.label_device_id = new System.Windows.Forms.Label();
            this.button_settings = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.richTextBox_server_message = new System.Windows.Forms.RichTextBox();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button_Register = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(136, 56);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label_device_customer_content);
            this.groupBox1.Controls.Add(this.label_device_branch_content);
            this.groupBox1.Controls.Add(this.label_device_name_content);
            this.groupBox1.Controls.Add(this.label_device_id_content);
            this.groupBox1.Controls.Add(this.label_device_customer);
            this.groupBox1.Controls.Add(this.label_device_branch);
            this.groupBox1.Controls.Add(this.label_device_name);
            this.groupBox1.Controls.Add(this.label_device_id);
            this.groupBox1.Location = new System.Drawing.Point(8, 80);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(384, 168);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = " ◆ Device Infomation";
            // 
            // label_device_customer_content
            // 
            this.label_device_customer_content.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label_device_customer_content.Location = new System.Drawing.Point(96, 96);
            this.label_device_customer_content.Name = "label_device_customer_content";
            this.label_device_customer_content.Size = new System.Drawing.Size(280, 20);
            this.label_device_customer_content.TabIndex = 7;
            this.label_device_customer_content.Text = "---";
            this.label_device_customer_content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_device_branch_content
            // 
            this.label_device_branch_content.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label_device_branch_content.Location = new System.Drawing.Point(96, 128);
            this.label_device_branch_content.Name = "label_device_branch_content";
            this.label_device_branch_content.Size = new System.Drawing.Size(280, 20);
            this.label_device_branch_content.TabIndex = 6;
            this.label_device_branch_content.Text = "---";
            this.label_device_branch_content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_device_name_content
            // 
            this.label_device_name_content.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label_device_name_content.Location = new System.Drawing.Point(96, 64);
            this.label_device_name_content.Name = "label_device_name_content";
            this.label_device_name_content.Size = new System.Drawing.Size(280, 20);
            this.label_device_name_content.TabIndex = 5;
            this.label_device_name_content.Text = "---";
            this.label_device_name_content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_device_id_content
            // 
            this.label_device_id_content.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.label_device_id_content.Location = new System.Drawing.Point(96, 32);
            this.label_device_id_content.Name = "label_device_id_content";
            this.label_device_id_content.Size = new System.Drawing.Size(280, 20);
            this.label_device_id_content.TabIndex = 4;
            this.label_device_id_content.Text = "---";
            this.label_device_id_content.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_device_customer
            // 
            this.label_device_customer.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_device_customer.Location = new System.Drawing.Point(8, 96);
            this.label_device_customer.Name = "label_device_customer";
            this.label_device_customer.Size = new System.Drawing.Size(80, 20);
            this.label_device_customer.TabIndex = 3;
            this.label_device_customer.Text = "Customer";
            this.label_device_customer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_device_branch
            // 
            this.label_device_branch.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_device_branch.Location = new System.Drawing.Point(8, 128);
            this.label_device_branch.Name = "label_device_branch";
            this.label_device_branch.Size = new System.Drawing.Size(80, 20);
            this.label_device_branch.TabIndex = 2;
            this.label_device_branch.Text = "Branch";
            this.label_device_branch.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_device_name
            // 
            this.label_device_name.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_device_name.Location = new System.Drawing.Point(8, 64);
            this.label_device_name.Name = "label_device_name";
            this.label_device_name.Size = new System.Drawing.Size(80, 20);
            this.label_device_name.TabIndex = 1;
            this.label_device_name.Text = "Name";
            this.label_device_name.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_device_id
            // 
            this.label_device_id.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_device_id.Location = new System.Drawing.Point(8, 32);
            this.label_device_id.Name = "label_device_id";
            this.label_device_id.Size = new System.Drawing.Size(80, 20);
            this.label_device_id.TabIndex = 0;
            this.label_device_id.Text = "Id";
            this.label_device_id.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // button_settings
            // 
            this.button_settings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.button_settings.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_settings.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_settings.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.button_settings.Location = new System.Drawing.Point(312, 8);
            this.button_settings.Name = "button_settings";
            this.button_settings.Size = new System.Drawing.Size(79, 40);
            this.button_settings.TabIndex = 9;
            this.button_settings.Text = "Settings";
            this.button_settings.UseVisualStyleBackColor = false;
            this.button_settings.Click += new System.EventHandler(this.Button_settings_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.panel1);
            this.groupBox3.Location = new System.Drawing.Point(8, 256);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(384, 216);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = " ◆ Message ";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.richTextBox_server_message);
            this.panel1.Location = new System.Drawing.Point(8, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(368, 184);
            this.panel1.TabIndex = 0;
            // 
            // richTextBox_server_message
            // 
            this.richTextBox_server_message.BackColor = System.Drawing.Color.White;
            this.richTextBox_server_message.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.richTextBox_server_message.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richTextBox_server_message.Location = new System.Drawing.Point(0, 0);
            this.richTextBox_server_message.Name = "richTextBox_server_message";
            this.richTextBox_server_message.ReadOnly = true;
            this.richTextBox_server_message.Size = new System.Drawing.Size(366, 182);
            this.richTextBox_server_message.TabIndex = 0;
            this.richTextBox_server_message.Text = "";
            this.richTextBox_server_message.TextChanged += new System.EventHandler(this.RichTextBox_server_message_TextChanged);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "PELRILOR Client";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon1_MouseClick);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(95, 26);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(94, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.ExitToolStripMenuItem_Click);
            // 
            // button_Register
            // 
            this.button_Register.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.button_Register.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_Register.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_Register.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.button_Register.Location = new System.Drawing.Point(224, 8);
            this.button_Register.Name = "button_Register";
            this.button_Register.Size = new System.Drawing.Size(80, 40);
            this.button_Register.TabIndex = 11;
            this.button_Register.Text = "Register";
            this.button_Register.UseVisualStyleBackColor = false;
            this.button_Register.Click += new System.EventHandler(this.Button_Register_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(400, 479);
            this.Controls.Add(this.button_Register);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.button_settings);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox1);
            this.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.Opacity = 0.95D;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PELRILOR Client";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_Closing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label_device_customer;
        private System.Windows.Forms.Label label_device_branch;
        private System.Windows.Forms.Label label_device_name;
        private System.Windows.Forms.Label label_device_id;
        private System.Windows.Forms.Label label_device_customer_content;
        private System.Windows.Forms.Label label_device_branch_content;
        private System.Windows.Forms.Label label_device_name_content;
        private System.Windows.Forms.Label label_device_id_content;
        private System.Windows.Forms.Button button_settings;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RichTextBox richTextBox_server_message;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Button button_Register;
    }
}
