/*
 * Talks to a remote licensing web service to look up serial-key data and to register keys. Every
 * URL is built from GblVal.baseurl, which the constructor copies from settings. Day, date and
 * export lookups send a GET with the serial key in the path and return the text of the first int
 * or string element of the XML reply. When anything fails, they fall back to a fixed value.
 * Registration calls serialize a direktdata record with DataContractSerializer, POST it as XML,
 * and leave their outcome in fields read through ProductKey, SaveAuthCodeResult and ErrorLog, so
 * callers check the bool result first and then read the matching property. All request methods
 * except IsAddressAvailable call IsNetworkAvailable before sending.
 */
using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Microsoft.Win32;
using System.Diagnostics;
using System.Net;
using System.Management;
using System.ServiceModel.Description;
namespace DALVEZA
{
    /// <summary>
    /// An instance keeps the outcome of its most recent calls in its fields, so two calls on one
    /// instance overwrite each other's results.
    /// </summary>
    public class GetLicenseBL
    {
        /// <summary>
        /// Set to the first string element returned by GetKey, TransferKey or either GetAuthCode
        /// overload; whichever of those succeeded last wins, and ProductKey exposes it.
        /// </summary>
        private string _productkey;
        /// <summary>
        /// Holds the reply of a successful SaveAuthCode; both overloads clear it to empty before
        /// posting, so it is empty after a failed attempt.
        /// </summary>
        private string _saveauthcoderesult;
        /// <summary>
        /// Swedish user message from the last failed POST call, read through ErrorLog; the GET
        /// lookups show their message in a MessageBox instead and never write this field.
        /// </summary>
        private string _errorlog;
        /// <summary>
        /// Written by isSiteOnline with the exception message and stack trace when the metadata
        /// fetch fails.
        /// </summary>
        private string _siteErrorlog;

