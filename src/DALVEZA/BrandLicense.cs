/*
 * Derives a machine-bound product key and compares it with the one the user entered, and reads two
 * machine identifiers: a MAC address and a disk serial. ValidateLicense hashes the user name, the
 * serial key and GetHardDiskSerial's result with SHA-256 and maps the hash bytes onto
 * KeyCharacters. A key therefore validates only on a machine that reports the same disk serial it
 * was derived for.
 */
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using SNGenerator;

namespace DALVEZA
{
    public class BrandLicense
    {
        /// <summary>
        /// 32 characters, without I, O, 0 and 1; because 256 is a multiple of 32, hash[i] % 32
        /// reaches each character equally often.
        /// </summary>
        const string KeyCharacters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        // A product key belongs to one user name, serial key and hardware serial: it is derived
        // one way from them, LicenseLength.SN32 characters in groups of LicenseNumLength.SN4.
        public bool ValidateLicense(string username, string serialkey, string password)
        {
            if (string.IsNullOrEmpty(username) || string.IsNullOrEmpty(serialkey) || string.IsNullOrEmpty(password))
                return false;
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                // User name and serial key are upper-cased, so their case does not matter, but the
                // disk serial is only trimmed and its case is part of the hash.
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(username.Trim().ToUpperInvariant() + "|" + serialkey.Trim().ToUpperInvariant() + "|" + GetHardDiskSerial().Trim()));
            }
            StringBuilder key = new StringBuilder();
            for (int i = 0; i < (int)LicenseLength.SN32; i++)
            {
                // A dash goes before every group except the first, never at the start or the end.
                if (i > 0 && i % (int)LicenseNumLength.SN4 == 0)
                    key.Append('-');
                // One hash byte per key character, so the key cannot be longer than the 32 bytes
                // of a SHA-256 hash; a byte of 200 gives 200 % 32 = 8, which is 'J'.
                key.Append(KeyCharacters[hash[i] % KeyCharacters.Length]);
            }
            // Only surrounding spaces are forgiven; the comparison is case-sensitive, so a
            // lower-case key fails.
            return password.Trim() == key.ToString();
        }

        public string GetMACAddress()
        {
            // Takes the first interface that is up, is not loopback and has a physical address;
            // with none it returns an empty string.
            NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
            return nic == null ? string.Empty : nic.GetPhysicalAddress().ToString();
        }

        public string GetHardDiskSerial()
        {
            try
            {
                // WMI is tried first. An exception here, as on a system without WMI, is swallowed
                // and the Linux paths below are read instead; they are also read when no disk
                // reports a SerialNumber.
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT SerialNumber FROM Win32_PhysicalMedia"))
                {
                    foreach (ManagementObject disk in searcher.Get())
                    {
                        if (disk["SerialNumber"] != null)
                            return disk["SerialNumber"].ToString().Trim();
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // No WMI (Mono on Linux): the serial that the kernel reports for this machine's disk.
            string serial = Directory.GetDirectories("/sys/block")
                .SelectMany(d => new[] { Path.Combine(d, "serial"), Path.Combine(d, "device", "serial") })
                .Where(File.Exists).Select(f => File.ReadAllText(f).Trim()).FirstOrDefault(s => s.Length > 0);
            // When no block device has a non-empty serial, the machine id is used instead.
            return serial ?? File.ReadAllText("/etc/machine-id").Trim();
        }
    }
}
