namespace HighLoader
{
    partial class frm_main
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_main));
            this.button_container = new System.Windows.Forms.Button();
            this.downloadlinks = new System.Windows.Forms.DataGridView();
            this.btc_startstop = new System.Windows.Forms.Button();
            this.generatelinks = new System.ComponentModel.BackgroundWorker();
            this.nummaxdownloads = new System.Windows.Forms.NumericUpDown();
            this.lbl_maxdownloads = new System.Windows.Forms.Label();
            this.lbl_dl = new System.Windows.Forms.Label();
            this.tb_dlpfad = new System.Windows.Forms.TextBox();
            this.btn_dlpfad = new System.Windows.Forms.Button();
            this.lbl_bandbreite = new System.Windows.Forms.Label();
            this.btn_logout = new System.Windows.Forms.Button();
            this.add_list = new System.Windows.Forms.Button();
            this.cb_cnl = new System.Windows.Forms.CheckBox();
            this.downloadcontext = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dc_delete = new System.Windows.Forms.ToolStripTextBox();
            this.generatelinks2 = new System.ComponentModel.BackgroundWorker();
            this.generatelinks3 = new System.ComponentModel.BackgroundWorker();
            this.checkdl = new System.Windows.Forms.Timer(this.components);
            this.filename = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.groesse = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Geschwindigkeit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ext_link = new System.Windows.Forms.DataGridViewLinkColumn();
            this.int_link = new System.Windows.Forms.DataGridViewLinkColumn();
            this.dl_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.innermessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.regexrarname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.entpackt = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sleep = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Cache = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Retry = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.downloadlinks)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nummaxdownloads)).BeginInit();
            this.downloadcontext.SuspendLayout();
            this.SuspendLayout();
            // 
            // button_container
            // 
            this.button_container.Location = new System.Drawing.Point(721, 12);
            this.button_container.Name = "button_container";
            this.button_container.Size = new System.Drawing.Size(136, 40);
            this.button_container.TabIndex = 10;
            this.button_container.Text = "Container hinzufügen\r\n(DLC, RSDF, CCF, TXT)";
            this.button_container.UseVisualStyleBackColor = true;
            this.button_container.Click += new System.EventHandler(this.buttonContainer_Click);
            // 
            // downloadlinks
            // 
            this.downloadlinks.AllowUserToAddRows = false;
            this.downloadlinks.AllowUserToResizeRows = false;
            this.downloadlinks.BackgroundColor = System.Drawing.SystemColors.Control;
            this.downloadlinks.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.downloadlinks.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.filename,
            this.groesse,
            this.Status,
            this.Geschwindigkeit,
            this.ext_link,
            this.int_link,
            this.dl_id,
            this.innermessage,
            this.regexrarname,
            this.entpackt,
            this.sleep,
            this.Cache,
            this.Retry});
            this.downloadlinks.Location = new System.Drawing.Point(12, 59);
            this.downloadlinks.Name = "downloadlinks";
            this.downloadlinks.ReadOnly = true;
            this.downloadlinks.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.downloadlinks.Size = new System.Drawing.Size(845, 459);
            this.downloadlinks.TabIndex = 1;
            this.downloadlinks.CellContentDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.downloadlinks_CellContentDoubleClick);
            this.downloadlinks.KeyDown += new System.Windows.Forms.KeyEventHandler(this.downloadlinks_KeyDown);
            this.downloadlinks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.downloadlinks_MouseDown);
            // 
            // btc_startstop
            // 
            this.btc_startstop.Location = new System.Drawing.Point(12, 12);
            this.btc_startstop.Name = "btc_startstop";
            this.btc_startstop.Size = new System.Drawing.Size(75, 40);
            this.btc_startstop.TabIndex = 1;
            this.btc_startstop.Text = "Start";
            this.btc_startstop.UseVisualStyleBackColor = true;
            this.btc_startstop.Click += new System.EventHandler(this.btc_startstop_Click);
            // 
            // generatelinks
            // 
            this.generatelinks.WorkerReportsProgress = true;
            this.generatelinks.DoWork += new System.ComponentModel.DoWorkEventHandler(this.generatelinks_DoWork);
            this.generatelinks.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.generatelinks_ProgressChanged);
            this.generatelinks.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.generatelinks_RunWorkerCompleted);
            // 
            // nummaxdownloads
            // 
            this.nummaxdownloads.Location = new System.Drawing.Point(238, 12);
            this.nummaxdownloads.Maximum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nummaxdownloads.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nummaxdownloads.Name = "nummaxdownloads";
            this.nummaxdownloads.Size = new System.Drawing.Size(47, 20);
            this.nummaxdownloads.TabIndex = 3;
            this.nummaxdownloads.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.nummaxdownloads.ValueChanged += new System.EventHandler(this.nummaxdownloads_ValueChanged);
            // 
            // lbl_maxdownloads
            // 
            this.lbl_maxdownloads.AutoSize = true;
            this.lbl_maxdownloads.Location = new System.Drawing.Point(117, 14);
            this.lbl_maxdownloads.Name = "lbl_maxdownloads";
            this.lbl_maxdownloads.Size = new System.Drawing.Size(89, 13);
            this.lbl_maxdownloads.TabIndex = 4;
            this.lbl_maxdownloads.Text = "Max. Downloads:";
            // 
            // lbl_dl
            // 
            this.lbl_dl.AutoSize = true;
            this.lbl_dl.Location = new System.Drawing.Point(117, 38);
            this.lbl_dl.Name = "lbl_dl";
            this.lbl_dl.Size = new System.Drawing.Size(115, 13);
            this.lbl_dl.TabIndex = 5;
            this.lbl_dl.Text = "Download Verzeichnis:";
            // 
            // tb_dlpfad
            // 
            this.tb_dlpfad.Location = new System.Drawing.Point(238, 35);
            this.tb_dlpfad.Name = "tb_dlpfad";
            this.tb_dlpfad.ReadOnly = true;
            this.tb_dlpfad.Size = new System.Drawing.Size(171, 20);
            this.tb_dlpfad.TabIndex = 6;
            this.tb_dlpfad.DoubleClick += new System.EventHandler(this.tb_dlpfad_DoubleClick);
            // 
            // btn_dlpfad
            // 
            this.btn_dlpfad.Location = new System.Drawing.Point(424, 33);
            this.btn_dlpfad.Name = "btn_dlpfad";
            this.btn_dlpfad.Size = new System.Drawing.Size(75, 23);
            this.btn_dlpfad.TabIndex = 7;
            this.btn_dlpfad.Text = "Ändern";
            this.btn_dlpfad.UseVisualStyleBackColor = true;
            this.btn_dlpfad.Click += new System.EventHandler(this.btn_dlpfad_Click);
            // 
            // lbl_bandbreite
            // 
            this.lbl_bandbreite.AutoSize = true;
            this.lbl_bandbreite.Location = new System.Drawing.Point(293, 14);
            this.lbl_bandbreite.Name = "lbl_bandbreite";
            this.lbl_bandbreite.Size = new System.Drawing.Size(101, 13);
            this.lbl_bandbreite.TabIndex = 11;
            this.lbl_bandbreite.Text = "Bandbreite: 0 Kbit/s";
            // 
            // btn_logout
            // 
            this.btn_logout.Location = new System.Drawing.Point(424, 9);
            this.btn_logout.Name = "btn_logout";
            this.btn_logout.Size = new System.Drawing.Size(75, 23);
            this.btn_logout.TabIndex = 12;
            this.btn_logout.Text = "Logout";
            this.btn_logout.UseVisualStyleBackColor = true;
            this.btn_logout.Click += new System.EventHandler(this.btn_logout_Click);
            // 
            // add_list
            // 
            this.add_list.Location = new System.Drawing.Point(634, 12);
            this.add_list.Name = "add_list";
            this.add_list.Size = new System.Drawing.Size(81, 39);
            this.add_list.TabIndex = 13;
            this.add_list.Text = "Liste\r\nhinzufügen";
            this.add_list.UseVisualStyleBackColor = true;
            this.add_list.Click += new System.EventHandler(this.add_list_Click);
            // 
            // cb_cnl
            // 
            this.cb_cnl.AutoSize = true;
            this.cb_cnl.Location = new System.Drawing.Point(531, 18);
            this.cb_cnl.Name = "cb_cnl";
            this.cb_cnl.Size = new System.Drawing.Size(86, 30);
            this.cb_cnl.TabIndex = 14;
            this.cb_cnl.Text = "Click\'n\'Load \r\naktivieren";
            this.cb_cnl.UseVisualStyleBackColor = true;
            this.cb_cnl.CheckedChanged += new System.EventHandler(this.cb_cnl_CheckedChanged);
            // 
            // downloadcontext
            // 
            this.downloadcontext.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.downloadcontext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dc_delete});
            this.downloadcontext.Name = "downloadcontext";
            this.downloadcontext.ShowImageMargin = false;
            this.downloadcontext.Size = new System.Drawing.Size(136, 29);
            // 
            // dc_delete
            // 
            this.dc_delete.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.dc_delete.Name = "dc_delete";
            this.dc_delete.Size = new System.Drawing.Size(100, 23);
            this.dc_delete.Text = "Löschen";
            // 
            // generatelinks2
            // 
            this.generatelinks2.WorkerReportsProgress = true;
            this.generatelinks2.DoWork += new System.ComponentModel.DoWorkEventHandler(this.generatelinks_DoWork);
            this.generatelinks2.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.generatelinks_ProgressChanged);
            this.generatelinks2.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.generatelinks_RunWorkerCompleted);
            // 
            // generatelinks3
            // 
            this.generatelinks3.WorkerReportsProgress = true;
            this.generatelinks3.DoWork += new System.ComponentModel.DoWorkEventHandler(this.generatelinks_DoWork);
            this.generatelinks3.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.generatelinks_ProgressChanged);
            this.generatelinks3.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.generatelinks_RunWorkerCompleted);
            // 
            // checkdl
            // 
            this.checkdl.Interval = 1000;
            this.checkdl.Tick += new System.EventHandler(this.checkdl_Tick);
            // 
            // filename
            // 
            this.filename.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.filename.HeaderText = "Name";
            this.filename.Name = "filename";
            this.filename.ReadOnly = true;
            this.filename.Width = 60;
            // 
            // groesse
            // 
            this.groesse.HeaderText = "Größe";
            this.groesse.Name = "groesse";
            this.groesse.ReadOnly = true;
            // 
            // Status
            // 
            this.Status.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Status.HeaderText = "Status";
            this.Status.Name = "Status";
            this.Status.ReadOnly = true;
            // 
            // Geschwindigkeit
            // 
            this.Geschwindigkeit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.Geschwindigkeit.HeaderText = "Geschwindigkeit";
            this.Geschwindigkeit.MinimumWidth = 50;
            this.Geschwindigkeit.Name = "Geschwindigkeit";
            this.Geschwindigkeit.ReadOnly = true;
            this.Geschwindigkeit.Width = 110;
            // 
            // ext_link
            // 
            this.ext_link.HeaderText = "Link";
            this.ext_link.Name = "ext_link";
            this.ext_link.ReadOnly = true;
            this.ext_link.Visible = false;
            // 
            // int_link
            // 
            this.int_link.HeaderText = "HW Link";
            this.int_link.Name = "int_link";
            this.int_link.ReadOnly = true;
            this.int_link.Visible = false;
            // 
            // dl_id
            // 
            this.dl_id.HeaderText = "dl_id";
            this.dl_id.Name = "dl_id";
            this.dl_id.ReadOnly = true;
            this.dl_id.Visible = false;
            // 
            // innermessage
            // 
            this.innermessage.HeaderText = "innermessage";
            this.innermessage.Name = "innermessage";
            this.innermessage.ReadOnly = true;
            this.innermessage.Visible = false;
            // 
            // regexrarname
            // 
            this.regexrarname.HeaderText = "regexrarname";
            this.regexrarname.Name = "regexrarname";
            this.regexrarname.ReadOnly = true;
            this.regexrarname.Visible = false;
            // 
            // entpackt
            // 
            this.entpackt.HeaderText = "entpackt";
            this.entpackt.Name = "entpackt";
            this.entpackt.ReadOnly = true;
            this.entpackt.Visible = false;
            // 
            // sleep
            // 
            this.sleep.HeaderText = "Sleep";
            this.sleep.Name = "sleep";
            this.sleep.ReadOnly = true;
            this.sleep.Visible = false;
            // 
            // Cache
            // 
            this.Cache.HeaderText = "Cache";
            this.Cache.Name = "Cache";
            this.Cache.ReadOnly = true;
            this.Cache.Visible = false;
            // 
            // Retry
            // 
            this.Retry.FillWeight = 75F;
            this.Retry.HeaderText = "Retry";
            this.Retry.MinimumWidth = 60;
            this.Retry.Name = "Retry";
            this.Retry.ReadOnly = true;
            this.Retry.Width = 75;
            // 
            // frm_main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(871, 530);
            this.Controls.Add(this.cb_cnl);
            this.Controls.Add(this.add_list);
            this.Controls.Add(this.btn_logout);
            this.Controls.Add(this.lbl_bandbreite);
            this.Controls.Add(this.btn_dlpfad);
            this.Controls.Add(this.tb_dlpfad);
            this.Controls.Add(this.lbl_dl);
            this.Controls.Add(this.lbl_maxdownloads);
            this.Controls.Add(this.nummaxdownloads);
            this.Controls.Add(this.btc_startstop);
            this.Controls.Add(this.downloadlinks);
            this.Controls.Add(this.button_container);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(887, 170);
            this.Name = "frm_main";
            this.Text = "LINKPORT - Download";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frm_main_FormClosing);
            this.Load += new System.EventHandler(this.frm_main_Load);
            this.Resize += new System.EventHandler(this.frm_main_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.downloadlinks)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nummaxdownloads)).EndInit();
            this.downloadcontext.ResumeLayout(false);
            this.downloadcontext.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button button_container;
        private System.Windows.Forms.DataGridView downloadlinks;
        private System.Windows.Forms.Button btc_startstop;
        private System.ComponentModel.BackgroundWorker generatelinks;
        private System.Windows.Forms.NumericUpDown nummaxdownloads;
        private System.Windows.Forms.Label lbl_maxdownloads;
        private System.Windows.Forms.Label lbl_dl;
        private System.Windows.Forms.TextBox tb_dlpfad;
        private System.Windows.Forms.Button btn_dlpfad;
        private System.Windows.Forms.Label lbl_bandbreite;
        private System.Windows.Forms.Button btn_logout;
        private System.Windows.Forms.Button add_list;
        private System.Windows.Forms.CheckBox cb_cnl;
        private System.Windows.Forms.ContextMenuStrip downloadcontext;
        private System.Windows.Forms.ToolStripTextBox dc_delete;
        private System.ComponentModel.BackgroundWorker generatelinks2;
        private System.ComponentModel.BackgroundWorker generatelinks3;
        private System.Windows.Forms.Timer checkdl;
        private System.Windows.Forms.DataGridViewTextBoxColumn filename;
        private System.Windows.Forms.DataGridViewTextBoxColumn groesse;
        private System.Windows.Forms.DataGridViewTextBoxColumn Status;
        private System.Windows.Forms.DataGridViewTextBoxColumn Geschwindigkeit;
        private System.Windows.Forms.DataGridViewLinkColumn ext_link;
        private System.Windows.Forms.DataGridViewLinkColumn int_link;
        private System.Windows.Forms.DataGridViewTextBoxColumn dl_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn innermessage;
        private System.Windows.Forms.DataGridViewTextBoxColumn regexrarname;
        private System.Windows.Forms.DataGridViewTextBoxColumn entpackt;
        private System.Windows.Forms.DataGridViewTextBoxColumn sleep;
        private System.Windows.Forms.DataGridViewTextBoxColumn Cache;
        private System.Windows.Forms.DataGridViewTextBoxColumn Retry;
    }
}