        public GetLicenseBL()
        {
            // All methods read GblVal.baseurl when they build a URL, so constructing an instance
            // overwrites that shared value with the ServiceUrl setting for every other reader too.
            GblVal.baseurl = Properties.Settings.Default.ServiceUrl;
        }
        /// <summary>
        /// Probes the service with a fixed serial key and reports whether a usable reply came back;
        /// any exception gives false, and so does a reply that looks like an HTML page.
        /// </summary>
        public bool IsAddressAvailable()
        {
            try
            {
                // Reset first so a blocked flag from an earlier probe is cleared; it only becomes
                // true on an HTML reply, so a request that throws leaves it false.
                GblVal.SiteBlocked = false;
                string serviceURL = GblVal.baseurl + "/gettotaldays/6000-0000-0000-0000-0000";

                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");

                // DownloadString throws on connection failures and on HTTP error statuses, and the
                // catch turns either into false.
                string res = webClient.DownloadString(serviceURL);
                // A plain substring test: any reply containing !DOCTYPE anywhere in its body
                // counts as blocked.
                if (res.Contains("!DOCTYPE"))
                {
                    GblVal.SiteBlocked = true;
                    return false;
                }
                else
                    return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Returns the total days for the serial key as text for the caller to parse; offline or on
        /// any failure it returns the fixed "30", so a real 30 from the server and the fallback
        /// look the same.
        /// </summary>
        public string gettotaldays(string serialkey)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                // The serial key is appended as a path segment, e.g. 6000-0000-0000-0000-0001
                // requests baseurl + "/gettotaldays/6000-0000-0000-0000-0001".
                string serviceURL = GblVal.baseurl + "/gettotaldays/" + serialkey;
                bool available = IsNetworkAvailable();
                // The DNS check runs before the download; when it fails the user sees a Swedish
                // no-connection message box and gets the fallback without any request being sent.
                if (!available)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return "30";
                }
                else
                {
                    string xmlResult = webClient.DownloadString(new Uri(serviceURL));
                    
                    XmlDocument doc = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities that the
                    // reply refers to.
                    doc.XmlResolver = null;
                    doc.LoadXml(xmlResult);
                    // Takes the inner XML of the first int element anywhere in the document, e.g.
                    // a reply <int>14</int> gives "14"; with no such element nodeList[0] is null,
                    // InnerXml throws, and the catch returns the fallback.
                    XmlNodeList nodeList = doc.GetElementsByTagName("int");
                    return nodeList[0].InnerXml;
                }
            }
            catch (Exception ex)
            {
                // Message and stack trace go only to GblVal.AppendLog; the caller sees nothing but
                // the fallback value.
                GblVal.AppendLog("error in get totaldays " + ex.Message + "  " + ex.StackTrace);
                return "30";
            }
        }
        /// <summary>
        /// Same flow as gettotaldays against /getdaysleft, but both the offline result and the
        /// error result are "0".
        /// </summary>
        public string getdaysleft(string serialkey)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/getdaysleft/" + serialkey;
                bool available = IsNetworkAvailable();
                if (!available)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return "0";
                }
                else
                {
                    string xmlResult = webClient.DownloadString(new Uri(serviceURL));

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(xmlResult);
                    XmlNodeList nodeList = doc.GetElementsByTagName("int");
                    return nodeList[0].InnerXml;
                }
            }
            catch (Exception ex)
            {
                GblVal.AppendLog("error in get daysleft " + ex.Message + "  " + ex.StackTrace);
                return "0";
            }
        }
        /// <summary>
        /// Same flow against /getminregdate, reading the first string element instead of an int
        /// element.
        /// </summary>
        public string getminregdate(string serialkey)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/getminregdate/" + serialkey;
                bool available = IsNetworkAvailable();
                if (!available)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    // Fallback is today's local date as dd-MM-yyyy, with day and month zero-padded
                    // and a four-digit year, so callers always get a date string even though it
                    // did not come from the server.
                    return System.DateTime.Now.ToString("dd-MM-yyyy");
                }
                else
                {
                    string xmlResult = webClient.DownloadString(new Uri(serviceURL));

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(xmlResult);
                    XmlNodeList nodeList = doc.GetElementsByTagName("string");
                    return nodeList[0].InnerXml;
                }
            }
            catch (Exception ex)
            {
                GblVal.AppendLog("error in get minimum date " + ex.Message + "  " + ex.StackTrace);
                return System.DateTime.Now.ToString("dd-MM-yyyy");
            }
        }
        /// <summary>
        /// Returns the first int element from /export as text, or the literal "error" when offline
        /// or on any exception, so callers must test for that literal before parsing a number.
        /// </summary>
        public string export(string serialkey)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/export/" + serialkey;
                bool available = IsNetworkAvailable();
                if (!available)
                {
                    MessageBox.Show("Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.");
                    return "error";
                }
                else
                {
                    string xmlResult = webClient.DownloadString(new Uri(serviceURL));

                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(xmlResult);
                    XmlNodeList nodeList = doc.GetElementsByTagName("int");
                    // A reply without an int element makes InnerXml throw here, which also ends in
                    // the "error" result.
                    return nodeList[0].InnerXml;
                }
            }
            catch (Exception ex)
            {
                GblVal.AppendLog("error in get totaldays " + ex.Message + "  " + ex.StackTrace);
                return "error";
            }
        }

        /// <summary>
        /// Posts a direktdata record that includes OldProductName to /getproductkey. On true,
        /// ProductKey holds the returned key; on false, ErrorLog holds a message. Unlike the
        /// GetAuthCode overloads it clears neither field first, so after a false return ProductKey
        /// may still hold a key from an earlier call.
        /// </summary>
        public bool TransferKey(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress, string oldproductname)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/getproductkey";
                direktdata otDirektdata = new direktdata();
                otDirektdata.ProductName = productname;
                otDirektdata.HardwareSerial = hardware;
                otDirektdata.SerialKey = serialkey;
                otDirektdata.MACAddress = macaddress;
                otDirektdata.Password = "<service-password>";
                otDirektdata.UserName = username;
                // ApplicationCode is the part of the serial key before the first hyphen, e.g.
                // 6000-0000-0000-0000-0001 gives 6000; a key with no hyphen is sent whole, and a
                // null key throws here and ends in the catch.
                otDirektdata.ApplicationCode = serialkey.Split('-').First();
                otDirektdata.CompanyName = companyname;
                otDirektdata.Email = email;
                otDirektdata.Phone = phone;
                otDirektdata.Address = address;
                otDirektdata.OldProductName = oldproductname;
                otDirektdata.Version = GblVal.version;
                // DataContractSerializer writes the record as XML into the memory stream, and that
                // XML becomes the request body.
                DataContractSerializer dc = new DataContractSerializer(typeof(direktdata));
                MemoryStream ms = new MemoryStream();
                dc.WriteObject(ms, otDirektdata);

                // ToArray returns exactly the bytes written, so offset 0 with length ms.Length
                // decodes the whole serialized record as UTF-8 text.
                string strBody = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

                // Content type and encoding must be set before UploadString, which uses the
                // encoding to turn the string body into bytes and to decode the reply.
                webClient.Headers[HttpRequestHeader.ContentType] = "application/xml";
                webClient.Encoding = System.Text.Encoding.UTF8;
                bool available = IsNetworkAvailable();
                if (!available)
                {
                    // Offline, the method returns before any request is sent and leaves
                    // _productkey as it was.
                    _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.";
                    return false;
                }
                // UploadString throws on HTTP error statuses and on connection failures, and the
                // catch reports both as a lost connection.
                string result = webClient.UploadString(new Uri(serviceURL), "POST", strBody);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(result);
                XmlNodeList nodeList = doc.GetElementsByTagName("string");
                // Success means the reply has at least one string element, whose inner XML becomes
                // the key; a well-formed reply without one is reported as a registration problem
                // instead of a connection error.
                if (nodeList.Count > 0)
                {
                    _productkey = nodeList[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Probelm med att slutföra registrering.\nKontakta support@licensing.example för hjälp.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Every exception, including an XML parse error from LoadXml and a null serial
                // key, gets the same no-connection text, without ex.Message.
                _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.";
                return false;
            }
        }
        /// <summary>
        /// Same request as TransferKey to /getproductkey, except OldProductName is not assigned in
        /// the record; results land in the same fields, which are not cleared first either.
        /// </summary>
        public bool GetKey(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress)
        {
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/getproductkey";
                direktdata otDirektdata = new direktdata();
                otDirektdata.ProductName = productname;
                otDirektdata.HardwareSerial = hardware;
                otDirektdata.SerialKey = serialkey;
                otDirektdata.MACAddress = macaddress;
                otDirektdata.Password = "<service-password>";
                otDirektdata.UserName = username;
                otDirektdata.ApplicationCode = serialkey.Split('-').First();
                otDirektdata.CompanyName = companyname;
                otDirektdata.Email = email;
                otDirektdata.Phone = phone;
                otDirektdata.Address = address;
                otDirektdata.Version = GblVal.version;
                DataContractSerializer dc = new DataContractSerializer(typeof(direktdata));
                MemoryStream ms = new MemoryStream();
                dc.WriteObject(ms, otDirektdata);

                string strBody = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

                webClient.Headers[HttpRequestHeader.ContentType] = "application/xml";
                webClient.Encoding = System.Text.Encoding.UTF8;
                bool available = IsNetworkAvailable();
                if (!available)
                {
                    _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.";
                    return false;
                }
                string result = webClient.UploadString(new Uri(serviceURL), "POST", strBody);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(result);
                XmlNodeList nodeList = doc.GetElementsByTagName("string");
                if (nodeList.Count > 0)
                {
                    _productkey = nodeList[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Probelm med att slutföra registrering.\nKontakta support@licensing.example för hjälp.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.";
                return false;
            }
        }
        /// <summary>
        /// Requests an auth code from /getauthcode and, on true, leaves it in ProductKey rather
        /// than in a separate property, so it replaces any product key fetched earlier on this
        /// instance.
        /// </summary>
        public bool GetAuthCode(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress,string oldproductname)
        {
            // Cleared before the try, so every failure path, including an exception, leaves
            // ProductKey empty and ErrorLog holding only this call's message.
            _errorlog = string.Empty;
            _productkey = string.Empty;
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/getauthcode";
                direktdata otDirektdata = new direktdata();
                otDirektdata.ProductName = productname;
                otDirektdata.HardwareSerial = hardware;
                otDirektdata.SerialKey = serialkey;
                otDirektdata.MACAddress = macaddress;
                otDirektdata.Password = "<service-password>";
                otDirektdata.UserName = username;
                otDirektdata.ApplicationCode = serialkey.Split('-').First();
                otDirektdata.CompanyName = companyname;
                otDirektdata.Email = email;
                otDirektdata.Phone = phone;
                otDirektdata.Address = address;
                otDirektdata.OldProductName = oldproductname;
                otDirektdata.Version = GblVal.version;
                DataContractSerializer dc = new DataContractSerializer(typeof(direktdata));
                MemoryStream ms = new MemoryStream();
                dc.WriteObject(ms, otDirektdata);

                string strBody = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

                webClient.Headers[HttpRequestHeader.ContentType] = "application/xml";
                webClient.Encoding = System.Text.Encoding.UTF8;
                bool available = IsNetworkAvailable();
                if (!available)
                {
                    _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.";
                    return false;
                }
                string result = webClient.UploadString(new Uri(serviceURL), "POST", strBody);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(result);
                XmlNodeList nodeList = doc.GetElementsByTagName("string");
                if (nodeList.Count > 0)
                {
                    // The auth code is the inner XML of the first string element in the reply.
                    _productkey = nodeList[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Probelm med att slutföra registrering.\nKontakta support@licensing.example för hjälp.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Unlike TransferKey and GetKey, the exception message is appended, so a caller
                // showing ErrorLog also shows the underlying cause.
                _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen. " + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Posts the record with AuthCode and OldProductName to /saveauthcode; on true the first
        /// string element of the reply is in SaveAuthCodeResult.
        /// </summary>
        public bool SaveAuthCode(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress,string authcode,string oldproductname)
        {
            // Cleared before the try, so a failed call leaves SaveAuthCodeResult empty; ProductKey
            // is not touched and keeps whatever an earlier call stored.
            _errorlog = string.Empty;
            _saveauthcoderesult = string.Empty;
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/saveauthcode";
                direktdata otDirektdata = new direktdata();
                otDirektdata.ProductName = productname;
                otDirektdata.HardwareSerial = hardware;
                otDirektdata.SerialKey = serialkey;
                otDirektdata.MACAddress = macaddress;
                otDirektdata.Password = "<service-password>";
                otDirektdata.UserName = username;
                otDirektdata.ApplicationCode = serialkey.Split('-').First();
                otDirektdata.CompanyName = companyname;
                otDirektdata.Email = email;
                otDirektdata.Phone = phone;
                otDirektdata.Address = address;
                // AuthCode is the one field this record adds to what GetAuthCode sends.
                otDirektdata.AuthCode = authcode;
                otDirektdata.OldProductName = oldproductname;
                otDirektdata.Version = GblVal.version;
                DataContractSerializer dc = new DataContractSerializer(typeof(direktdata));
                MemoryStream ms = new MemoryStream();
                dc.WriteObject(ms, otDirektdata);

                string strBody = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

                webClient.Headers[HttpRequestHeader.ContentType] = "application/xml";
                webClient.Encoding = System.Text.Encoding.UTF8;
                bool available = IsNetworkAvailable();
                if (!available)
                {
                    _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.";
                    return false;
                }
                string result = webClient.UploadString(new Uri(serviceURL), "POST", strBody);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(result);
                XmlNodeList nodeList = doc.GetElementsByTagName("string");
                if (nodeList.Count > 0)
                {
                    _saveauthcoderesult = nodeList[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Probelm med att slutföra registrering.\nKontakta support@licensing.example för hjälp.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen. " + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Overload without oldproductname: same request to /getauthcode and same field handling,
        /// with OldProductName not assigned in the record.
        /// </summary>
        public bool GetAuthCode(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress)
        {
            _errorlog = string.Empty;
            _productkey = string.Empty;
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/getauthcode";
                direktdata otDirektdata = new direktdata();
                otDirektdata.ProductName = productname;
                otDirektdata.HardwareSerial = hardware;
                otDirektdata.SerialKey = serialkey;
                otDirektdata.MACAddress = macaddress;
                otDirektdata.Password = "<service-password>";
                otDirektdata.UserName = username;
                otDirektdata.ApplicationCode = serialkey.Split('-').First();
                otDirektdata.CompanyName = companyname;
                otDirektdata.Email = email;
                otDirektdata.Phone = phone;
                otDirektdata.Address = address;
                otDirektdata.Version = GblVal.version;
                DataContractSerializer dc = new DataContractSerializer(typeof(direktdata));
                MemoryStream ms = new MemoryStream();
                dc.WriteObject(ms, otDirektdata);

                string strBody = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

                webClient.Headers[HttpRequestHeader.ContentType] = "application/xml";
                webClient.Encoding = System.Text.Encoding.UTF8;
                bool available = IsNetworkAvailable();
                if (!available)
                {
                    _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.";
                    return false;
                }
                string result = webClient.UploadString(new Uri(serviceURL), "POST", strBody);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(result);
                XmlNodeList nodeList = doc.GetElementsByTagName("string");
                if (nodeList.Count > 0)
                {
                    _productkey = nodeList[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Probelm med att slutföra registrering.\nKontakta support@licensing.example för hjälp.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen. " + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Overload without oldproductname: OldProductName is not assigned, and everything else
        /// matches the other SaveAuthCode overload.
        /// </summary>
        public bool SaveAuthCode(string companyname, string email, string phone, string address, string productname, string username, string hardware, string serialkey, string macaddress, string authcode)
        {
            _errorlog = string.Empty;
            _saveauthcoderesult = string.Empty;
            try
            {
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/saveauthcode";
                direktdata otDirektdata = new direktdata();
                otDirektdata.ProductName = productname;
                otDirektdata.HardwareSerial = hardware;
                otDirektdata.SerialKey = serialkey;
                otDirektdata.MACAddress = macaddress;
                otDirektdata.Password = "<service-password>";
                otDirektdata.UserName = username;
                otDirektdata.ApplicationCode = serialkey.Split('-').First();
                otDirektdata.CompanyName = companyname;
                otDirektdata.Email = email;
                otDirektdata.Phone = phone;
                otDirektdata.Address = address;
                otDirektdata.AuthCode = authcode;
                otDirektdata.Version = GblVal.version;
                DataContractSerializer dc = new DataContractSerializer(typeof(direktdata));
                MemoryStream ms = new MemoryStream();
                dc.WriteObject(ms, otDirektdata);

                string strBody = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

                webClient.Headers[HttpRequestHeader.ContentType] = "application/xml";
                webClient.Encoding = System.Text.Encoding.UTF8;
                bool available = IsNetworkAvailable();
                if (!available)
                {
                    _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen.";
                    return false;
                }
                string result = webClient.UploadString(new Uri(serviceURL), "POST", strBody);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml(result);
                XmlNodeList nodeList = doc.GetElementsByTagName("string");
                if (nodeList.Count > 0)
                {
                    _saveauthcoderesult = nodeList[0].InnerXml;
                    return true;
                }
                else
                {
                    _errorlog = "Probelm med att slutföra registrering.\nKontakta support@licensing.example för hjälp.";
                    return false;
                }
            }
            catch (Exception ex)
            {
                _errorlog = "Datorn saknar internet anslutning. \nAnslut till dator till internet och försök igen. " + ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Null on a new instance until a call sets it; empty after a failed GetAuthCode, but
        /// unchanged after a failed GetKey or TransferKey.
        /// </summary>
        public string ProductKey
        {
            get { return _productkey; }
        }
        /// <summary>
        /// Null until SaveAuthCode runs on this instance, then either empty or the server's reply.
        /// </summary>
        public string SaveAuthCodeResult
        {
            get { return _saveauthcoderesult; }
        }
        /// <summary>
        /// A successful TransferKey or GetKey does not clear this field, so check the bool result
        /// rather than testing ErrorLog for empty.
        /// </summary>
        public string ErrorLog
        {
            get { return _errorlog; }
        }
        /// <summary>
        /// Only checks that the configured host name resolves through DNS, and any exception gives
        /// false; a true result says nothing about whether the licensing service itself answers.
        /// </summary>
        public bool IsNetworkAvailable()
        {
            try
            {
                System.Net.Dns.GetHostByName(Properties.Settings.Default.NetworkCheckHost);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Fetches metadata from url over HTTP GET with WCF's MetadataExchangeClient. Any exception
        /// yields false and overwrites _siteErrorlog; success yields true and leaves any earlier
        /// _siteErrorlog text in place.
        /// </summary>
        internal bool isSiteOnline(string url)
        {
            bool urlAvailable = true;

            try
            {
                MetadataExchangeClient mexClient = new MetadataExchangeClient(new Uri(url), MetadataExchangeClientMode.HttpGet);
                mexClient.GetMetadata();
            }
            catch (Exception ex)
            {
                _siteErrorlog = ex.Message + " " + ex.StackTrace;
                urlAvailable = false;
            }

            return urlAvailable;
        } 
        /// <summary>
        /// Sends a fixed sample registration to /getauthcode and logs the raw reply with the
        /// elapsed time; it returns nothing and writes none of the result fields.
        /// </summary>
        public void GetDummyKey()
        {
            try
            {
                // TickCount is in milliseconds and is read before the isSiteOnline and
                // IsNetworkAvailable calls, so their time counts toward the logged duration.
                double starttime = Environment.TickCount;
                WebClient webClient = new WebClient();
                webClient.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
                string serviceURL = GblVal.baseurl + "/getauthcode";
                direktdata otDirektdata = new direktdata();
                otDirektdata.ProductName = "AutoCAD 2013 - English";
                otDirektdata.HardwareSerial = "2020202020202020202020205235354150325930";
                otDirektdata.SerialKey = "6000-0000-0000-0000-0001";
                otDirektdata.MACAddress = string.Empty;
                otDirektdata.Password = "<service-password>";
                otDirektdata.UserName = "testuser";
                otDirektdata.ApplicationCode = "6000";
                otDirektdata.CompanyName = "testcompany";
                otDirektdata.Email = "test@mail.example";
                otDirektdata.Phone = "5550100000";
                otDirektdata.Address = "testcity";
                otDirektdata.Version = GblVal.version;
                DataContractSerializer dc = new DataContractSerializer(typeof(direktdata));
                MemoryStream ms = new MemoryStream();
                dc.WriteObject(ms, otDirektdata);

                string strBody = System.Text.Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);

                webClient.Headers[HttpRequestHeader.ContentType] = "application/xml";
                isSiteOnline(GblVal.baseurl);
                IsNetworkAvailable();
                // The reply is logged as raw text, without XML parsing.
                string result = webClient.UploadString(new Uri(serviceURL), "POST", strBody);
                double endtime = Environment.TickCount;
                // Turns elapsed milliseconds into seconds, e.g. start 1000 and end 3456 give (3456
                // - 1000) / 1000 = 2.456, which rounding to four places leaves unchanged.
                double total = Math.Floor(endtime - starttime) / 1000;
                double rounded = Math.Round(total, 4);
                GblVal.AppendLog("Result : " + result +  " in "+rounded.ToString());
                // Set on both the success path and the error path, so the flag is raised however
                // the request ends.
                GblVal.ThreadCompleted = true;
            }
            catch (Exception ex)
            {
                GblVal.AppendLog("Error : Line No.406 GetDummyKey() " + ex.Message + " " + ex.StackTrace);
                GblVal.ThreadCompleted = true;
            }
        }
    }
}
