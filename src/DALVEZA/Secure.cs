/*
 * Checks license and trial state stored under a current-user registry key whose path is kept in
 * globalPath; each method opens that key, creating it if needed. Algorithm sets globalPath and
 * runs checkPassword. That check accepts either the record file at GblVal.sysfilename or the
 * registry user name and serial key with the supplied password, and Algorithm then writes "true"
 * or "false" to Registered. The dayDifPutPresent variants compare today with a start date and the
 * last-use date, rewrite Use with today's encrypted date, and return a day count, "Error" or
 * "Expired". TransferAlgorithm and TransferAlgorithmold rewrite the product name in both the
 * registry and the record file; the latter first obtains and saves an auth code through
 * GetLicenseBL. The public day methods need globalPath set first.
 */
using Microsoft.Win32;

using System;
using System.Windows.Forms;
using System.Security;
using System.Security.Cryptography;
using System.Globalization;

namespace DALVEZA
{
    public class Secure
    {
        /// <summary>
        /// Null until Algorithm or a transfer method assigns it; CreateSubKey throws on a null
        /// path.
        /// </summary>
        public string globalPath;

        /// <summary>
        /// Stamps Install and Use with today's encrypted short date, whose text layout follows the
        /// current culture.
        /// </summary>
        private void firstTime()
        {
            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);

            DateTime today = DateTime.Now;
            String shtxt = today.ToShortDateString();

            regkey.SetValue("Install", GblVal.Encrypt(shtxt));
            regkey.SetValue("Use", GblVal.Encrypt(shtxt));
        }

        /// <summary>
        /// Returns "First" when there is no Install value, otherwise the decrypted install text.
        /// </summary>
        private string checkfirstDate()
        {
            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);

