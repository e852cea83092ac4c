/*
 * Builds IxdeRoRegistry records, writes them to a file through GblVal.SerialiseObject, reads them
 * back, and copies their fields into the current user's registry. Validate is the main entry
 * point. It creates a default record file when none exists, stores the product name and file path
 * in GblVal, and hands the decision to Secure.Algorithm using the registry Password value.
 * TranslateLicense hands off to Secure.TransferAlgorithm in the same way. State is shared through
 * GblVal statics (sysfilename, CADProductNameToInstall, IxdeRoReg, SlowSpeedCutOff). Validate must
 * therefore run before Secure code that rereads GblVal.sysfilename.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Security;
using System.Security.Cryptography;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DALVEZA
{
    public class RegisterBL
    {
        public void Serialise(string filename, String install)
        {
            IxdeRoRegistry cadreg = new IxdeRoRegistry()
            {
                Address = string.Empty,
                Black = string.Empty,
                CADProgram = string.Empty,
                CompanyName = string.Empty,
                DaysLeft = string.Empty,
                Email = string.Empty,
                Install = install,
                Password = string.Empty,
                Phone = string.Empty,
                Registered = string.Empty,
                SerialKey = string.Empty,
                Use = install,
                UserName = string.Empty,
                WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName
            };
            GblVal.SerialiseObject<IxdeRoRegistry>(cadreg, filename);
        }

        /// <summary>
        /// Writes a record the caller has already filled in, exactly as given.
        /// </summary>
        public void Serialise(string filename, IxdeRoRegistry cadreg)
        {
            GblVal.SerialiseObject<IxdeRoRegistry>(cadreg, filename);
        }

        /// <summary>
        /// Same as the two-argument overload, but also stamps BackDate and takes CADProgram from
        /// GblVal.CADProductNameToInstall, so that value must be set before calling.
        /// </summary>
        public void Serialise(string filename, String install, String backdate)
        {
            IxdeRoRegistry cadreg = new IxdeRoRegistry()
            {
                Address = string.Empty,
                Black = string.Empty,
                CADProgram = GblVal.CADProductNameToInstall,
                CompanyName = string.Empty,
                DaysLeft = string.Empty,
                Email = string.Empty,
                Install = install,
                Password = string.Empty,
                Phone = string.Empty,
                Registered = string.Empty,
                SerialKey = string.Empty,
                Use = install,
                UserName = string.Empty,
                BackDate = backdate,
                WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName
            };
            GblVal.SerialiseObject<IxdeRoRegistry>(cadreg, filename);
        }

        /// <summary>
        /// Writes a full record including Expired but not TotalTrialDays. WindowsUserName is always
        /// taken from the current environment, never from a parameter.
        /// </summary>
        public void Serialise1(string filename, string address, string black, string cadprogram,
            string companyname, string daysleft, string email, string install, string password, string phone,
            string registered, string serialkey, String use, string username, String registereddate, String totaldays,
            String expired)
        {
            IxdeRoRegistry cadreg = new IxdeRoRegistry()
            {
                Address = address,
                Black = black,
                CADProgram = cadprogram,
                CompanyName = companyname,
                DaysLeft = daysleft,
                Email = email,
                Install = install,
                Password = password,
                Phone = phone,
                Registered = registered,
                SerialKey = serialkey,
                Use = use,
                UserName = username,
                RegisteredDate = registereddate,
                TotalDays = totaldays,
                Expired = expired,
                WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName
            };
            GblVal.SerialiseObject<IxdeRoRegistry>(cadreg, filename);
        }

        /// <summary>
        /// Same as Serialise1 except TotalTrialDays is written in place of Expired.
        /// </summary>
        public void Serialise2(string filename, string address, string black, string cadprogram,
            string companyname, string daysleft, string email, string install, string password, string phone,
            string registered, string serialkey, String use, string username, String registereddate, String totaldays,
            String totaltrialdays)
        {
            IxdeRoRegistry cadreg = new IxdeRoRegistry()
            {
                Address = address,
                Black = black,
                CADProgram = cadprogram,
                CompanyName = companyname,
                DaysLeft = daysleft,
                Email = email,
                Install = install,
                Password = password,
                Phone = phone,
                Registered = registered,
                SerialKey = serialkey,
                Use = use,
                UserName = username,
                RegisteredDate = registereddate,
                TotalDays = totaldays,
                TotalTrialDays = totaltrialdays,
                WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName
            };
            GblVal.SerialiseObject<IxdeRoRegistry>(cadreg, filename);
        }

        /// <summary>
        /// Replaces GblVal.IxdeRoReg only when the file exists and deserialises to a non-null
        /// record. Any exception is swallowed, so on failure the previous GblVal.IxdeRoReg stays in
        /// place.
        /// </summary>
        public void DeSerialise1(string filename)
        {
            try
            {
                if (File.Exists(filename))
                {
                    IxdeRoRegistry cadreg = GblVal.DeserialiseObject<IxdeRoRegistry>(filename);
                    if (cadreg != null)
                    {
                        GblVal.IxdeRoReg = cadreg;
                    }
                }
            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Returns true when Secure.Algorithm accepts the stored license; otherwise returns
        /// whatever showltreg returns.
        /// </summary>
        public bool Validate(String CADProductName,String filename, ShowLTRegistrera showltreg)
        {
            // Secure.checkPassword rereads the record from this path, so it has to be stored
            // before Algorithm runs.
            GblVal.sysfilename = filename;
            DateTime today = DateTime.Now;
            // Day-month-year with two-digit day and month, the same layout dayDifPutPresent_3year
            // parses back.
            String now = today.ToString("dd-MM-yyyy");
            if (!File.Exists(filename))
            {
                FileInfo fileinfo = new FileInfo(filename);
                // The parent folder is created first so that serialising to a new path does not
                // fail on a missing directory.
                if (!fileinfo.Directory.Exists)
                {
                    fileinfo.Directory.Create();
                }
                // On first run, Install and Use both hold today's encrypted date.
                Serialise(filename, GblVal.Encrypt(now));
            }

            GblVal.CADProductNameToInstall = CADProductName;

            // Fixed key under HKEY_CURRENT_USER. It is passed both to GetPassword and as
            // Secure.globalPath, so the password and the registration flags live in the same key.
            String regpath = "Software\\CDVS\\Settings\\1.21.01";

            Secure sec = new Secure();

            GblVal.SlowSpeedCutOff = "60000";
            // GetPassword yields an empty string when no Password value exists; Algorithm then
            // relies on the record file or falls through to showltreg.
            bool isvalidate = sec.Algorithm(sec.GetPassword(regpath), regpath, showltreg);
            return isvalidate;
        }

        /// <summary>
        /// Sets the new product name globally, then lets TransferAlgorithm rewrite CADProgram in
        /// both the registry and the record file; returns its result.
        /// </summary>
        public bool TranslateLicense(String OldCADProductName,String NewCADProductName, String filename)
        {
            GblVal.CADProductNameToInstall = NewCADProductName;

            String regpath = "Software\\CDVS\\Settings\\1.21.01";

            Secure sec = new Secure();

            bool sucess = sec.TransferAlgorithm(regpath,NewCADProductName,OldCADProductName,filename);
            
            return sucess;
        }

        /// <summary>
        /// Copies record fields into a key whose path is built from GblVal.brandfilename, unlike
        /// the fixed path used by Validate.
        /// </summary>
        public void DeSerialise(String filename)
        {
            try
            {
                if (!File.Exists(filename))
                    return;

                IxdeRoRegistry cadreg = GblVal.DeserialiseObject<IxdeRoRegistry>(filename);
                if (cadreg != null)
                {
                    String path = "Software\\" + GblVal.brandfilename + "\\Settings\\1.21.01";
                    // CreateSubKey opens the key, or creates it when absent.
                    RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
                    // RegistryKey.SetValue throws on a null value, so a null field stops the
                    // remaining writes; the exception is reported by the message box below.
                    regkey.SetValue("UserName", cadreg.UserName);
                    regkey.SetValue("CompanyName", cadreg.CompanyName);
                    regkey.SetValue("SerialKey", cadreg.SerialKey);
                    regkey.SetValue("Email", cadreg.Email);
                    regkey.SetValue("Phone", cadreg.Phone);
                    regkey.SetValue("Address", cadreg.Address);
                    regkey.SetValue("Registered", cadreg.Registered);
                    regkey.SetValue("CADProgram", cadreg.CADProgram);
                    regkey.SetValue("SerialKey", cadreg.SerialKey);
                    regkey.SetValue("Password", cadreg.Password);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error Deserialise " + ex.Message + " " + ex.StackTrace);
            }
        }
    }
}
