/*
 * Holds process-wide state shared by the licensing code and its windows, with the helpers that
 * store it: a log appender, AES encryption of date strings, BinaryFormatter file persistence and
 * the day count of a registered licence. Encrypt and Dycrypt derive their key from brandfilename
 * and version on every call, so values written under one version cannot be read after version
 * changes. dayDifPutPresent reads and rewrites the encrypted Use value in the registry, so every
 * call moves the last-used date to today.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace DALVEZA
{
    public static class GblVal
    {
        public static string baseurl;
        public static bool SiteBlocked;
        /// <summary>
        /// Cleared by frmInternetSpeed before it starts its check thread, and read by its timer.
        /// </summary>
        public static bool ThreadCompleted;
        public static string version = "1.21.01";
        public static string brandcatpion = "IxdeRo BBVVS";
        public static string brandfilename = "CDVS";
        public static string sysfilename;
        public static string CADProductNameToInstall;
        /// <summary>
        /// Milliseconds, kept as text; frmInternetSpeed parses it on each timer tick.
        /// </summary>
        public static string SlowSpeedCutOff;
        public static IxdeRoRegistry IxdeRoReg = new IxdeRoRegistry();

        public static void AppendLog(string message)
        {
            // The log goes next to the system file when sysfilename is set, otherwise into the
            // temp folder.
            string folder = string.IsNullOrEmpty(sysfilename) ? Path.GetTempPath() : Path.GetDirectoryName(Path.GetFullPath(sysfilename));
            File.AppendAllText(Path.Combine(folder, "SecureApp.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }

        // The dates kept in the registry and the system file are stored encrypted.
        static SymmetricAlgorithm DateCipher()
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 gives 32 bytes, so this is an AES-256 key; the IV is its first 16 bytes,
                // so Encrypt and Dycrypt always agree.
                byte[] key = sha.ComputeHash(Encoding.UTF8.GetBytes(brandfilename + version));
                byte[] iv = new byte[16];
                Array.Copy(key, iv, iv.Length);
                aes.Key = key;
                aes.IV = iv;
            }
            return aes;
        }

        public static string Encrypt(string text)
        {
            using (SymmetricAlgorithm aes = DateCipher())
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string Dycrypt(string text)
        {
            using (SymmetricAlgorithm aes = DateCipher())
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        public static void SerialiseObject<T>(T obj, string filename)
        {
            using (FileStream stream = File.Create(filename))
            {
                new BinaryFormatter().Serialize(stream, obj);
            }
        }

        public static T DeserialiseObject<T>(string filename)
        {
            try
            {
                using (FileStream stream = File.OpenRead(filename))
                {
                    return (T)new BinaryFormatter().Deserialize(stream);
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file or one not written by SerialiseObject, gives
                // default(T): null for reference types.
                return default(T);
            }
        }

        public static string dayDifPutPresent(string regPath, int totaldays, string regdate)
        {
            DateTime today = DateTime.Today;
            string now = today.ToString("dd-MM-yyyy");
            RegistryKey regkey = Registry.CurrentUser.CreateSubKey(regPath);
            // regdate must be encrypted dd-MM-yyyy text; ParseExact throws otherwise.
            DateTime registeredDate = DateTime.ParseExact(Dycrypt(regdate), "dd-MM-yyyy", CultureInfo.InvariantCulture);
            int diffInDays1 = (int)today.Subtract(registeredDate).TotalDays;

            string useddate = (string)regkey.GetValue("Use");
            DateTime usedate;
            // A missing or unparseable Use counts as today, that is, zero days since last use.
            if (string.IsNullOrEmpty(useddate) || !DateTime.TryParseExact(Dycrypt(useddate), "dd-MM-yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out usedate))
            {
                usedate = today;
            }
            int diffInDays = (int)today.Subtract(usedate).TotalDays;

            // Use is rewritten with today before the verdict, whatever the verdict is.
            regkey.SetValue("Use", Encrypt(now));
            // A negative difference means today is earlier than the last use or than the
            // registration date.
            if (diffInDays < 0 || diffInDays1 < 0)
            {
                return "Error";
            }
            else if (diffInDays1 <= totaldays)
            {
                // Registered 5 days ago with 365 total days gives 360; on day 365 itself it gives
                // 0, and from day 366 on it returns Expired.
                return Convert.ToString(totaldays - diffInDays1);
            }
            else
            {
                return "Expired";
            }
        }
    }
}
