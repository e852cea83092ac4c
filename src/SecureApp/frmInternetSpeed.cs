/*
 * Starts GetLicenseBL.GetDummyKey on a background thread when the form loads. The timer then polls
 * every 100 ms on the UI thread until either that thread has ended with GblVal.ThreadCompleted
 * set, or the Stopwatch passes the cut-off. Being a background thread, it does not keep the
 * process alive if it never returns.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using DALVEZA;

namespace SecureApp
{
    // Checks that the licence service answers within GblVal.SlowSpeedCutOff milliseconds:
    // OK when the GetLicenseBL.GetDummyKey call that it started finished in time, Cancel when the connection is slow.
    public class frmInternetSpeed : Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Timer timer1;
        private Stopwatch watch;
        private Thread thread;

        public frmInternetSpeed()
        {
            InitializeComponent();
        }

        private void frmInternetSpeed_Load(object sender, EventArgs e)
        {
            // Cleared first so that a true left by an earlier check cannot count for this one.
            GblVal.ThreadCompleted = false;
            thread = new Thread(new GetLicenseBL().GetDummyKey);
            thread.IsBackground = true;
            thread.Start();
            watch = Stopwatch.StartNew();
            timer1.Start();
        }

        /// <summary>
        /// Convert.ToInt32 turns a null cut-off into 0, so an unset cut-off cancels on the first
        /// tick unless the check has already finished.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // The flag is shared, so a thread from an earlier check can set it; requiring this
            // form's own thread to have ended as well keeps that from passing as success.
            if (GblVal.ThreadCompleted && !thread.IsAlive)
            {
                timer1.Stop();
                DialogResult = DialogResult.OK;
            }
            else if (watch.ElapsedMilliseconds >= Convert.ToInt32(GblVal.SlowSpeedCutOff))
            {
                timer1.Stop();
                DialogResult = DialogResult.Cancel;
            }
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 20);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 40);
            this.label1.Text = "Kontrollerar anslutningen till licensservern. Var god vänta...";
            // 
            // timer1
            // 
            this.timer1.Interval = 100;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // frmInternetSpeed
            // 
            this.ClientSize = new System.Drawing.Size(324, 80);
            this.Controls.Add(this.label1);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "frmInternetSpeed";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Internet anslutning";
            this.Load += new System.EventHandler(this.frmInternetSpeed_Load);
            this.ResumeLayout(false);
        }
    }
}
