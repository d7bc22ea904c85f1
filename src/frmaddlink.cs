using System;
using System.Windows.Forms;

namespace HighLoader
{
    public partial class frmaddlink : Form
    {
        /// <summary>
        /// The text of the box, one link a line. It stays "" when the dialog is closed without
        /// pressing the button.
        /// </summary>
        public string links = "";

        public frmaddlink()
        {
            InitializeComponent();
        }

        private void btn_add_Click(object sender, EventArgs e)
        {
            links = tb_links.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
