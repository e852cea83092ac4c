/*
 * Runs a Windows Forms dialog that registers a license: it collects user and company details,
 * reads machine identifiers, and activates either online through GetLicenseBL or by hand through
 * clipboard text and a license file. Its state lives in the current user's registry subkey named
 * by regPath and is mirrored into an IxdeRoRegistry object that GblVal serialises to
 * GblVal.sysfilename. The constructor reads the stored "Registered" value and probes the network
 * before the form is shown. Form3_Load then fills the fields, checks any stored license and picks
 * online or offline mode, which saves the fields and runs Initialise. Every activation path goes
 * through passwordEntry, and the dialog result becomes OK only after button1_Click accepts a
 * product key.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;
using DALVEZA;

namespace SecureApp
{
    /// <summary>
    /// Dialog whose DialogResult is set to OK by button1_Click after a key is accepted and to
    /// Cancel by button2_Click; both hide the form first.
    /// </summary>
    public class Form3 : Form
    {
        /// <summary>
        /// Password passed to the constructor; Form3_Load checks it against the stored user name
        /// and serial key, and savedata writes it back only while IsRegistered is true.
        /// </summary>
        string getpassword;
        /// <summary>
        /// Registry subkey path used under HKEY_CURRENT_USER by every read and write here, and
        /// under each HKEY_USERS hive by DeleteKeyUsers.
        /// </summary>
        string regPath;

        /// <summary>
        /// Array loaded from a license file by btnPaste_Click; once it is non-null, an offline
        /// passwordEntry takes the registration date and total days from it instead of asking the
        /// server.
        /// </summary>
        object[] licobj;
        /// <summary>
        /// Product key read from index 9 of the license file; btnPaste_Click copies it into
        /// textBox1 when the file matches the form.
        /// </summary>
        string licobjpwd;
        /// <summary>
        /// Registration date read from index 10 of the license file; passwordEntry passes it
        /// through GblVal.Encrypt before storing it.
        /// </summary>
        string licobjregdate;
        /// <summary>
        /// Total days read from index 11 of the license file, kept as text and stored unchanged as
        /// "TotalDays".
        /// </summary>
        string licobjtotaldays;
        /// <summary>
        /// Stored "Registered" value as read by the constructor, or empty when that value is
        /// absent; Initialise and the constructor treat anything other than "true"
        /// (case-insensitive) as not registered.
        /// </summary>
        string reged;

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtSerialKey;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtmacaddress;
        private System.Windows.Forms.TextBox txthardwareserial;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtProductName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtPhone;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtcompany;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button btnPaste;
        private System.Windows.Forms.Label lblFyll;
        private System.Windows.Forms.LinkLabel linkLabeloffline;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button buttononline;

        /// <summary>
        /// True for server activation, false for the clipboard-and-file path; it is set by the
        /// constructor, by the mode buttons and by the switch methods, and it changes which branch
        /// btnRegister_Click and passwordEntry take.
        /// </summary>
        public bool IsOnlineRegistration = true;
        /// <summary>
        /// Set from the frmInternetSpeed dialog: any result other than OK counts as slow, and
        /// enablecopytoclip then enables button3 instead of btnRegister.
        /// </summary>
        private bool IsSlowSpeed = false;
        /// <summary>
        /// Result of the last GetLicenseBL.IsNetworkAvailable call, refreshed by the constructor
        /// and by Initialise.
        /// </summary>
        private bool IsNetworkAvailable = false;
        /// <summary>
        /// Set only in Form3_Load when the stored credentials validate; savedata uses it to decide
        /// whether "Registered" is "true" and whether the password is kept.
        /// </summary>
        private bool IsRegistered = false;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Parameterless constructor that only builds the controls; regPath and getpassword stay
        /// unset.
        /// </summary>
        public Form3()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the password and registry path, reads the registration flag, then probes the
        /// network. These dialogs run before the form is shown: with no network and no stored
        /// registration the user sees a message and the offline button layout, and with a network
        /// the speed test sets IsSlowSpeed.
        /// </summary>
        public Form3(string passname, string path)
        {
            InitializeComponent();
            // Centers the form on the primary screen; for example, a 1920-pixel-wide screen and a
            // 675-pixel-wide form give x = (1920 - 675) / 2 = 622.
            this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Width) / 2,
              (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2);
            getpassword = passname;
            regPath = path;
            RegistryKey regRO = Registry.CurrentUser;

            // CreateSubKey opens the subkey for writing, creating it if it does not exist, so the
            // reads below never get a null key.
            regRO = regRO.CreateSubKey(regPath);
            reged = regRO.GetValue("Registered") as string;
            string cpass = string.Empty;
            // When no "Registered" value exists, reged is forced to an empty string so the later
            // ToLower comparisons treat the machine as unregistered instead of reading a null.
            if (regRO.GetValue("Registered") == null)
            {
                cpass = (string)regRO.GetValue("Password");
                if (regRO.GetValue("Password") as string == null)
                    cpass = string.Empty;
                reged = string.Empty;
            }

            GblVal.AppendLog("Current SlowSpeedCutOff is " + GblVal.SlowSpeedCutOff);
            GetLicenseBL GB = new GetLicenseBL();
            IsNetworkAvailable = GB.IsNetworkAvailable();
            // Without a network the form is switched to manual registration, and btnRegister is
            // relabelled to copy to the clipboard and moved to x = 99 because button3 is hidden.
            if (!IsNetworkAvailable)
            {
                IsOnlineRegistration = false;
                if (reged.ToLower() != "true")
                {
                    MessageBox.Show("Datorn saknar internet anslutning.");
                    btnRegister.Text = "Kopiera till klippbordet";
                    button3.Visible = false;
                    btnRegister.Location = new Point(99, btnRegister.Location.Y);
                }
            }
            else
            {
                IsOnlineRegistration = true;
                button3.Visible = true;
                btnRegister.Location = new Point(5, btnRegister.Location.Y);
                // The speed test runs only for an unregistered machine, so a registered one keeps
                // IsSlowSpeed false.
                if (reged.ToLower() != "true")
                {
                    frmInternetSpeed f = new frmInternetSpeed();
                    var res = f.ShowDialog();

                    if (res == DialogResult.OK)
                        IsSlowSpeed = false;
                    else
                        IsSlowSpeed = true;
                }
            }
        }


        /// <summary>
        /// Deletes one named value from the current user's regPath subkey and returns true on
        /// success. RegistryKey.DeleteValue with a single argument throws when the value does not
        /// exist, and that exception is caught, so a missing value makes this return false.
        /// </summary>
        public bool DeleteKey(string KeyName)
        {
            try
            {
                RegistryKey reg = Registry.CurrentUser;
                RegistryKey regRO = reg.CreateSubKey(regPath);
                if (regRO == null)
                    return true;
                regRO.DeleteValue(KeyName);
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Walks every hive under HKEY_USERS and deletes the named value from that hive's regPath
        /// subkey wherever it can be opened for writing. Failures to open or delete in a single
        /// hive are swallowed so the loop goes on to the next one; the method returns false only if
        /// listing the hives itself throws.
        /// </summary>
        public bool DeleteKeyUsers(string KeyName)
        {
            try
            {
                RegistryKey rkey = Registry.Users;
                string[] skeyNames = rkey.GetSubKeyNames();
                foreach (var keyname in skeyNames)
                {
                    RegistryKey regRO = null;
                    try
                    {
                        // Opening with writable set to true is needed for DeleteValue; a hive
                        // without the subkey gives null and is skipped.
                        regRO = rkey.OpenSubKey(keyname + "\\" + regPath, true);
                    }
                    catch (Exception e)
                    {
                    }
                    if (regRO != null)
                    {
                        try
                        {
                            regRO.DeleteValue(KeyName);
                        }
                        catch (Exception e)
                        {
                        }
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Asks the server for the earliest registration date of the serial key through
        /// GB.getminregdate. When the license address is unreachable while a network exists it
        /// shows frmIsAddress, and when no network is found it shows a message; both cases return
        /// an empty string, which passwordEntry still encrypts and stores as the date.
        /// </summary>
        string getMinimumRegisteredDate(string serialkey)
        {
            GetLicenseBL GB = new GetLicenseBL();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("IxdeRo Licens server är för tillfället inte kontaktbar.");
            sb.AppendLine("Detta påverkar registrering av licens samt att flytta/av registrerad licens mellan datorer.");
            sb.AppendLine("Prova igen efter 24 timmar eller kontakta er återförsäljare eller IxdeRo support på support@license-portal.example");
            sb.AppendLine("");
            sb.AppendLine("Kvarstår problem med registrering kontaktat support@license-portal.example.");
            if (!GB.IsAddressAvailable() && GB.IsNetworkAvailable())
            {
                DALVEZA.frmIsAddress f = new DALVEZA.frmIsAddress();
                f.ShowDialog();
                return string.Empty;
            }
            else if (!GB.IsNetworkAvailable())
            {
                sb = new StringBuilder();
                sb.AppendLine("Internet är tillgängligt för OnLine registrering av IxdeRo BBVVS. Men registreringssidan www.license-portal.example (IxdeRo licensserver) är inte godkänd sida i er dator. Kontakta er system administratör som godkänner komunikation med www.license-portal.example.");
                sb.AppendLine("Gör därefter nytt försök att registrera.");
                sb.AppendLine("Kvarstår problem med registrering kontaktat support@license-portal.example.");
                System.Windows.Forms.MessageBox.Show(sb.ToString());
                return string.Empty;
            }
            else
                return GB.getminregdate(serialkey);
        }

        /// <summary>
        /// Asks the server for the licensed number of days through GB.gettotaldays and converts the
        /// answer with Convert.ToInt32. It returns -3650 after showing frmIsAddress and 0 after the
        /// no-network message; passwordEntry turns the result into text for "TotalDays".
        /// </summary>
        int getTotalDays(string serialkey)
        {
            GetLicenseBL GB = new GetLicenseBL();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("IxdeRo Licens server är för tillfället inte kontaktbar.");
            sb.AppendLine("Detta påverkar registrering av licens samt att flytta/av registrerad licens mellan datorer.");
            sb.AppendLine("Prova igen efter 24 timmar eller kontakta er återförsäljare eller IxdeRo support på support@license-portal.example");
            sb.AppendLine("");
            sb.AppendLine("Kvarstår problem med registrering kontaktat support@license-portal.example.");
            if (!GB.IsAddressAvailable() && GB.IsNetworkAvailable())
            {
                DALVEZA.frmIsAddress f = new DALVEZA.frmIsAddress();
                f.ShowDialog();
                return -3650;
            }
            else if (!GB.IsNetworkAvailable())
            {
                sb = new StringBuilder();
                sb.AppendLine("Internet är tillgängligt för OnLine registrering av IxdeRo BBVVS. Men registreringssidan www.license-portal.example (IxdeRo licensserver) är inte godkänd sida i er dator. Kontakta er system administratör som godkänner komunikation med www.license-portal.example.");
                sb.AppendLine("Gör därefter nytt försök att registrera.");
                sb.AppendLine("Kvarstår problem med registrering kontaktat support@license-portal.example.");
                System.Windows.Forms.MessageBox.Show(sb.ToString());
                return 0;
            }
            else
                return Convert.ToInt32(GB.gettotaldays(serialkey));
        }

        /// <summary>
        /// Validates the key with BrandLicense.ValidateLicense against the user name and serial
        /// key. On success it stores the contact data and the registered flag, clears the "Black",
        /// "Exported" and "BackDate" values for this user and for every user hive, then stores the
        /// registration date and total days and mirrors everything into the serialised
        /// IxdeRoRegistry. On failure it only writes "Registered" as "false". Returns whether
        /// validation passed.
        /// </summary>
        private bool passwordEntry(string pass, string username, string serialkey)
        {
            DALVEZA.BrandLicense license = new DALVEZA.BrandLicense();
			
            RegistryKey REG_KEY = Registry.CurrentUser;


            REG_KEY = REG_KEY.CreateSubKey(regPath);

            if (license.ValidateLicense(username, serialkey, pass))
            {
                if (REG_KEY != null)
                {
                    REG_KEY.SetValue("Password", pass);
                    REG_KEY.SetValue("UserName", username);
                    REG_KEY.SetValue("SerialKey", serialkey);
                    REG_KEY.SetValue("Email", txtEmail.Text);
                    REG_KEY.SetValue("Phone", txtPhone.Text);
                    REG_KEY.SetValue("Address", txtAddress.Text);
                    REG_KEY.SetValue("Registered", "true");
                    // DeleteKey reports false when a value is already absent, and that result is
                    // ignored here, so a missing value does not stop registration.
                    DeleteKey("Black");
                    DeleteKey("Exported");
                    DeleteKey("BackDate");

                    DeleteKeyUsers("Black");
                    DeleteKeyUsers("Exported");
                    DeleteKeyUsers("BackDate");

                    string regdate = string.Empty;
                    string totaldays = string.Empty;
                    // Online mode gets the date and days from the server; offline mode uses the
                    // license-file fields. When offline with no license file loaded, both stay
                    // empty and are stored as empty strings.
                    if (IsOnlineRegistration)
                    {
                        regdate = GblVal.Encrypt(getMinimumRegisteredDate(serialkey));
                        totaldays = getTotalDays(serialkey).ToString();
                    }
                    else
                    {
                        if (licobj != null)
                        {
                            regdate = GblVal.Encrypt(licobjregdate);
                            totaldays = licobjtotaldays;
                        }
                    }
                    REG_KEY.SetValue("RegisteredDate", regdate);
                    REG_KEY.SetValue("TotalDays", totaldays);
                    var cadreg = GblVal.DeserialiseObject<IxdeRoRegistry>(GblVal.sysfilename);
                    GblVal.IxdeRoReg = cadreg;
                    // An empty totaldays gives "Error" without calling dayDifPutPresent; otherwise
                    // that call gets the path, the day count and the encrypted date, and its text
                    // answer is either "expired", "error" or a number.
                    string dl = totaldays == string.Empty ? "Error" : GblVal.dayDifPutPresent(regPath, Convert.ToInt32(totaldays), regdate);
                    if (dl.ToLower() != "expired" && dl.ToLower() != "error")
                    {
                        // Stores the remaining days plus 30; for example, a dl of "100" is stored
                        // as "130". It is skipped for "expired" and "error", which would fail
                        // Convert.ToInt32.
                        REG_KEY.SetValue("DaysLeft", (Convert.ToInt32(dl) + 30).ToString());
                    }
                    // A null result from DeserialiseObject skips the mirror update, so only the
                    // registry is written in that case; GblVal.IxdeRoReg has already been set to
                    // that null.
                    if (cadreg != null)
                    {
                        cadreg.Password = pass;
                        cadreg.UserName = username;
                        cadreg.SerialKey = serialkey;
                        cadreg.Email = txtEmail.Text;
                        cadreg.Phone = txtPhone.Text;
                        cadreg.Address = txtAddress.Text;
                        cadreg.Registered = "true";
                        cadreg.BackDate = "false";
                        cadreg.Black = string.Empty;
                        cadreg.RegisteredDate = regdate;
                        cadreg.TotalDays = totaldays;
                        if (dl.ToLower() != "expired" && dl.ToLower() != "error")
                            cadreg.DaysLeft = (Convert.ToInt32(dl) + 30).ToString();
                        cadreg.WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName;
                        GblVal.SerialiseObject<IxdeRoRegistry>(cadreg, GblVal.sysfilename);

                    }
                }
                return true;
            }
            else
            {
                REG_KEY.SetValue("Registered", "false");
                return false;
            }
        }

        /// <summary>
        /// Handler for the OK button: it accepts the product key in textBox1 and closes the dialog
        /// with OK when passwordEntry succeeds. Otherwise it shows an error and the dialog stays
        /// open with its state unchanged.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            bool flag = passwordEntry(textBox1.Text, txtUserName.Text, txtSerialKey.Text);
            if (flag)
            {
                MessageBox.Show("Registrering av er licens är nu klar. Tack för att ni har valt en produkt från IxdeRo.", "Activate", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                this.Hide();
                // Setting the form's DialogResult is what ends a modal ShowDialog; the hide just
                // before it removes the form from view at once.
                button1.DialogResult = System.Windows.Forms.DialogResult.OK;
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
                MessageBox.Show("Serienumret sitter på installationsmediet.", "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

        }

        /// <summary>
        /// Cancel handler: hides the form and ends the dialog with Cancel, whatever button2's own
        /// DialogResult is set to.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {

            this.Hide();
            button2.DialogResult = System.Windows.Forms.DialogResult.OK;
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>
        /// Entry point of the register button. A serial key that does not start with "CDVS-" after
        /// trimming is rejected with a message. Otherwise, online mode with a network runs the
        /// server flow in the parameterless overload. Any other case saves the fields as
        /// unregistered and places the registration text on the clipboard.
        /// </summary>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            if (!txtSerialKey.Text.Trim().StartsWith("CDVS-"))
            {
                MessageBox.Show("Angiven licenskod är inte korrekt ifylld. Försök igen.\nVid behov kontakta support@license-portal.example för hjälp.");
            }
            else
            {
                if (IsNetworkAvailable && IsOnlineRegistration)
                {
                    groupBox1.Visible = false;
                    btnRegister_Click();
                }
                else
                {
                    // Offline path: the entries are stored untrimmed with an empty password and
                    // "Registered" set to "false", so a later start sees an unfinished
                    // registration.
                    RegistryKey regWR = Microsoft.Win32.Registry.CurrentUser;

                    regWR = regWR.CreateSubKey(regPath);
                    regWR.SetValue("UserName", txtUserName.Text);
                    regWR.SetValue("CompanyName", txtcompany.Text);
                    regWR.SetValue("SerialKey", txtSerialKey.Text);
                    regWR.SetValue("Email", txtEmail.Text);
                    regWR.SetValue("Phone", txtPhone.Text);
                    regWR.SetValue("Address", txtAddress.Text);
                    regWR.SetValue("Registered", "false");
                    regWR.SetValue("CADProgram", txtProductName.Text);
                    regWR.SetValue("Password", string.Empty);
                    if (GblVal.IxdeRoReg != null)
                    {
                        GblVal.IxdeRoReg.UserName = txtUserName.Text.Trim();
                        GblVal.IxdeRoReg.CompanyName = txtcompany.Text.Trim();
                        GblVal.IxdeRoReg.SerialKey = txtSerialKey.Text.Trim();
                        GblVal.IxdeRoReg.Email = txtEmail.Text.Trim();
                        GblVal.IxdeRoReg.Phone = txtPhone.Text.Trim();
                        GblVal.IxdeRoReg.Address = txtAddress.Text.Trim();
                        GblVal.IxdeRoReg.Registered = "false";
                        GblVal.IxdeRoReg.CADProgram = txtProductName.Text.Trim();
                        GblVal.IxdeRoReg.Password = string.Empty;
                        GblVal.IxdeRoReg.WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName;
                        GblVal.SerialiseObject<IxdeRoRegistry>(GblVal.IxdeRoReg, GblVal.sysfilename);
                    }
                    // The new thread is marked STA, but it immediately uses Invoke, so
                    // setclipboard runs on the form's own UI thread while the extra thread waits
                    // for it to return.
                    ThreadStart threadStart = delegate
                    {
                        Invoke((MethodInvoker)setclipboard);
                    };

                    Thread myThread = new Thread(threadStart);
                    myThread.SetApartmentState(ApartmentState.STA);
                    myThread.Start();   
                }
            }

        }

        /// <summary>
        /// Server activation flow. It first saves the trimmed entries as unregistered, then checks
        /// the network and the license address; if either check fails it re-enables btnRegister and
        /// disables OK. Otherwise GetAuthCode fetches a product key, passwordEntry validates and
        /// stores it, and SaveAuthCode sends the customer details along with that key.
        /// </summary>
        void btnRegister_Click()
        {
            groupBox1.Visible = false;
            this.Cursor = Cursors.WaitCursor;
            btnRegister.Enabled = false;
            RegistryKey regWR = Microsoft.Win32.Registry.CurrentUser;

            regWR = regWR.CreateSubKey(regPath);
            regWR.SetValue("UserName", txtUserName.Text.Trim());
            regWR.SetValue("CompanyName", txtcompany.Text.Trim());
            regWR.SetValue("SerialKey", txtSerialKey.Text.Trim());
            regWR.SetValue("Email", txtEmail.Text.Trim());
            regWR.SetValue("Phone", txtPhone.Text.Trim());
            regWR.SetValue("Address", txtAddress.Text.Trim());
            regWR.SetValue("Registered", "false");
            regWR.SetValue("CADProgram", txtProductName.Text.Trim());
            regWR.SetValue("Password", string.Empty);
            var cadreg = GblVal.DeserialiseObject<IxdeRoRegistry>(GblVal.sysfilename);
            if (cadreg != null)
            {
                cadreg.UserName = txtUserName.Text.Trim();
                cadreg.CompanyName = txtcompany.Text.Trim();
                cadreg.SerialKey = txtSerialKey.Text.Trim();
                cadreg.Email = txtEmail.Text.Trim();
                cadreg.Phone = txtPhone.Text.Trim();
                cadreg.Address = txtAddress.Text.Trim();
                cadreg.Registered = "false";
                cadreg.CADProgram = txtProductName.Text.Trim();
                cadreg.Password = string.Empty;
                cadreg.WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName;
                GblVal.SerialiseObject<IxdeRoRegistry>(cadreg, GblVal.sysfilename);
            }
            GetLicenseBL GB = new GetLicenseBL();
            bool networkAvailable = GB.IsNetworkAvailable();
            StringBuilder sb = new StringBuilder();
            // The message is built only when there is no network, and it is shown only in that
            // case in the block below.
            if (!networkAvailable)
            {
                sb = new StringBuilder();
                sb.AppendLine("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
            }
            if (!GB.IsAddressAvailable() || !networkAvailable)
            {
                if (!networkAvailable)
                {
                    MessageBox.Show(sb.ToString());
                }
                else
                {
                    // At this point the network was available and the address check failed; the
                    // network is probed a second time before frmIsAddress is shown.
                    if (GB.IsNetworkAvailable())
                    {
                        DALVEZA.frmIsAddress f = new DALVEZA.frmIsAddress();
                        f.ShowDialog();
                    }
                }
                btnRegister.Enabled = true;
                button1.Enabled = false;
            }
            else
            {
                // GetAuthCode gets every entry in trimmed form, including the read-only hardware
                // serial and MAC address; when it returns true, the key it fetched is read from
                // GB.ProductKey.
                if (GB.GetAuthCode(txtcompany.Text.Trim(), txtEmail.Text.Trim(), txtPhone.Text.Trim(), txtAddress.Text.Trim(), txtProductName.Text.Trim(), txtUserName.Text.Trim(), txthardwareserial.Text.Trim(), txtSerialKey.Text.Trim(), txtmacaddress.Text.Trim()) == true)
                {
                    textBox1.Text = GB.ProductKey;
                    bool flag = passwordEntry(textBox1.Text.Trim(), txtUserName.Text.Trim(), txtSerialKey.Text.Trim());
                    if (flag)
                    {
                        if (GB.SaveAuthCode(txtcompany.Text.Trim(), txtEmail.Text.Trim(), txtPhone.Text.Trim(), txtAddress.Text.Trim(), txtProductName.Text.Trim(), txtUserName.Text.Trim(), txthardwareserial.Text.Trim(), txtSerialKey.Text.Trim(), txtmacaddress.Text.Trim(), GB.ProductKey) == true)
                        {
                            // The save counts as successful when the server answer is "true" or
                            // equals the product key, compared without regard to case; any other
                            // answer is shown as an error, but the registration already stored by
                            // passwordEntry stays.
                            if (GB.SaveAuthCodeResult.ToLower() == "true" || GB.SaveAuthCodeResult.ToLower() == textBox1.Text.Trim().ToLower())
                            {
                            }
                            else
                            {
                                MessageBox.Show("error in save customer details " + GB.SaveAuthCodeResult);
                            }
                        }
                        else
                        {
                            MessageBox.Show("error in save customer details " + GB.ErrorLog);
                        }
                    }
                    else
                    {
                        btnRegister.Enabled = true;
                        // A key that splits on '-' into anything other than 8 parts is reported as
                        // already registered; an 8-part key that failed validation is shown with
                        // an "authcode not match" message. For example, "A-B-C-D-E-F-G-H" has 8
                        // parts.
                        if (GB.ProductKey.Split('-').Length != 8)
                        {
                            MessageBox.Show("För hjälp kontakta er återförsäljare eller skicka mail till support@license-portal.example", "Licensen är redan registrerad");
                        }
                        else
                            MessageBox.Show("authcode not match " + GB.ProductKey);
                    }
                }
                else
                {
                    MessageBox.Show(GB.ErrorLog);
                    btnRegister.Enabled = true;

                }
            }
            // Every failure branch above re-enables btnRegister, so it is still disabled only
            // after a validated key; only then are the entry fields in groupBox3 locked.
            if (btnRegister.Enabled == false)
            {
                foreach (Control con in groupBox3.Controls)
                    con.Enabled = false;
            }

            this.Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Builds the manual registration text, one labelled line per field with a spacer line
        /// after each, plus the application caption and version from GblVal. It replaces the
        /// clipboard content with that text and shows frmAlertWPFManulLic. It must run on an STA
        /// thread, which the Invoke in btnRegister_Click provides.
        /// </summary>
        void setclipboard()
        {
            StringBuilder str = new StringBuilder();
            str.AppendLine("Skicka registeringstexten till registrera@license-portal.example");
            str.AppendLine(" ");
            str.AppendLine("User Name : " + txtUserName.Text);
            str.AppendLine(" ");
            str.AppendLine("Company Name : " + txtcompany.Text);
            str.AppendLine(" ");
            str.AppendLine("Email : " + txtEmail.Text);
            str.AppendLine(" ");
            str.AppendLine("Phone No. : " + txtPhone.Text);
            str.AppendLine(" ");
            str.AppendLine("Address : " + txtAddress.Text);
            str.AppendLine(" ");
            str.AppendLine("Serial Key : " + txtSerialKey.Text);
            str.AppendLine(" ");
            str.AppendLine("Bluebeam Product Name : " + txtProductName.Text);
            str.AppendLine(" ");
            str.AppendLine("Hardware Serial : " + txthardwareserial.Text);
            str.AppendLine(" ");
            str.AppendLine("Mac Address : " + txtmacaddress.Text);
            str.AppendLine(" ");
            str.AppendLine("Application : " + GblVal.brandcatpion);
            str.AppendLine(" ");
            str.AppendLine("Version : " + GblVal.version);
            str.AppendLine(" ");
            Clipboard.SetText(str.ToString());
            DALVEZA.frmAlertWPFManulLic f = new DALVEZA.frmAlertWPFManulLic();
            f.ShowDialog();

        }

        /// <summary>
        /// Runs after the constructor. It centers the form, sets tooltips, reads the MAC address
        /// and disk serial, and fills each field from the registry wherever a value is stored. It
        /// then checks the stored credentials and picks the online or offline layout. Its local
        /// reged hides the field of the same name, so the field keeps the constructor's value.
        /// </summary>
        private void Form3_Load(object sender, EventArgs e)
        {
            this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Width) / 2,
              (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2);
            RegistryKey regRO = Registry.CurrentUser;

            regRO = regRO.CreateSubKey(regPath);
            string reged = regRO.GetValue("Registered") as string;
            string cpass = string.Empty;
            if (regRO.GetValue("Registered") == null)
            {
                cpass = (string)regRO.GetValue("Password");
                if (regRO.GetValue("Password") as string == null)
                    cpass = string.Empty;
                reged = string.Empty;
            }

            toolTip1.SetToolTip(txtUserName, "Ange för- och efternamn");
            toolTip1.SetToolTip(txtcompany, "Företag: is Ange företagsnamn");
            toolTip1.SetToolTip(txtAddress, "Ange adress och postadress");
            toolTip1.SetToolTip(txtEmail, "Ange mailadress det är till denna adress som registreringskoden kommer att skickas.");
            toolTip1.SetToolTip(txtPhone, "Ange telefonnummer");
            toolTip1.SetToolTip(txtSerialKey, "Serienumret siter på installationsmediet.");
            toolTip1.SetToolTip(txtProductName, "CAD program name - read only");
            toolTip1.SetToolTip(txthardwareserial, "Hardware serial - read only");
            toolTip1.SetToolTip(txtmacaddress, "MAC ID - read only");
            // The register button's tooltip depends on the network state recorded by the
            // constructor, because the button's job changes between online activation and copying
            // to the clipboard.
            if (IsNetworkAvailable)
            {
                toolTip1.SetToolTip(btnRegister, "Licens aktivering via internet. Er dator måste vara ansluten till internet vid aktivering.");
            }
            else
            {
                toolTip1.SetToolTip(btnRegister, "Kopierar all information i dialogen för att klistras in i ett mail");
            }
            toolTip1.SetToolTip(textBox1, "Klistra in produktnyckel som återsänds efter registrering.");
            toolTip1.SetToolTip(button3, "Det har uppstått störningar för standard redistreringen vänligen genomför registrering med vår alternative registreringsväg.");


            DALVEZA.BrandLicense license = new DALVEZA.BrandLicense();
            txtmacaddress.Text = license.GetMACAddress();
            txthardwareserial.Text = license.GetHardDiskSerial();
            txtProductName.Text = GblVal.CADProductNameToInstall;


            // Each value is read with "as string", so a missing value or a value that is not text
            // becomes null and leaves its field as the designer set it.
            string uname = regRO.GetValue("UserName") as string;
            string cpyname = regRO.GetValue("CompanyName") as string;
            string sno = regRO.GetValue("SerialKey") as string;
            string mail = regRO.GetValue("Email") as string;
            string phoneno = regRO.GetValue("Phone") as string;
            string address = regRO.GetValue("Address") as string;

            if (regRO.GetValue("Email") as string != null)
            {
                txtEmail.Text = mail;
            }
            if (regRO.GetValue("Phone") as string != null)
            {
                txtPhone.Text = phoneno;
            }
            if (regRO.GetValue("Address") as string != null)
            {
                txtAddress.Text = address;
            }

            if (regRO.GetValue("UserName") as string != null)
            {
                txtUserName.Text = uname;
            }
            else
                uname = string.Empty;

            if (regRO.GetValue("CompanyName") as string != null)
            {
                txtcompany.Text = cpyname;
            }

            if (regRO.GetValue("SerialKey") as string != null)
                txtSerialKey.Text = sno;
            else
                sno = string.Empty;

            license = new DALVEZA.BrandLicense();
            // The stored user name and serial key are checked with the password given to the
            // constructor. A match marks the form as registered, disables every top-level control
            // so nothing can be edited, and rewrites "Registered" as "true".
            if (license.ValidateLicense(uname, sno, getpassword))
            {
                IsRegistered = true;
                foreach (Control con in Controls)
                    con.Enabled = false;
                regRO.SetValue("Registered", "true");
            }
            else
            {
                string prPrefix = regRO.GetValue("CADProgram") as string;
                // When the stored product name differs from the product being installed, the
                // loaded entries belong to a different product and are cleared, so they are not
                // reused for this registration.
                if (prPrefix != txtProductName.Text)
                {
                    txtEmail.Text = string.Empty;
                    txtPhone.Text = string.Empty;
                    txtAddress.Text = string.Empty;
                    txtUserName.Text = string.Empty;
                    txtcompany.Text = string.Empty;
                    txtSerialKey.Text = string.Empty;
                    textBox1.Text = string.Empty;
                }

                foreach (Control con in Controls)
                    con.Enabled = true;
                enablecopytoclip();
            }

            // An explicitly unregistered state also clears any stored password, so a leftover key
            // cannot be read back on a later start.
            if (regRO.GetValue("Registered") as string == "false")
            {
                regRO.SetValue("Password", string.Empty);
            }
            // Both branches call savedata through the switch methods, so the entries as they stand
            // now, including any cleared above, are written back before Initialise runs.
            if (IsOnlineRegistration)
            {
                btnRegister.Text = "Slutför Online registrering";
                switchToOnline(sender, e);
                
                enablecopytoclip();
            }
            else
            {
                switchToOffline(null, null);
                
            }
            
            
        }


        /// <summary>
        /// Shared handler, also wired to txtcompany's TextChanged, that re-evaluates which register
        /// button may be used.
        /// </summary>
        private void txtUserName_TextChanged(object sender, EventArgs e)
        {
            enablecopytoclip();
        }

        private void txtEmail_TextChanged(object sender, EventArgs e)
        {
            enablecopytoclip();
        }

        private void txtPhone_TextChanged(object sender, EventArgs e)
        {
            enablecopytoclip();
        }

        private void txtAddress_TextChanged(object sender, EventArgs e)
        {
            enablecopytoclip();
        }

        private void txtSerialKey_TextChanged(object sender, EventArgs e)
        {
            enablecopytoclip();
        }

        /// <summary>
        /// Enables registration only when user name, company, email, address, serial key and phone
        /// are all non-empty; whitespace counts as filled, and the read-only product, hardware and
        /// MAC fields are not checked. A slow connection enables button3 instead of btnRegister.
        /// With no network the product key box is also shown for manual entry.
        /// </summary>
        private void enablecopytoclip()
        {
            if (txtUserName.Text != string.Empty && txtcompany.Text != string.Empty && txtEmail.Text != string.Empty && txtAddress.Text != string.Empty && txtSerialKey.Text != string.Empty && txtPhone.Text != string.Empty)
            {
                if (IsSlowSpeed)
                {
                    button3.Enabled = true;
                    btnRegister.Enabled = false;
                }
                else
                {
                    button3.Enabled = false;
                    btnRegister.Enabled = true;
                }
                if (IsNetworkAvailable == false)
                {
                    groupBox1.Visible = true;
                }
            }
            else
            {
                btnRegister.Enabled = false;
                button3.Enabled = false;
            }
        }

        /// <summary>
        /// Toggles the width between 440 and 880 pixels and then re-centers; any width other than
        /// 440 is set to 440.
        /// </summary>
        private void btnExpand_Click(object sender, EventArgs e)
        {
            if (this.Width == 440)
            {
                this.Width = 880;
            }
            else
            {
                this.Width = 440;
            }
            this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Width) / 2,
              (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2);
        }

        /// <summary>
        /// Only warns on leaving the field; focus still moves and the text is kept, and
        /// btnRegister_Click checks the same prefix again.
        /// </summary>
        private void txtSerialKey_Leave(object sender, EventArgs e)
        {
            if (!txtSerialKey.Text.Trim().StartsWith("CDVS-"))
            {
                MessageBox.Show("Ange att giltigt licensnummer");
            }
        }

        private void groupBox4_Enter(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// Fallback for an unstable connection. It saves the trimmed entries as unregistered in the
        /// registry and in GblVal.IxdeRoReg, then opens the registration web page with every field
        /// passed as an escaped query parameter. ApplicationCode is the serial key up to its first
        /// dash: "CDVS-1234-5678" gives "CDVS".
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            groupBox1.Visible = true;
            RegistryKey regWR = Microsoft.Win32.Registry.CurrentUser;
            regWR = regWR.CreateSubKey(regPath);
            regWR.SetValue("UserName", txtUserName.Text.Trim());
            regWR.SetValue("CompanyName", txtcompany.Text.Trim());
            regWR.SetValue("SerialKey", txtSerialKey.Text.Trim());
            regWR.SetValue("Email", txtEmail.Text.Trim());
            regWR.SetValue("Phone", txtPhone.Text.Trim());
            regWR.SetValue("Address", txtAddress.Text.Trim());
            regWR.SetValue("Registered", "false");
            regWR.SetValue("CADProgram", txtProductName.Text.Trim());
            regWR.SetValue("Password", string.Empty);

            GblVal.IxdeRoReg.UserName = txtUserName.Text.Trim();
            GblVal.IxdeRoReg.CompanyName = txtcompany.Text.Trim();
            GblVal.IxdeRoReg.SerialKey = txtSerialKey.Text.Trim();
            GblVal.IxdeRoReg.Email = txtEmail.Text.Trim();
            GblVal.IxdeRoReg.Phone = txtPhone.Text.Trim();
            GblVal.IxdeRoReg.Address = txtAddress.Text.Trim();
            GblVal.IxdeRoReg.Registered = "false";
            GblVal.IxdeRoReg.CADProgram = txtProductName.Text.Trim();
            GblVal.IxdeRoReg.Password = string.Empty;
            string regsubmitstr = "https://license-portal.example/IxdeRoRegister/Register.aspx?ProductName=" + Uri.EscapeDataString(txtProductName.Text) + "&HardwareSerial=" + Uri.EscapeDataString(txthardwareserial.Text) + "&SerialKey=" + Uri.EscapeDataString(txtSerialKey.Text) + "&MACAddress=" + Uri.EscapeDataString(txtmacaddress.Text) + "&UserName=" + Uri.EscapeDataString(txtUserName.Text) + "&ApplicationCode=" + Uri.EscapeDataString(txtSerialKey.Text.Split('-').First()) + "&CompanyName=" + Uri.EscapeDataString(txtcompany.Text) + "&Email=" + Uri.EscapeDataString(txtEmail.Text) + "&Phone=" + Uri.EscapeDataString(txtPhone.Text) + "&Address=" + Uri.EscapeDataString(txtAddress.Text);
            // On Unix the URL is handed to xdg-open, wrapped in quotes so it stays one argument;
            // on other platforms Process.Start is given the URL itself.
            var process1 = Environment.OSVersion.Platform == PlatformID.Unix ? System.Diagnostics.Process.Start("xdg-open", "\"" + regsubmitstr + "\"") : System.Diagnostics.Process.Start(regsubmitstr);
        }

        /// <summary>
        /// Manual path, second step: loads a .cdlic file as an object array of exactly 13 entries.
        /// Indices 0 to 8 must match company, email, phone, address, product, user name, hardware
        /// serial, serial key and MAC address after trimming and lowercasing. On a match the key
        /// from index 9 goes into textBox1, only OK stays enabled, and the entry controls are
        /// locked; button1 then validates the key through passwordEntry.
        /// </summary>
        private void btnPaste_Click(object sender, EventArgs e)
        {
            btnPaste.Enabled = false;
            System.Windows.Forms.OpenFileDialog opfd = new System.Windows.Forms.OpenFileDialog();
            opfd.Filter = "*.cdlic|*.cdlic";
            opfd.Title = "Select File to apply License";
            if (opfd.ShowDialog() == DialogResult.OK)
            {
                licobj = GblVal.DeserialiseObject<object[]>(opfd.FileName);
                // A file that cannot be read as an array, or one with any other length, is refused
                // before any index is read, which rules out an IndexOutOfRangeException below.
                if (licobj == null || licobj.Length != 13)
                {
                    StringBuilder str = new StringBuilder();
                    str.AppendLine("Ogiltig licensfil.");
                    str.AppendLine("Ni har valt en fil som inte är en licensfil.");
                    MessageBox.Show(str.ToString());
                    textBox1.Text = string.Empty;
                    btnPaste.Enabled = true;
                    btnRegister.Enabled = true;
                    button1.Enabled = false;
                }
                else
                {
                    string compname = Convert.ToString(licobj[0]);
                    string email = Convert.ToString(licobj[1]);
                    string phone = Convert.ToString(licobj[2]);
                    string address = Convert.ToString(licobj[3]);
                    string prodname = Convert.ToString(licobj[4]);
                    string username = Convert.ToString(licobj[5]);
                    string hardwareserial = Convert.ToString(licobj[6]);
                    string license = Convert.ToString(licobj[7]);
                    string macaddress = Convert.ToString(licobj[8]);
                    // The key, date and days are stored in fields before the match check, so a
                    // file that fails the check still leaves them set and licobj non-null.
                    licobjpwd = Convert.ToString(licobj[9]);
                    licobjregdate = Convert.ToString(licobj[10]);
                    licobjtotaldays = Convert.ToString(licobj[11]);
                    if (compname.ToLower().Trim() == txtcompany.Text.ToLower().Trim() && email.ToLower().Trim() == txtEmail.Text.ToLower().Trim() && phone.ToLower().Trim() == txtPhone.Text.ToLower().Trim() && address.ToLower().Trim() == txtAddress.Text.ToLower().Trim() && prodname.ToLower().Trim() == txtProductName.Text.ToLower().Trim() && username.ToLower().Trim() == txtUserName.Text.ToLower().Trim() && hardwareserial.ToLower().Trim() == txthardwareserial.Text.ToLower().Trim() && license.ToLower().Trim() == txtSerialKey.Text.ToLower().Trim())
                    {
                        // The MAC address is checked separately but fails with the same
                        // invalid-file message, so the user cannot tell which field did not match.
                        if (macaddress.ToLower().Trim() == txtmacaddress.Text.ToLower().Trim())
                        {
                            MessageBox.Show("Registrering av Licensen är nu genomförd.");
                            textBox1.Text = licobjpwd;
                            btnRegister.Enabled = false;
                            button1.Enabled = true;

                            foreach (Control cont in groupBox3.Controls)
                                cont.Enabled = false;
                            groupBox1.Visible = false;
                            button2.Enabled = false;
                            buttononline.Enabled = false;
                            linkLabeloffline.Enabled = false;
                        }
                        else
                        {
                            StringBuilder str = new StringBuilder();
                            str.AppendLine("Ogiltig licensfil.");
                            str.AppendLine("Ni har valt en fil som inte är en licensfil.");
                            MessageBox.Show(str.ToString());
                            textBox1.Text = string.Empty;
                            btnPaste.Enabled = true;
                            btnRegister.Enabled = true;
                            button1.Enabled = false;

                        }
                    }
                    else
                    {
                        StringBuilder str = new StringBuilder();
                        str.AppendLine("Ogiltig licensfil.");
                        str.AppendLine("Ni har valt en fil som inte är en licensfil.");
                        MessageBox.Show(str.ToString());
                        textBox1.Text = string.Empty;
                        btnPaste.Enabled = true;
                        btnRegister.Enabled = true;
                        button1.Enabled = false;

                    }
                }
            }
            else
            {
                // Cancelling the file dialog resets to the same state as a rejected file: no key,
                // paste and register enabled, OK disabled.
                textBox1.Text = string.Empty;
                btnPaste.Enabled = true;
                btnRegister.Enabled = true;
                button1.Enabled = false;
            }
        }

        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Chooses online activation and disables both mode choices, so the mode can be chosen only
        /// once per form.
        /// </summary>
        private void Buttononline_Click(object sender, EventArgs e)
        {
            IsOnlineRegistration = true;
            linkLabeloffline.Enabled = false;
            buttononline.Enabled = false;
            switchToOnline(sender, e);
            enablecopytoclip();
        }

        /// <summary>
        /// Saves the entries first, then switches to the clipboard-and-file layout and runs
        /// Initialise; saving first matters because Initialise may close the form.
        /// </summary>
        private void switchToOffline(object sender, LinkLabelLinkClickedEventArgs e)
        {
            savedata();
            CenterToScreen();
            this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Width) / 2,
              (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2);
            IsOnlineRegistration = false;
            btnRegister.Text = "Kopiera till klippbordet";
            button3.Visible = false;
            btnPaste.Visible = true;
            Initialise();
        }


        /// <summary>
        /// Saves the entries first, then shows the online layout with button3 and moves btnRegister
        /// to x = 5, hides the paste button and the product key box, and runs Initialise.
        /// </summary>
        private void switchToOnline(object sender, EventArgs e)
        {
            savedata();
            CenterToScreen();
            this.Location = new Point((Screen.PrimaryScreen.Bounds.Width - this.Width) / 2,
              (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2);
            IsOnlineRegistration = true;
            btnRegister.Text = "Slutför Online registrering";
            button3.Visible = true;
            btnRegister.Location = new Point(5, btnRegister.Location.Y);
            btnPaste.Visible = false;
            groupBox1.Visible = false;
            Initialise();
        }

        /// <summary>
        /// Probes the network again and fits the layout to the result for a machine that is not
        /// registered. Online mode without a network asks whether to continue manually and closes
        /// the form on refusal. A network with an unreachable license address shows frmIsAddress
        /// and closes the form. Otherwise the form gets the offline layout, or for online mode runs
        /// the speed test that sets IsSlowSpeed.
        /// </summary>
        private void Initialise()
        {
            GetLicenseBL GB = new GetLicenseBL();
            IsNetworkAvailable = GB.IsNetworkAvailable();
            // reged is the field read in the constructor; Form3_Load's stored value is not seen
            // here.
            if (!IsNetworkAvailable && IsOnlineRegistration && reged.ToLower() != "true")
            {
                StringBuilder str = new StringBuilder();
                str.AppendLine("Internet är inte tillgängligt för Online registrering av " + GblVal.brandcatpion + ".");
                str.AppendLine("Klicka på OK för att starta manuell registrering av " + GblVal.brandcatpion + ".");
                str.AppendLine("Eller avbryt och för att slutföra registreringen när dator har tillgång till internet.");
                using (frmYesNo4 f = new frmYesNo4(str.ToString()))
                {
                    if (f.ShowDialog() == DialogResult.OK)
                    {

                    }
                    else
                    {
                        this.Close();
                    }
                }
            }
            if (IsNetworkAvailable && IsOnlineRegistration && reged.ToLower() != "true" && !GB.IsAddressAvailable())
            {
                StringBuilder str = new StringBuilder();
                str.AppendLine("Internet är tillgängligt för OnLine registrering av " + GblVal.brandcatpion + ". Men registreringssidan www.license-portal.example (IxdeRo licensserver) är inte godkänd sida i er dator. Kontakta er system administratör som godkänner komunikation med www.license-portal.example.");
                str.AppendLine("Gör därefter nytt försök att registrera.");
                str.AppendLine("Kvarstår problem med registrering kontaktat support@license-portal.example.");
                DALVEZA.frmIsAddress f = new DALVEZA.frmIsAddress();
                f.ShowDialog();
                this.Close();
            }
            else if (!IsNetworkAvailable)
            {
                // With no network, a registered machine keeps its current layout; only an
                // unregistered one is given the copy-to-clipboard layout.
                if (reged.ToLower() != "true")
                {
                    btnRegister.Text = "Kopiera till klippbordet";
                    button3.Visible = false;
                    btnPaste.Visible = true;
                }
            }
            else
            {
                if (IsOnlineRegistration == false)
                {
                    btnRegister.Text = "Kopiera till klippbordet";
                    button3.Visible = false;
                    btnPaste.Visible = true;
                }
                else
                {
                    button3.Visible = true;
                    btnRegister.Location = new Point(5, btnRegister.Location.Y);
                    if (reged.ToLower() != "true")
                    {
                        frmInternetSpeed f = new frmInternetSpeed();
                        var res = f.ShowDialog();

                        if (res == DialogResult.OK)
                            IsSlowSpeed = false;
                        else
                            IsSlowSpeed = true;
                    }
                }
            }
        }
        /// <summary>
        /// Writes the current entries to the registry without trimming and to GblVal.IxdeRoReg in
        /// trimmed form, then serialises the latter when it exists. "Registered" and "Password"
        /// follow IsRegistered, so an unregistered form always stores an empty password.
        /// </summary>
        void savedata()
        {
            RegistryKey regWR = Microsoft.Win32.Registry.CurrentUser;
            regWR = regWR.CreateSubKey(regPath);
            regWR.SetValue("UserName", txtUserName.Text);
            regWR.SetValue("CompanyName", txtcompany.Text);
            regWR.SetValue("SerialKey", txtSerialKey.Text);
            regWR.SetValue("Email", txtEmail.Text);
            regWR.SetValue("Phone", txtPhone.Text);
            regWR.SetValue("Address", txtAddress.Text);
            regWR.SetValue("Registered", IsRegistered ? "true" : "false");
            regWR.SetValue("CADProgram", txtProductName.Text);
            regWR.SetValue("Password", IsRegistered ? getpassword : string.Empty);
            if (GblVal.IxdeRoReg != null)
            {
                GblVal.IxdeRoReg.UserName = txtUserName.Text.Trim();
                GblVal.IxdeRoReg.CompanyName = txtcompany.Text.Trim();
                GblVal.IxdeRoReg.SerialKey = txtSerialKey.Text.Trim();
                GblVal.IxdeRoReg.Email = txtEmail.Text.Trim();
                GblVal.IxdeRoReg.Phone = txtPhone.Text.Trim();
                GblVal.IxdeRoReg.Address = txtAddress.Text.Trim();
                GblVal.IxdeRoReg.Registered = IsRegistered ? "true" : "false";
                GblVal.IxdeRoReg.CADProgram = txtProductName.Text.Trim();
                GblVal.IxdeRoReg.Password = IsRegistered ? getpassword : string.Empty;
                GblVal.IxdeRoReg.WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName;
                GblVal.SerialiseObject<IxdeRoRegistry>(GblVal.IxdeRoReg, GblVal.sysfilename);
            }
        }

        /// <summary>
        /// Chooses manual activation, disables both mode choices, and passes the click on to
        /// switchToOffline.
        /// </summary>
        private void LinkLabeloffline_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            IsOnlineRegistration = false;
            linkLabeloffline.Enabled = false;
            buttononline.Enabled = false;
            switchToOffline(sender, e);
        }

        /// <summary>
        /// Disposes the designer's component container, which owns the tooltip, before the base
        /// form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout. The product key box groupBox1 starts hidden, btnPaste and button3
        /// share the same position so the switch methods show only one, and the product name,
        /// hardware serial and MAC fields are read-only. txtcompany's TextChanged is wired to
        /// txtUserName_TextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3));
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnPaste = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtProductName = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.txtmacaddress = new System.Windows.Forms.TextBox();
            this.txthardwareserial = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtSerialKey = new System.Windows.Forms.TextBox();
            this.txtcompany = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.button3 = new System.Windows.Forms.Button();
            this.btnRegister = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblFyll = new System.Windows.Forms.Label();
            this.linkLabeloffline = new System.Windows.Forms.LinkLabel();
            this.label17 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label18 = new System.Windows.Forms.Label();
            this.buttononline = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(183, 42);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(73, 23);
            this.button1.TabIndex = 8;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(262, 42);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(73, 23);
            this.button2.TabIndex = 9;
            this.button2.Text = "Cancel";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(130, 27);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(226, 20);
            this.textBox1.TabIndex = 7;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Location = new System.Drawing.Point(314, 314);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(258, 50);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Visible = false;
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(3, 15);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(34, 48);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(36, 27);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(91, 16);
            this.label1.TabIndex = 3;
            this.label1.Text = "Product Key";
            // 
            // btnPaste
            // 
            this.btnPaste.Location = new System.Drawing.Point(183, 10);
            this.btnPaste.Name = "btnPaste";
            this.btnPaste.Size = new System.Drawing.Size(152, 23);
            this.btnPaste.TabIndex = 10;
            this.btnPaste.Text = "Lägg till License";
            this.btnPaste.UseVisualStyleBackColor = true;
            this.btnPaste.Click += new System.EventHandler(this.btnPaste_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.txtEmail);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.txtPhone);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.txtAddress);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.txtProductName);
            this.groupBox3.Controls.Add(this.label5);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.txtmacaddress);
            this.groupBox3.Controls.Add(this.txthardwareserial);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Controls.Add(this.label21);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.txtSerialKey);
            this.groupBox3.Controls.Add(this.txtcompany);
            this.groupBox3.Controls.Add(this.txtUserName);
            this.groupBox3.Location = new System.Drawing.Point(301, 7);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(343, 266);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label9.Location = new System.Drawing.Point(4, 131);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(57, 16);
            this.label9.TabIndex = 13;
            this.label9.Text = "E-post:";
            // 
            // txtEmail
            // 
            this.txtEmail.Location = new System.Drawing.Point(149, 131);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new System.Drawing.Size(180, 20);
            this.txtEmail.TabIndex = 3;
            this.txtEmail.TextChanged += new System.EventHandler(this.txtEmail_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label8.Location = new System.Drawing.Point(4, 164);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(61, 16);
            this.label8.TabIndex = 11;
            this.label8.Text = "Tele nr:";
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(149, 164);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(180, 20);
            this.txtPhone.TabIndex = 4;
            this.txtPhone.TextChanged += new System.EventHandler(this.txtPhone_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(4, 97);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(57, 16);
            this.label7.TabIndex = 9;
            this.label7.Text = "Adress";
            // 
            // txtAddress
            // 
            this.txtAddress.Location = new System.Drawing.Point(149, 97);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(180, 20);
            this.txtAddress.TabIndex = 2;
            this.txtAddress.TextChanged += new System.EventHandler(this.txtAddress_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(4, 235);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(141, 16);
            this.label6.TabIndex = 7;
            this.label6.Text = "BlueBeam program";
            // 
            // txtProductName
            // 
            this.txtProductName.Location = new System.Drawing.Point(149, 234);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.ReadOnly = true;
            this.txtProductName.Size = new System.Drawing.Size(180, 20);
            this.txtProductName.TabIndex = 10;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(4, 310);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(102, 16);
            this.label5.TabIndex = 5;
            this.label5.Text = "MAC Address";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(4, 273);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(105, 16);
            this.label4.TabIndex = 5;
            this.label4.Text = "Hardware Key";
            // 
            // txtmacaddress
            // 
            this.txtmacaddress.Location = new System.Drawing.Point(149, 310);
            this.txtmacaddress.Name = "txtmacaddress";
            this.txtmacaddress.ReadOnly = true;
            this.txtmacaddress.Size = new System.Drawing.Size(226, 20);
            this.txtmacaddress.TabIndex = 12;
            // 
            // txthardwareserial
            // 
            this.txthardwareserial.Location = new System.Drawing.Point(149, 273);
            this.txthardwareserial.Name = "txthardwareserial";
            this.txthardwareserial.ReadOnly = true;
            this.txthardwareserial.Size = new System.Drawing.Size(226, 20);
            this.txthardwareserial.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(4, 196);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(111, 16);
            this.label3.TabIndex = 3;
            this.label3.Text = "Licensnummer:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label21.Location = new System.Drawing.Point(4, 61);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(62, 16);
            this.label21.TabIndex = 3;
            this.label21.Text = "Företag";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(4, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(111, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Användarnamn";
            // 
            // txtSerialKey
            // 
            this.txtSerialKey.Location = new System.Drawing.Point(149, 196);
            this.txtSerialKey.Name = "txtSerialKey";
            this.txtSerialKey.Size = new System.Drawing.Size(180, 20);
            this.txtSerialKey.TabIndex = 5;
            this.txtSerialKey.TextChanged += new System.EventHandler(this.txtSerialKey_TextChanged);
            this.txtSerialKey.Leave += new System.EventHandler(this.txtSerialKey_Leave);
            // 
            // txtcompany
            // 
            this.txtcompany.Location = new System.Drawing.Point(149, 61);
            this.txtcompany.Name = "txtcompany";
            this.txtcompany.Size = new System.Drawing.Size(180, 20);
            this.txtcompany.TabIndex = 1;
            this.txtcompany.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(149, 27);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(180, 20);
            this.txtUserName.TabIndex = 0;
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btnPaste);
            this.groupBox4.Controls.Add(this.button1);
            this.groupBox4.Controls.Add(this.button3);
            this.groupBox4.Controls.Add(this.button2);
            this.groupBox4.Controls.Add(this.btnRegister);
            this.groupBox4.Location = new System.Drawing.Point(302, 300);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(342, 71);
            this.groupBox4.TabIndex = 6;
            this.groupBox4.TabStop = false;
            this.groupBox4.Enter += new System.EventHandler(this.groupBox4_Enter);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(183, 10);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(152, 23);
            this.button3.TabIndex = 9;
            this.button3.Text = "Instabil internet anslutning";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(9, 11);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(166, 23);
            this.btnRegister.TabIndex = 6;
            this.btnRegister.Text = "Slutför Online registrering";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // lblFyll
            // 
            this.lblFyll.AutoSize = true;
            this.lblFyll.Location = new System.Drawing.Point(305, 280);
            this.lblFyll.Name = "lblFyll";
            this.lblFyll.Size = new System.Drawing.Size(148, 13);
            this.lblFyll.TabIndex = 19;
            this.lblFyll.Text = "Fyll i samtliga fält för registring.";
            // 
            // linkLabeloffline
            // 
            this.linkLabeloffline.AutoSize = true;
            this.linkLabeloffline.Location = new System.Drawing.Point(177, 151);
            this.linkLabeloffline.Name = "linkLabeloffline";
            this.linkLabeloffline.Size = new System.Drawing.Size(88, 13);
            this.linkLabeloffline.TabIndex = 32;
            this.linkLabeloffline.TabStop = true;
            this.linkLabeloffline.Text = "Aktivera manuellt";
            this.linkLabeloffline.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabeloffline_LinkClicked);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(49, 151);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(126, 13);
            this.label17.TabIndex = 31;
            this.label17.Text = "Ingen tillgång till internet?";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label18);
            this.groupBox5.Controls.Add(this.buttononline);
            this.groupBox5.Location = new System.Drawing.Point(20, 7);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(275, 100);
            this.groupBox5.TabIndex = 30;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Aktivera licens";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(8, 28);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(228, 13);
            this.label18.TabIndex = 1;
            this.label18.Text = "Aktivera licens för IxdeRo BBVVS online";
            // 
            // buttononline
            // 
            this.buttononline.Location = new System.Drawing.Point(66, 58);
            this.buttononline.Name = "buttononline";
            this.buttononline.Size = new System.Drawing.Size(143, 23);
            this.buttononline.TabIndex = 0;
            this.buttononline.Text = "Aktivera nu";
            this.buttononline.UseVisualStyleBackColor = true;
            this.buttononline.Click += new System.EventHandler(this.Buttononline_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = DALVEZA.Properties.Resources.BRAND13;
            this.pictureBox2.Location = new System.Drawing.Point(12, 300);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(283, 57);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 9;
            this.pictureBox2.TabStop = false;
            // 
            // Form3
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(659, 376);
            this.Controls.Add(this.linkLabeloffline);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.lblFyll);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "Form3";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Registrera ";
            this.Load += new System.EventHandler(this.Form3_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
