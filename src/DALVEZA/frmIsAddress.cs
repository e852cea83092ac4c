/*
 * Builds a fixed dialog with one OK button; InitializeComponent leaves the label without text and
 * the constructor fills it.
 */
using System;
using System.Windows.Forms;

namespace DALVEZA
{
    // Tells the user that the registration site is blocked on this computer and whom to contact.
    public class frmIsAddress : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;

        public frmIsAddress()
        {
            InitializeComponent();
            // Set after InitializeComponent because it includes GblVal.brandcatpion, read when the
            // window is created.
            label1.Text = "Internet är tillgängligt för OnLine registrering av " + GblVal.brandcatpion + ". Men registreringssidan www.license-portal.example (IxdeRo licensserver) är inte godkänd sida i er dator. Kontakta er system administratör som godkänner komunikation med www.license-portal.example."
                + Environment.NewLine + "Gör därefter nytt försök att registrera."
                + Environment.NewLine + "Kvarstår problem med registrering kontaktat support@license-portal.example.";
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(400, 110);
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(337, 130);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.Text = "OK";
            // 
            // frmIsAddress
            // 
            this.AcceptButton = this.button1;
            this.ClientSize = new System.Drawing.Size(424, 165);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmIsAddress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Registreringssidan är blockerad";
            this.ResumeLayout(false);
        }
    }
}
