namespace HBClient.Forms
{
    partial class RegisterForm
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
            this.label_api_base = new System.Windows.Forms.Label();
            this.label_socket_base = new System.Windows.Forms.Label();
            this.label_token = new System.Windows.Forms.Label();
            this.textBox_api_base = new System.Windows.Forms.TextBox();
            this.textBox_socket_base = new System.Windows.Forms.TextBox();
            this.textBox_token = new System.Windows.Forms.TextBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label_api_base
            // 
            this.label_api_base.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_api_base.Location = new System.Drawing.Point(8, 16);
            this.label_api_base.Name = "label_api_base";
            this.label_api_base.Size = new System.Drawing.Size(104, 24);
            this.label_api_base.TabIndex = 0;
            this.label_api_base.Text = "API Base";
            this.label_api_base.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_socket_base
            // 
            this.label_socket_base.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_socket_base.Location = new System.Drawing.Point(8, 56);
            this.label_socket_base.Name = "label_socket_base";
            this.label_socket_base.Size = new System.Drawing.Size(104, 24);
            this.label_socket_base.TabIndex = 2;
            this.label_socket_base.Text = "Socket Base";
            this.label_socket_base.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label_token
            // 
            this.label_token.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label_token.Location = new System.Drawing.Point(8, 96);
            this.label_token.Name = "label_token";
            this.label_token.Size = new System.Drawing.Size(104, 24);
            this.label_token.TabIndex = 4;
            this.label_token.Text = "Token";
            this.label_token.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox_api_base
            // 
            this.textBox_api_base.Location = new System.Drawing.Point(120, 16);
            this.textBox_api_base.Name = "textBox_api_base";
            this.textBox_api_base.Size = new System.Drawing.Size(272, 24);
            this.textBox_api_base.TabIndex = 1;
            // 
            // textBox_socket_base
            // 
            this.textBox_socket_base.Location = new System.Drawing.Point(120, 56);
            this.textBox_socket_base.Name = "textBox_socket_base";
            this.textBox_socket_base.Size = new System.Drawing.Size(272, 24);
            this.textBox_socket_base.TabIndex = 3;
            // 
            // textBox_token
            // 
            this.textBox_token.Location = new System.Drawing.Point(120, 96);
            this.textBox_token.Name = "textBox_token";
            this.textBox_token.Size = new System.Drawing.Size(272, 24);
            this.textBox_token.TabIndex = 5;
            // 
            // button_OK
            // 
            this.button_OK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(238)))), ((int)(((byte)(250)))), ((int)(((byte)(251)))));
            this.button_OK.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button_OK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.button_OK.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.button_OK.Location = new System.Drawing.Point(224, 136);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(80, 40);
            this.button_OK.TabIndex = 6;
            this.button_OK.Text = "OK";
            this.button_OK.UseVisualStyleBackColor = false;
            this.button_OK.Click += new System.EventHandler(this.Button_OK_Click);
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
            // RegisterForm
            // 
            this.AcceptButton = this.button_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(400, 184);
            this.Controls.Add(this.button_Cancel);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.textBox_token);
            this.Controls.Add(this.textBox_socket_base);
            this.Controls.Add(this.textBox_api_base);
            this.Controls.Add(this.label_token);
            this.Controls.Add(this.label_socket_base);
            this.Controls.Add(this.label_api_base);
            this.Font = new System.Drawing.Font("微軟正黑體", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegisterForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Register";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label_api_base;
        private System.Windows.Forms.Label label_socket_base;
        private System.Windows.Forms.Label label_token;
        private System.Windows.Forms.TextBox textBox_api_base;
        private System.Windows.Forms.TextBox textBox_socket_base;
        private System.Windows.Forms.TextBox textBox_token;
        private System.Windows.Forms.Button button_OK;
        private System.Windows.Forms.Button button_Cancel;
    }
}
