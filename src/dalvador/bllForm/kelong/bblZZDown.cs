/*
 * Collects a start address and a save folder, then opens the modal download form with them.
 */
using System;
using System.Windows.Forms;

namespace dalvador.bllForm.kelong
{
    public partial class bblZZDown : Form
    {
        public bblZZDown()
        {
            InitializeComponent();
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // new Uri throws for text that is not an absolute address, so a bare host
                    // without a scheme is rejected here.
                    new Uri(this.tbxUrl.Text);
                }
                catch
                {
                    MessageBox.Show("地址无效！");
                    return;
                }
                bblOpZZDown frm = new bblOpZZDown();
                // Both fields are set before ShowDialog, since the download form's Load reads
                // them.
                frm.pfoldername = folderBrowserDialog1.SelectedPath;
                frm.purl = tbxUrl.Text;
                frm.ShowDialog();
            }
        }
    }
}