            String oldkey = (String)regkey.GetValue("Install");
            if (regkey.GetValue("Install") == null)
            {
                return "First";
            }
            else
            {
                return GblVal.Dycrypt(oldkey);
            }
        }

        /// <summary>
        /// The record file is tried first. Because &amp;&amp; short-circuits, ValidateLicense runs
        /// on the file's values only when Registered equals "true" ignoring case and Password is
        /// non-empty. Null user name or serial key become empty strings. Otherwise the registry
        /// UserName and SerialKey (empty when missing) are checked against pass.
        /// </summary>
        private bool checkPassword(String pass)
        {
            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);
            String key1 = (String)regkey.GetValue("UserName");
            String skey = (String)regkey.GetValue("SerialKey");
            if (regkey.GetValue("UserName") == null)
            {
                key1 = string.Empty;
            }
            if (regkey.GetValue("SerialKey") == null)
            {
                skey = string.Empty;
            }
            // GblVal.sysfilename is set by RegisterBL.Validate just before Algorithm calls this.
            IxdeRoRegistry cadreg = GblVal.DeserialiseObject<IxdeRoRegistry>(GblVal.sysfilename);
            BrandLicense newsn = new BrandLicense();
            if (cadreg != null && cadreg.Registered != null && cadreg.Registered.ToLower() == "true" && cadreg.Password != null && cadreg.Password != string.Empty
                && newsn.ValidateLicense(cadreg.UserName ?? string.Empty, cadreg.SerialKey ?? string.Empty, cadreg.Password))
            {
                return true;
            }
            else
            {
                return newsn.ValidateLicense(key1, skey, pass);
            }
        }

        /// <summary>
        /// Reads from its own path argument rather than globalPath, so it can be called before
        /// Algorithm; a missing Password gives an empty string.
        /// </summary>
        public String GetPassword(String regpath)
        {
            RegistryKey regkey = Registry.CurrentUser;
            regkey = regkey.CreateSubKey(regpath);
            String val = (String)regkey.GetValue("Password");
            if (val != null)
            {
                return val;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Counts down a period of TotalDays plus 30 from the registered date.
        /// </summary>
        public String dayDifPutPresent_3year()
        {
            DateTime today = DateTime.Now;
            // Formatting and reparsing today drops the time of day, giving midnight so day
            // differences come out whole.
            string now = today.ToString("dd-MM-yyyy");
            GblVal.AppendLog("string today = " + now);
            DateTime dateOne = DateTime.ParseExact(now, "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);

            RegistryKey regkey = Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);
            // The in-memory record is filled from the registry only when its own value is empty;
            // GblVal.IxdeRoReg must already be loaded, or this line throws.
            if (GblVal.IxdeRoReg.RegisteredDate == null || GblVal.IxdeRoReg.RegisteredDate == string.Empty)
            {
                GblVal.IxdeRoReg.RegisteredDate = (String)regkey.GetValue("RegisteredDate");
            }
            string registered = GblVal.IxdeRoReg.RegisteredDate;
            GblVal.AppendLog("string registered = " + registered);
            // The stored value must decrypt to exact dd-MM-yyyy text, or ParseExact throws
            // FormatException.
            DateTime registeredDate = DateTime.ParseExact(GblVal.Dycrypt(registered), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            TimeSpan totdays1 = dateOne.Subtract(registeredDate);
            // Both dates are at midnight, so the cast to int loses no fraction.
            int diffInDays1 = (int)totdays1.TotalDays;

            String useddate = (String)regkey.GetValue("Use");
            GblVal.AppendLog("string Use = " + useddate);
            // Use must also decrypt to dd-MM-yyyy text here.
            DateTime usedate = DateTime.ParseExact(GblVal.Dycrypt(useddate), "dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            TimeSpan totdays = dateOne.Subtract(usedate);
            int diffInDays = (int)totdays.TotalDays;

            // Use is overwritten before the outcome is chosen, so every call records today even
            // when the result is "Error" or "Expired". The in-memory copy is updated but not
            // written to the file here.
            regkey.SetValue("Use", GblVal.Encrypt(now));
            GblVal.IxdeRoReg.Use = GblVal.Encrypt(now);
            useddate = (String)regkey.GetValue("Use");
            GblVal.AppendLog("after save use value in registry = " + useddate + ", value in sysfile = " + GblVal.IxdeRoReg.Use);

            if (GblVal.IxdeRoReg.TotalDays == null || GblVal.IxdeRoReg.TotalDays == string.Empty)
            {
                GblVal.IxdeRoReg.TotalDays = (String)regkey.GetValue("TotalDays");
            }
            // Convert.ToInt32 turns a null string into 0 and throws FormatException on non-numeric
            // text.
            int totaldays = Convert.ToInt32(GblVal.IxdeRoReg.TotalDays);

            // A negative difference means today is earlier than a stored date; only this check
            // uses the last-use difference.
            if (diffInDays < 0 || diffInDays1 < 0)
            {
                return "Error";
            }
            else if ((diffInDays1 >= 0) && (diffInDays1 <= totaldays + 30))
            {
                return Convert.ToString(totaldays + 30 - diffInDays1);
            }
            else
            {
                return "Expired";
            }
        }

        /// <summary>
        /// Thirty-day countdown from Install. The short-date round trip through Convert.ToDateTime
        /// drops the time and parses with the current culture.
        /// </summary>
        public String dayDifPutPresent1()
        {
            DateTime today = DateTime.Now;
            String now = today.ToShortDateString();
            DateTime dateOne = Convert.ToDateTime(now);
            RegistryKey regkey = Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);
            String instalday = (String)regkey.GetValue("Install");

            // Install must exist here; there is no fallback as there is in dayDifPutPresent.
            DateTime installday = Convert.ToDateTime(GblVal.Dycrypt(instalday));
            TimeSpan totdays1 = dateOne.Subtract(installday);
            int diffInDays1 = (int)totdays1.TotalDays;

            String useddate = (String)regkey.GetValue("Use");
            DateTime usedate = Convert.ToDateTime(GblVal.Dycrypt(useddate));
            TimeSpan totdays = dateOne.Subtract(usedate);
            int diffInDays = (int)totdays.TotalDays;

            regkey.SetValue("Use", GblVal.Encrypt(now));
            if (diffInDays < 0 || diffInDays1 < 0)
            {
                return "Error";
            }
            else if ((diffInDays1 >= 0) && (diffInDays1 <= 30))
            {
                // Example: 12 days after install returns "18".
                return Convert.ToString(30 - diffInDays1);
            }
            else
            {
                return "Expired";
            }
        }

        /// <summary>
        /// Thirty-day countdown like dayDifPutPresent1, with fallbacks for missing registry values.
        /// </summary>
        public String dayDifPutPresent()
        {
            DateTime today = DateTime.Now;
            String now = today.ToShortDateString();
            DateTime dateOne = Convert.ToDateTime(now);
            RegistryKey regkey = Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);
            String instalday = (String)regkey.GetValue("Install");
            DateTime installday;
            TimeSpan totdays1;
            int diffInDays1;
            if (!string.IsNullOrEmpty(instalday))
            {
                installday = Convert.ToDateTime(GblVal.Dycrypt(instalday));
            }
            else
            {
                // Without Install, the start date comes from GetLicenseBL.getminregdate for the
                // stored serial key, parsed as dd-MM-yyyy.
                GetLicenseBL objgetlicensebl = new GetLicenseBL();
                String sn = (String)regkey.GetValue("SerialKey");
                String regdaysal = objgetlicensebl.getminregdate(sn);
                installday = DateTime.ParseExact(regdaysal, "dd-MM-yyyy", CultureInfo.InvariantCulture);
            }
            totdays1 = dateOne.Subtract(installday);
            diffInDays1 = (int)totdays1.TotalDays;


            String useddate = (String)regkey.GetValue("Use");
            DateTime usedate;
            if (!string.IsNullOrEmpty(useddate))
            {
                usedate = Convert.ToDateTime(GblVal.Dycrypt(useddate));
            }
            else
            {
                // A missing Use counts as today, so the last-use difference is 0 and cannot
                // trigger "Error".
                usedate = DateTime.Today;
            }
            TimeSpan totdays = dateOne.Subtract(usedate);
            int diffInDays = (int)totdays.TotalDays;

            regkey.SetValue("Use", GblVal.Encrypt(now));
            if (diffInDays < 0 || diffInDays1 < 0)
            {
                return "Error";
            }
            else if ((diffInDays1 >= 0) && (diffInDays1 <= 30))
            {
                return Convert.ToString(30 - diffInDays1);
            }
            else
            {
                return "Expired";
            }
        }

        /// <summary>
        /// Stores the encrypted text "True" in Black.
        /// </summary>
        private void blackList()
        {
            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;

            regkey = regkey.CreateSubKey(globalPath);

            regkey.SetValue("Black", GblVal.Encrypt("True"));
        }

        /// <summary>
        /// Reports true whenever a Black value exists, whatever its contents.
        /// </summary>
        private bool blackListCheck()
        {
            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);
            String blackVal = (String)regkey.GetValue("Black");
            if (regkey.GetValue("Black") == null)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Despite its name, pass is the registry path that becomes globalPath. Registered is
        /// written as plain text, not encrypted.
        /// </summary>
        public bool Algorithm(String appPassword, String pass, ShowLTRegistrera showltreg)
        {
            globalPath = pass;
            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);
            bool tstReg = checkPassword(appPassword);
            if (tstReg == true)
            {
                regkey.SetValue("Registered","true");
                return true;
            }
            else
            {
                regkey.SetValue("Registered", "false");
                // The delegate's answer becomes the result, so the caller's registration step
                // decides the outcome; a null delegate throws here.
                return showltreg();
            }
        }

        /// <summary>
        /// Rewrites the registry's user details with the new product name and Registered "true",
        /// mirrors them into the record file, and returns true once the writes finish. SetValue
        /// throws if any of the values read above is missing.
        /// </summary>
        internal bool TransferAlgorithm(String pass, String productname, String oldproductname, String filename)
        {
            globalPath = pass;
            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);

            String un = (String)regkey.GetValue("UserName");
            String cmpnm = (String)regkey.GetValue("CompanyName");
            String sn = (String)regkey.GetValue("SerialKey");
            String em = (String)regkey.GetValue("Email");
            String phone = (String)regkey.GetValue("Phone");
            String add = (String)regkey.GetValue("Address");
            String registered = (String)regkey.GetValue("Registered");

                if (regkey != null)
                {
                    regkey.SetValue("UserName", un);
                    regkey.SetValue("SerialKey", sn);
                    regkey.SetValue("Email", em);
                    regkey.SetValue("Phone", phone);
                    regkey.SetValue("Address", add);
                    regkey.SetValue("CADProgram", productname);
                    regkey.SetValue("Registered", "true");

                    IxdeRoRegistry cadreg = GblVal.DeserialiseObject<IxdeRoRegistry>(filename);
                    // Fields are updated only when the file deserialised; the serialise call below
                    // runs either way.
                    if (cadreg != null)
                    {
                        cadreg.UserName = un;
                        cadreg.SerialKey = sn;
                        cadreg.Email = em;
                        cadreg.Phone = phone;
                        cadreg.Address = add;
                        cadreg.CADProgram = productname;
                        cadreg.Registered = "true";
                        cadreg.WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName;
                    }
                    GblVal.SerialiseObject<IxdeRoRegistry>(cadreg, filename);

                }

             return true;

        }

        /// <summary>
        /// Steps run in order, and any failure shows a message and returns false: fetch an auth
        /// code from the hardware serial and MAC address, validate it, save it to the service, and
        /// require SaveAuthCodeResult to equal "true" ignoring case. Only after all of these
        /// succeed are the key and details written to the registry and the record file.
        /// </summary>
        internal bool TransferAlgorithmold(String pass, String productname, String oldproductname, String filename)
        {
            globalPath = pass;
            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);
            BrandLicense newsn = new BrandLicense();
            String un = (String)regkey.GetValue("UserName");
            String cmpnm = (String)regkey.GetValue("CompanyName");
            String sn = (String)regkey.GetValue("SerialKey");
            String em = (String)regkey.GetValue("Email");
            String phone = (String)regkey.GetValue("Phone");
            String add = (String)regkey.GetValue("Address");
            String registered = (String)regkey.GetValue("Registered");
                GetLicenseBL objgetlicensebl = new GetLicenseBL();
                // On success, ProductKey holds the code returned for this machine and product.
                if (objgetlicensebl.GetAuthCode(cmpnm, em, phone, add, productname, un, newsn.GetHardDiskSerial().Trim(), sn, newsn.GetMACAddress().Trim(), oldproductname))
                {
                    bool isRegist = passwordEntry(objgetlicensebl.ProductKey, un, sn, em, phone, add, productname);

                    if (isRegist)
                    {
                        if (objgetlicensebl.SaveAuthCode(cmpnm, em, phone, add, productname, un, newsn.GetHardDiskSerial().Trim(), sn, newsn.GetMACAddress().Trim(), objgetlicensebl.ProductKey, oldproductname))
                        {
                            if (objgetlicensebl.SaveAuthCodeResult.ToLower() == "true")
                            {
                                if (regkey != null)
                                {
                                    regkey.SetValue("Password", objgetlicensebl.ProductKey);
                                    regkey.SetValue("UserName", un);
                                    regkey.SetValue("SerialKey", sn);
                                    regkey.SetValue("Email", em);
                                    regkey.SetValue("Phone", phone);
                                    regkey.SetValue("Address", add);
                                    regkey.SetValue("CADProgram", productname);
                                    regkey.SetValue("Registered", "true");
                                    IxdeRoRegistry cadreg = GblVal.DeserialiseObject<IxdeRoRegistry>(filename);
                                    if (cadreg != null)
                                    {
                                        cadreg.Password = objgetlicensebl.ProductKey;
                                        cadreg.UserName = un;
                                        cadreg.SerialKey = sn;
                                        cadreg.Email = em;
                                        cadreg.Phone = phone;
                                        cadreg.Address = add;
                                        cadreg.CADProgram = productname;
                                        cadreg.Registered = "true";
                                        cadreg.WindowsUserName = Environment.UserDomainName + "\\" + Environment.UserName;
                                    }
                                    GblVal.SerialiseObject<IxdeRoRegistry>(cadreg, filename);

                                }
                                return true;
                            }
                            else
                            {
                                MessageBox.Show("error in save customer details SaveAuthCodeResult " + objgetlicensebl.SaveAuthCodeResult);
                                return false;
                            }
                        }
                        else
                        {
                            MessageBox.Show("error in save customer details SaveAuthCode " + objgetlicensebl.ErrorLog);
                            return false;
                        }
                    }
                    else
                    {
                        // A key that splits into 8 hyphen-separated groups is reported with an
                        // "authcode not match" prefix; any other text is shown as is.
                        if (objgetlicensebl.ProductKey.Split('-').Length == 8)
                        {
                            MessageBox.Show("authcode not match " + objgetlicensebl.ProductKey);
                        }
                        else
                        {
                            MessageBox.Show(objgetlicensebl.ProductKey);
                        }

                        return false;
                    }
                }
                else
                {
                    MessageBox.Show(objgetlicensebl.ErrorLog);
                    return false;
                }
        }

        /// <summary>
        /// Returns whether BrandLicense accepts the user name, serial key and key together; it also
        /// opens the key at globalPath.
        /// </summary>
        private bool passwordEntry(String pass, String username, String serialkey, String email, String phone, String address, String productname)
        {
            BrandLicense newsn = new BrandLicense();

            RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser;
            regkey = regkey.CreateSubKey(globalPath);
            if (newsn.ValidateLicense(username, serialkey, pass))
            {
                return true;
            }
            else
            {
                regkey.SetValue("Registered", "true");

                return false;
            }
        }
    }
}
