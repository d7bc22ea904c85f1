namespace HighLoader
{
    partial class frm_login
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbl_user = new System.Windows.Forms.Label();
            this.tb_user = new System.Windows.Forms.TextBox();
            this.lbl_pass = new System.Windows.Forms.Label();
            this.tb_pass = new System.Windows.Forms.TextBox();
            this.cb_savelogin = new System.Windows.Forms.CheckBox();
            this.btn_login = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_user
            // 
            this.lbl_user.AutoSize = true;
            this.lbl_user.Location = new System.Drawing.Point(12, 15);
            this.lbl_user.Name = "lbl_user";
            this.lbl_user.Size = new System.Drawing.Size(78, 13);
            this.lbl_user.TabIndex = 0;
            this.lbl_user.Text = "Benutzername:";
            // 
            // tb_user
            // 
            this.tb_user.Location = new System.Drawing.Point(100, 12);
            this.tb_user.Name = "tb_user";
            this.tb_user.Size = new System.Drawing.Size(170, 20);
            this.tb_user.TabIndex = 1;
            // 
            // lbl_pass
            // 
            this.lbl_pass.AutoSize = true;
            this.lbl_pass.Location = new System.Drawing.Point(12, 41);
            this.lbl_pass.Name = "lbl_pass";
            this.lbl_pass.Size = new System.Drawing.Size(53, 13);
            this.lbl_pass.TabIndex = 2;
            this.lbl_pass.Text = "Passwort:";
            // 
            // tb_pass
            // 
            this.tb_pass.Location = new System.Drawing.Point(100, 38);
            this.tb_pass.Name = "tb_pass";
            this.tb_pass.PasswordChar = '*';
            this.tb_pass.Size = new System.Drawing.Size(170, 20);
            this.tb_pass.TabIndex = 3;
            // 
            // cb_savelogin
            // 
            this.cb_savelogin.AutoSize = true;
            this.cb_savelogin.Location = new System.Drawing.Point(100, 64);
            this.cb_savelogin.Name = "cb_savelogin";
            this.cb_savelogin.Size = new System.Drawing.Size(103, 17);
            this.cb_savelogin.TabIndex = 4;
            this.cb_savelogin.Text = "Login speichern";
            this.cb_savelogin.UseVisualStyleBackColor = true;
            // 
            // btn_login
            // 
            this.btn_login.Location = new System.Drawing.Point(195, 87);
            this.btn_login.Name = "btn_login";
            this.btn_login.Size = new System.Drawing.Size(75, 23);
            this.btn_login.TabIndex = 5;
            this.btn_login.Text = "Login";
            this.btn_login.UseVisualStyleBackColor = true;
            this.btn_login.Click += new System.EventHandler(this.btn_login_Click);
            // 
            // frm_login
            // 
            this.AcceptButton = this.btn_login;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 122);
            this.Controls.Add(this.btn_login);
            this.Controls.Add(this.cb_savelogin);
            this.Controls.Add(this.tb_pass);
            this.Controls.Add(this.lbl_pass);
            this.Controls.Add(this.tb_user);
            this.Controls.Add(this.lbl_user);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm_login";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Login";
            this.VisibleChanged += new System.EventHandler(this.frm_login_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_user;
        private System.Windows.Forms.TextBox tb_user;
        private System.Windows.Forms.Label lbl_pass;
        private System.Windows.Forms.TextBox tb_pass;
        private System.Windows.Forms.CheckBox cb_savelogin;
        private System.Windows.Forms.Button btn_login;
    }
}
