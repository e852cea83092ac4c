/*
 * Opens Form3 through TestBase helpers, fills its fields and clicks its buttons. Each test then
 * checks what DialogWatcher saw, the registry values and the system file. Private members are
 * reached by name through reflection (Field, Invoke, and GetField for IsSlowSpeed), so renaming a
 * control or handler in Form3 breaks these tests at run time, not at compile time. Network
 * conditions come from GoOffline and UseServiceOn. The speed tests open local TCP listeners that
 * never answer, so the licence call waits until the form gives up.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DALVEZA;
using NUnit.Framework;

namespace SecureApp.Tests
{
    // The start and the registration window, driven through its own buttons.
    public class RegistrationWindowTests : TestBase
    {
        [Test]
        public void Start_UnregisteredMachine_OpensRegistrationWindowAndReportsItsAnswer()
        {
            using (DialogWatcher dialogs = new DialogWatcher { AnswerRegistrationWindow = true, Answer = DialogResult.Cancel })
            {
                // Program and Main are not public, so Main is found by reflection; the arguments
                // are product and system file, in the order Main reads them.
                MethodInfo main = typeof(Form3).Assembly.GetType("SecureApp.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
                int exit = (int)main.Invoke(null, new object[] { new[] { Product, SysFile } });

                // Cancel in the registration window means not registered, which Main reports as
                // exit code 1.
                Assert.That(exit, Is.EqualTo(1));
                Assert.That(dialogs.Saw("Form3"));
                Assert.That(Reg.GetValue("Registered"), Is.EqualTo("false"));
                // The system file gets an install date even though registration was refused.
                Assert.That(GblVal.DeserialiseObject<IxdeRoRegistry>(SysFile).Install, Is.Not.Empty);
            }
        }

        [Test]
        public void Window_Online_ShowsThisMachineAndSavedValues()
        {
            Reg.SetValue("UserName", "Anna Andersson");
            Reg.SetValue("CADProgram", Product);
            Form3 form = OpenWindow();
            BrandLicense license = new BrandLicense();

            // The window shows the same machine values that BrandLicense reports.
            Assert.That(Field<TextBox>(form, "txtmacaddress").Text, Is.EqualTo(license.GetMACAddress()));
            Assert.That(Field<TextBox>(form, "txthardwareserial").Text, Is.EqualTo(license.GetHardDiskSerial()).And.Not.Empty);
            Assert.That(Field<TextBox>(form, "txtProductName").Text, Is.EqualTo(Product));
            Assert.That(Field<TextBox>(form, "txtUserName").Text, Is.EqualTo("Anna Andersson"));
            Assert.That(Field<PictureBox>(form, "pictureBox1").Image, Is.Not.Null);
            // A connection within the speed cut-off keeps the online register button.
            Assert.That(Field<bool>(form, "IsSlowSpeed"), Is.False);
            Assert.That(Field<Button>(form, "btnRegister").Text, Is.EqualTo("Slutför Online registrering"));
        }

        [Test]
        public void Window_Offline_SaysSoAndOffersManualRegistration()
        {
            GoOffline();
            using (DialogWatcher dialogs = new DialogWatcher())
            {
                Form3 form = OpenWindow();

                Assert.That(dialogs.Saw("Datorn saknar internet anslutning."));
                Assert.That(Field<Button>(form, "btnRegister").Text, Is.EqualTo("Kopiera till klippbordet"));
                Assert.That(Field<Button>(form, "btnPaste").Visible, Is.True);
                Assert.That(Field<Button>(form, "button3").Visible, Is.False);
            }
        }

        [Test]
        public void SpeedTest_ServiceTooSlow_AnswersCancel()
        {
            // Port 0 lets the system pick a free port; the listener is started but never accepts,
            // so GetDummyKey gets no answer.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            UseServiceOn(((IPEndPoint)silent.LocalEndpoint).Port);
            // With a 300 ms cut-off the form answers Cancel on the first 100 ms tick past it.
            GblVal.SlowSpeedCutOff = "300";
            using (frmInternetSpeed speed = new frmInternetSpeed())
                Assert.That(speed.ShowDialog(), Is.EqualTo(DialogResult.Cancel));
            silent.Stop();
        }

        [Test]
        public void SpeedTest_EarlierCallEndsWhileWaiting_StillAnswersCancel()
        {
            TcpListener earlier = new TcpListener(IPAddress.Loopback, 0), silent = new TcpListener(IPAddress.Loopback, 0);
            earlier.Start();
            silent.Start();
            // The first form leaves its check thread waiting on the earlier listener.
            UseServiceOn(((IPEndPoint)earlier.LocalEndpoint).Port);
            GblVal.SlowSpeedCutOff = "300";
            using (frmInternetSpeed speed = new frmInternetSpeed())
                Assert.That(speed.ShowDialog(), Is.EqualTo(DialogResult.Cancel));

            UseServiceOn(((IPEndPoint)silent.LocalEndpoint).Port);
            GblVal.SlowSpeedCutOff = "3000";
            using (frmInternetSpeed speed = new frmInternetSpeed())
            {
                // Stopping the earlier listener once the second form is showing lets the first
                // thread end during this wait. Because frmInternetSpeed also requires its own
                // thread to have ended, the answer stays Cancel.
                speed.Shown += delegate { earlier.Stop(); };
                Assert.That(speed.ShowDialog(), Is.EqualTo(DialogResult.Cancel));
            }
            silent.Stop();
        }

        [Test]
        public void OnlineRegistration_StandInRefuses_StaysUnregistered()
        {
            using (DialogWatcher dialogs = new DialogWatcher())
            {
                Form3 form = OpenWindow();
                Fill(form, "CDVS-1234-5678");
                Field<Button>(form, "btnRegister").PerformClick();

                // The refusal comes after the entries were saved: the serial key is in the
                // registry and the user name in the system file, while Registered stays false.
                Assert.That(dialogs.Saw("Licensen är redan registrerad"));
                Assert.That(Reg.GetValue("Registered"), Is.EqualTo("false"));
                Assert.That(Reg.GetValue("SerialKey"), Is.EqualTo("CDVS-1234-5678"));
                Assert.That(GblVal.DeserialiseObject<IxdeRoRegistry>(SysFile).UserName, Is.EqualTo("Anna Andersson"));
            }
        }

        [Test]
        public void OnlineRegistration_SerialNotCDVS_IsRefusedBeforeAnythingIsSaved()
        {
            using (DialogWatcher dialogs = new DialogWatcher())
            {
                Form3 form = OpenWindow();
                Fill(form, "ABCD-1234-5678");
                Field<Button>(form, "btnRegister").PerformClick();

                // A serial without the CDVS prefix is rejected before the registry is touched.
                Assert.That(dialogs.Saw("Angiven licenskod är inte korrekt ifylld."));
                Assert.That(Reg.GetValue("SerialKey"), Is.Not.EqualTo("ABCD-1234-5678"));
            }
        }

        [Test]
        public void OnlineRegistration_SiteBlocked_ShowsWhomToContact()
        {
            using (DialogWatcher dialogs = new DialogWatcher())
            {
                Form3 form = OpenWindow();
                Fill(form, "CDVS-1234-5678");
                // The service is moved after the window has opened online, so the click reaches no
                // service and shows frmIsAddress; the button is enabled again afterwards.
                UseServiceOn(9);
                Field<Button>(form, "btnRegister").PerformClick();

                Assert.That(dialogs.Saw("frmIsAddress"));
                Assert.That(Field<Button>(form, "btnRegister").Enabled, Is.True);
            }
        }

        [Test]
        public void ManualRegistration_CopiesRegistrationTextAndTellsWhereToMailIt()
        {
            GoOffline();
            using (DialogWatcher dialogs = new DialogWatcher())
            {
                Form3 form = OpenWindow();
                Fill(form, "CDVS-1234-5678");
                Field<Button>(form, "btnRegister").PerformClick();

                // WaitFor polls until the dialog has been seen, instead of asserting once.
                WaitFor(() => dialogs.Saw("frmAlertWPFManulLic"));
                // The clipboard text carries the labelled serial key and this machine's disk
                // serial.
                Assert.That(Clipboard.GetText(), Does.Contain("Serial Key : CDVS-1234-5678").And.Contain("Hardware Serial : " + new BrandLicense().GetHardDiskSerial()));
            }
        }

        /// <summary>
        /// Writes a .cdlic file holding the first values of a 13-value array, or plain text when
        /// values is negative. The array holds company, e-mail, phone, address, product, user,
        /// hardware serial, serial key, MAC, product key, today's date, 365 and an empty value. The
        /// hardware serial and MAC come from the window, so a full file matches this machine.
        /// </summary>
        string LicenceFile(Form3 form, int values)
        {
            object[] licence = { "Firma AB", "anna@firma.example", "0701234567", "Storgatan 1", Product, "Anna Andersson",
                Field<TextBox>(form, "txthardwareserial").Text, "CDVS-1234-5678", Field<TextBox>(form, "txtmacaddress").Text,
                "KEY1-KEY2-KEY3-KEY4-KEY5-KEY6-KEY7-KEY8", DateTime.Today.ToString("dd-MM-yyyy"), "365", "" };
            string file = Path.Combine(Folder, "licens.cdlic");
            if (values < 0)
                File.WriteAllText(file, "Ingen licens");
            else
                GblVal.SerialiseObject(licence.Take(values).ToArray(), file);
            return file;
        }

        /// <summary>
        /// 13 values fill textBox1 with the product key; 12 values or a text file give the
        /// invalid-file message and leave it empty.
        /// </summary>
        [TestCase(13, "Registrering av Licensen är nu genomförd.", "KEY1-KEY2-KEY3-KEY4-KEY5-KEY6-KEY7-KEY8")]
        [TestCase(12, "Ogiltig licensfil.", "")]
        [TestCase(-1, "Ogiltig licensfil.", "")]
        public void LicenceFile_FillsProductKeyOnlyWhenItHoldsThirteenMatchingValues(int values, string message, string productKey)
        {
            GoOffline();
            using (DialogWatcher dialogs = new DialogWatcher())
            {
                Form3 form = OpenWindow();
                Fill(form, "CDVS-1234-5678");
                dialogs.FileToOpen = LicenceFile(form, values);
                // btnPaste opens the file named by dialogs.FileToOpen.
                Field<Button>(form, "btnPaste").PerformClick();

                Assert.That(dialogs.Saw(message));
                Assert.That(Field<TextBox>(form, "textBox1").Text, Is.EqualTo(productKey));
            }
        }

        [Test]
        public void Activate_WrongProductKey_ShowsErrorThenCancelCloses()
        {
            using (DialogWatcher dialogs = new DialogWatcher())
            {
                Form3 form = OpenWindow();
                Fill(form, "CDVS-1234-5678");
                Field<TextBox>(form, "textBox1").Text = "AAAA-BBBB-CCCC-DDDD-EEEE-FFFF-GGGG-HHHH";
                // button1 activates with the key in textBox1; a key that fails the check shows the
                // installation-media message and leaves Registered false.
                Field<Button>(form, "button1").PerformClick();

                Assert.That(dialogs.Saw("Error: Serienumret sitter på installationsmediet."));
                Assert.That(Reg.GetValue("Registered"), Is.EqualTo("false"));
                // button2 closes the window with Cancel.
                Field<Button>(form, "button2").PerformClick();
                Assert.That(form.DialogResult, Is.EqualTo(DialogResult.Cancel));
            }
        }

        [Test]
        public void WebRegistration_SlowConnection_OpensRegistrationAddressWithTheFields()
        {
            string opened = Path.Combine(Folder, "urls.txt");
            // The test expects each opened address to appear in the file named by OPENED_URLS.
            Environment.SetEnvironmentVariable("OPENED_URLS", opened);
            Form3 form = OpenWindow();
            // Sets the private slow-connection flag directly instead of running the speed check.
            typeof(Form3).GetField("IsSlowSpeed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
            Fill(form, "CDVS-1234-5678");
            // On a slow connection the online button stays disabled after filling, and button3
            // opens the web registration instead.
            Assert.That(Field<Button>(form, "btnRegister").Enabled, Is.False);
            Field<Button>(form, "button3").PerformClick();

            WaitFor(() => File.Exists(opened));
            // The address carries the fields as query values, with the space in the product name
            // encoded as %20, and ApplicationCode CDVS.
            Assert.That(File.ReadAllText(opened), Does.StartWith("https://license-portal.example/IxdeRoRegister/Register.aspx?ProductName=AutoCAD%202013")
                .And.Contain("SerialKey=CDVS-1234-5678").And.Contain("ApplicationCode=CDVS"));
        }

        [Test]
        public void SwitchToManual_ShowsCopyAndLicenceFileButtons()
        {
            Form3 form = OpenWindow();
            // The link handler is called through reflection with a null sender and null arguments,
            // so it must not depend on them.
            Invoke(form, "LinkLabeloffline_LinkClicked", null, null);

            Assert.That(Field<Button>(form, "btnRegister").Text, Is.EqualTo("Kopiera till klippbordet"));
            Assert.That(Field<Button>(form, "btnPaste").Visible, Is.True);
            Assert.That(Field<Button>(form, "button3").Visible, Is.False);
        }

        [Test]
        public void GoOnline_WithoutInternet_AsksAndClosesWhenTheUserCancels()
        {
            GoOffline();
            using (DialogWatcher dialogs = new DialogWatcher { Answer = DialogResult.Cancel })
            {
                Form3 form = OpenWindow();
                Field<Button>(form, "buttononline").PerformClick();

                Assert.That(dialogs.Saw("frmYesNo4"));
                // Cancel in frmYesNo4 closes the registration window, which is then no longer
                // visible.
                Assert.That(form.Visible, Is.False);
            }
        }

        [Test]
        public void FieldChecks_SerialAndEmptyFields()
        {
            using (DialogWatcher dialogs = new DialogWatcher())
            {
                Form3 form = OpenWindow();
                Fill(form, "1234");
                // Leaving the serial box with 1234 warns but keeps btnRegister enabled; emptying
                // txtPhone disables it, so the button follows whether the fields are filled, not
                // whether the serial is valid.
                Invoke(form, "txtSerialKey_Leave", null, EventArgs.Empty);
                Assert.That(dialogs.Saw("Ange att giltigt licensnummer"));
                Assert.That(Field<Button>(form, "btnRegister").Enabled, Is.True);

                Field<TextBox>(form, "txtPhone").Text = string.Empty;
                Assert.That(Field<Button>(form, "btnRegister").Enabled, Is.False);
            }
        }
    }
}
