/*
 * Builds a fixed-size, centred dialog whose only control besides the text is an OK button that
 * closes it with DialogResult.OK, also chosen by Enter through AcceptButton.
 */
using System;
using System.Windows.Forms;

namespace DALVEZA
{
    // Tells the user that the registration text is on the clipboard, to be mailed for a manual licence.
    public class frmAlertWPFManulLic : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button button1;

        public frmAlertWPFManulLic()
        {
            InitializeComponent();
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
            this.label1.Size = new System.Drawing.Size(400, 70);
            this.label1.Text = "Registreringstexten är kopierad till klippbordet." + Environment.NewLine
                + "Klistra in den i ett mail och skicka det till registrera@license-portal.example." + Environment.NewLine
                + "Licensfilen (*.cdlic) som ni får tillbaka läggs till med \"Lägg till License\".";
            // 
            // button1
            // 
            this.button1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button1.Location = new System.Drawing.Point(337, 90);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.Text = "OK";
            // 
            // frmAlertWPFManulLic
            // 
            this.AcceptButton = this.button1;
            this.ClientSize = new System.Drawing.Size(424, 125);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAlertWPFManulLic";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Manuell registrering";
            this.ResumeLayout(false);
        }
    }
}
