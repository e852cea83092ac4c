/*
 * Runs the licence check for a product and system file given on the command line and exits with 0
 * when RegisterBL.Validate reports registered, 1 otherwise. Validate receives ShowLTRegistrera,
 * which returns true only when Form3 closes with OK.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DALVEZA;

namespace SecureApp
{
    // Starts the program the way the CAD add-in does: the licence check, with Form3 as the registration window.
    static class Program
    {
        /// <summary>
        /// Same brand name and version as GblVal.brandfilename and GblVal.version.
        /// </summary>
        const string RegPath = "Software\\CDVS\\Settings\\1.21.01";

        [STAThread]
        static int Main(string[] args)
        {
            // Without arguments a default product name is used, and the system file is
            // CDVS\CDVS.sys under the roaming application data folder.
            string product = args.Length > 0 ? args[0] : "AutoCAD";
            string sysfile = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CDVS", "CDVS.sys");
            Application.EnableVisualStyles();
            bool registered = new RegisterBL().Validate(product, sysfile, ShowLTRegistrera);
            return registered ? 0 : 1;
        }

        static bool ShowLTRegistrera()
        {
            using (Form3 form = new Form3(new Secure().GetPassword(RegPath), RegPath))
            {
                return form.ShowDialog() == DialogResult.OK;
            }
        }
    }
}
