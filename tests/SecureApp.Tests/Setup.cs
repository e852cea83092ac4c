/*
 * Sets up and tears down the environment for tests of the licence registration window. Before any
 * test, a local licence-server script is started once and polled until it accepts connections.
 * Before each test, TestBase wipes the program's registry tree, gives it a new data folder and
 * resets the global settings. Tests then drive the window through reflection and pump messages
 * while waiting. DialogWatcher answers the modal dialogs that appear meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DALVEZA;
using Microsoft.Win32;
using NUnit.Framework;

[assembly: Apartment(ApartmentState.STA)]

namespace SecureApp.Tests
{
    // Starts the licence-server stand-in for the tests, which run on a registry and files of their own
    // and point the licence settings at the stand-in.
    [SetUpFixture]
    public class Setup
    {
        /// <summary>
        /// One fixed port, used both for starting the script and by UseServiceOn for the service
        /// URL.
        /// </summary>
        public const int StandInPort = 8791;
        /// <summary>
        /// Five levels up from the test output folder; the script is looked up under its stubs
        /// folder.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(TestContext.CurrentContext.TestDirectory, "../../../../.."));
        Process stub;

        [OneTimeSetUp]
        public void StartStandIn()
        {
            // FreshMachine deletes a registry tree, so this refuses to run unless the personal
            // folder lies under the temp path.
            if (!Environment.GetFolderPath(Environment.SpecialFolder.Personal).StartsWith(Path.GetTempPath()))
                throw new InvalidOperationException("Run the tests with HOME set to a temporary folder (README), so that they use a registry of their own.");
            // Puts stubs first on PATH, using ':' as the separator, so commands started from the
            // tests resolve there first.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Root, "stubs") + ":" + Environment.GetEnvironmentVariable("PATH"));
            stub = Process.Start(new ProcessStartInfo("python3", "\"" + Path.Combine(Root, "stubs", "licence_server.py") + "\" " + StandInPort) { UseShellExecute = false, RedirectStandardError = true });
            // Standard error is redirected and read into an empty handler, so it is consumed and
            // discarded.
            stub.ErrorDataReceived += delegate { };
            stub.BeginErrorReadLine();
            // Connects every 100 ms; once i reaches 100 the filter no longer catches, so the
            // SocketException fails the setup after about ten seconds.
            for (int i = 0; ; i++)
            {
                try { new TcpClient("localhost", StandInPort).Close(); break; }
                catch (SocketException) when (i < 100) { Thread.Sleep(100); }
            }
        }

        [OneTimeTearDown]
        public void StopStandIn()
        {
            stub.Kill();
        }
    }

    public abstract class TestBase
    {
        protected const string RegPath = "Software\\CDVS\\Settings\\1.21.01";
        protected const string Product = "AutoCAD 2013 - English";
        protected string Folder, SysFile;
        /// <summary>
        /// CreateSubKey opens the key, or creates it after a wipe, and returns a new key object on
        /// each access.
        /// </summary>
        protected static RegistryKey Reg { get { return Registry.CurrentUser.CreateSubKey(RegPath); } }
        /// <summary>
        /// Reaches the Default instance of the program's Settings class by reflection; values set
        /// through it change only in memory.
        /// </summary>
        static ApplicationSettingsBase Settings { get { return (ApplicationSettingsBase)typeof(GblVal).Assembly.GetType("DALVEZA.Properties.Settings").GetProperty("Default").GetValue(null); } }

        [SetUp]
        public void FreshMachine()
        {
            // The false argument stops this throwing when the tree does not exist yet.
            Registry.CurrentUser.DeleteSubKeyTree("Software\\CDVS", false);
            Folder = Path.Combine(Path.GetTempPath(), "secureapp-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            SysFile = Path.Combine(Folder, "CDVS.sys");
            // These globals are static and outlive each test, so every one is reset here.
            GblVal.sysfilename = SysFile;
            GblVal.IxdeRoReg = new IxdeRoRegistry();
            GblVal.CADProductNameToInstall = Product;
            GblVal.SlowSpeedCutOff = "60000";
            UseServiceOn(Setup.StandInPort);
            // localhost resolves, so the network check passes unless a test calls GoOffline.
            SetSetting("NetworkCheckHost", "localhost");
        }

        [TearDown]
        public void CloseWindows()
        {
            // Copied to an array first because disposing a form removes it from OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                form.Dispose();
        }

        protected static void SetSetting(string name, string value)
        {
            Settings[name] = value;
        }

        protected static void UseServiceOn(int port)
        {
            SetSetting("ServiceUrl", "http://localhost:" + port + "/direktvd/direktservice.svc");
        }

        protected static void GoOffline()
        {
            SetSetting("NetworkCheckHost", "offline.invalid");
        }

        // The registration window as the program opens it, shown without blocking the test.
        protected static Form3 OpenWindow()
        {
            Form3 form = new Form3(new Secure().GetPassword(RegPath), RegPath);
            // Show instead of ShowDialog keeps the test running; DoEvents lets the Load handling
            // run.
            form.Show();
            Application.DoEvents();
            return form;
        }

        protected static void Fill(Form3 form, string serial)
        {
            Field<TextBox>(form, "txtUserName").Text = "Anna Andersson";
            Field<TextBox>(form, "txtcompany").Text = "Firma AB";
            Field<TextBox>(form, "txtAddress").Text = "Storgatan 1";
            Field<TextBox>(form, "txtEmail").Text = "anna@firma.example";
            Field<TextBox>(form, "txtPhone").Text = "0701234567";
            Field<TextBox>(form, "txtSerialKey").Text = serial;
        }

        public static T Field<T>(object owner, string name)
        {
            // Walks the base types because a private field declared on a base class is not found
            // through the derived type; returns default, null for references, when no type has it.
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (field != null)
                    return (T)field.GetValue(owner);
            }
            return default(T);
        }

        protected static void Invoke(Form3 form, string handler, params object[] args)
        {
            // Single throws unless exactly one non-public instance method matches both the name
            // and the argument count.
            typeof(Form3).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic).Single(m => m.Name == handler && m.GetParameters().Length == args.Length).Invoke(form, args);
        }

        protected static void WaitFor(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Pumps messages every 20 ms so handlers and timers run, for at most 20 seconds.
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.That(done(), "timed out");
        }
    }

    // Answers the modal dialogs that the code under test opens, as a user would, and records what each said.
    public class DialogWatcher : IDisposable
    {
        public readonly List<string> Said = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        public bool AnswerRegistrationWindow;
        public string FileToOpen;
        readonly HashSet<Form> answered = new HashSet<Form>();
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public DialogWatcher()
        {
            // A Windows Forms timer ticks on the UI thread, so it answers only while messages are
            // pumped, as in a modal loop or DoEvents.
            timer.Tick += Answer_Dialogs;
            timer.Start();
        }

        void Answer_Dialogs(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                // HashSet.Add returns false for a form already seen, so each form is answered
                // once.
                if (!form.Visible || form is frmInternetSpeed || (form is Form3 && !AnswerRegistrationWindow) || !answered.Add(form))
                    continue;
                string message = TestBase.Field<string>(form, "msgbox_text");
                Label label = form.Controls.OfType<Label>().FirstOrDefault();
                // Records "TypeName: title: text", taking msgbox_text or else the first label.
                Said.Add(form.GetType().Name + ": " + form.Text + ": " + (message ?? (label == null ? "" : label.Text)));
                // A form whose owner field holds a FileDialog is treated as a file dialog:
                // FileToOpen is typed in and its open button clicked.
                FileDialog files = TestBase.Field<FileDialog>(form, "owner");
                if (files != null)
                {
                    TestBase.Field<ComboBox>(files, "fileNameComboBox").Text = FileToOpen;
                    TestBase.Field<Button>(files, "openSaveButton").PerformClick();
                }
                else if (message != null)
                    form.Close();
                else
                    form.Invoke((Action)(() => form.DialogResult = Answer));
            }
        }

        public bool Saw(string text)
        {
            // Substring match against every recorded entry.
            return Said.Any(s => s.Contains(text));
        }

        public void Dispose()
        {
            // Once the timer is disposed, dialogs are no longer answered.
            timer.Dispose();
        }
    }
}
