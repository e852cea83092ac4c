/*
 * A plain serializable record of registration and trial details, all held as strings: contact
 * data, serial key, password, CAD program, day counts, dates, and flags such as Registered and
 * Expired. It has no logic; callers fill and read the auto-properties directly.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Management;
namespace DALVEZA
{
    [Serializable]
    public class IxdeRoRegistry
    {
        /// <summary>
        /// The explicit parameterless constructor lets serializers that need one, such as
        /// XmlSerializer, create instances.
        /// </summary>
        public IxdeRoRegistry() { }
        public string Address { get; set; }
        public string Black { get; set; }
        public string CADProgram { get; set; }
        public string CompanyName { get; set; }
        public string DaysLeft { get; set; }
        public string Email { get; set; }
        public string Install { get; set; }
        public string Password { get; set; }
        public string Phone { get; set; }
        public string Registered { get; set; }
        public string SerialKey { get; set; }
        public string Use { get; set; }
        public string UserName { get; set; }
        public string WindowsUserName { get; set; }
        public string BackDate { get; set; }
        public string TotalTrialDays { get; set; }
        public string RegisteredDate { get; set; }
        public string TotalDays { get; set; }
        public string Expired { get; set; }
    }
}
