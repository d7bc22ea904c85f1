using System;
using System.Threading;
using System.Windows.Forms;

namespace HighLoader
{
    public partial class frm_login : Form
    {
        public highway hw;
        public delegate void logindelegate(bool erfolg);
        /// <summary>
        /// highway calls this through Invoke after every sign-in, also when it renews an expired
        /// session while the dialog is hidden. The handle is therefore created with the form.
        /// </summary>
        public logindelegate login_delegate;

        public frm_login()
        {
            InitializeComponent();
            login_delegate = new logindelegate(login_ergebnis);
            CreateHandle();
        }

        /// <summary>
        /// Closing the dialog would destroy the handle, but highway reports a renewed session
        /// through Invoke while the dialog is hidden. The handle therefore stays until Dispose.
        /// </summary>
        protected override void DestroyHandle()
        {
            if (Disposing)
            {
                base.DestroyHandle();
            }
        }

        private void frm_login_VisibleChanged(object sender, EventArgs e)
        {
            // A kept login is filled in each time the dialog is shown. After Logout the fields
            // are empty.
            if (Visible)
            {
                cb_savelogin.Checked = Properties.Settings.Default.savelogin;
                tb_user.Text = cb_savelogin.Checked ? Properties.Settings.Default.user : "";
                tb_pass.Text = cb_savelogin.Checked ? Properties.Settings.Default.pass : "";
            }
        }

        private void btn_login_Click(object sender, EventArgs e)
        {
            // The request runs off the UI thread. highway reports back through login_delegate.
            btn_login.Enabled = false;
            string user = tb_user.Text;
            string pass = tb_pass.Text;
            Thread login = new Thread(() => hw.login(user, pass));
            login.IsBackground = true;
            login.Start();
        }

        private void login_ergebnis(bool erfolg)
        {
            btn_login.Enabled = true;
            // A renewal while the dialog is hidden neither closes the form nor changes the kept
            // login.
            if (erfolg && Modal)
            {
                Properties.Settings.Default.savelogin = cb_savelogin.Checked;
                Properties.Settings.Default.user = cb_savelogin.Checked ? tb_user.Text : "";
                Properties.Settings.Default.pass = cb_savelogin.Checked ? tb_pass.Text : "";
                Properties.Settings.Default.Save();
                DialogResult = DialogResult.OK;
            }
        }
    }
}
