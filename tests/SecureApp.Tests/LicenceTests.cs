/*
 * Drives the day counters of Secure and GblVal, RegisterBL's transfer and system-file methods,
 * BrandLicense's key check and GetLicenseBL's calls. The tests use the registry key, system file
 * and folder that TestBase provides. Each test writes encrypted dates relative to today with Day,
 * so the expected counts hold on any date. Several assertions depend on the service's answers for
 * an unknown serial, and on the offline path taken after GoOffline.
 */
using System;
using System.IO;
using DALVEZA;
using NUnit.Framework;

namespace SecureApp.Tests
{
    // Days left, transfer, the system file and the licence service, as a CAD add-in calls them.
    public class LicenceTests : TestBase
    {
        /// <summary>
        /// A null format gives the current culture's short date; the tests use that for Secure's
        /// trial counters and dd-MM-yyyy for the licence counters.
        /// </summary>
        static string Day(int daysFromToday, string format)
        {
            return GblVal.Encrypt(format == null ? DateTime.Today.AddDays(daysFromToday).ToShortDateString() : DateTime.Today.AddDays(daysFromToday).ToString(format));
        }

        [Test]
        public void TrialDays_CountFromInstallDate()
        {
            Reg.SetValue("Install", Day(-10, null));
            Reg.SetValue("Use", Day(0, null));
            Secure secure = new Secure { globalPath = RegPath };

            // Installed 10 days ago gives 30 - 10 = 20 days left from both counters.
            Assert.That(secure.dayDifPutPresent(), Is.EqualTo("20"));
            Assert.That(secure.dayDifPutPresent1(), Is.EqualTo("20"));
        }

        [Test]
        public void TrialDays_ExpiredAfterThirtyDays_ErrorWhenTheClockWasSetBack()
        {
            Secure secure = new Secure { globalPath = RegPath };
            Reg.SetValue("Install", Day(-31, null));
            Reg.SetValue("Use", Day(0, null));
            // 31 days after install lies beyond the 30-day trial.
            Assert.That(secure.dayDifPutPresent(), Is.EqualTo("Expired"));

            Reg.SetValue("Install", Day(-5, null));
            Reg.SetValue("Use", Day(2, null));
            // A last-use date two days ahead of today reads as a clock set back.
            Assert.That(secure.dayDifPutPresent1(), Is.EqualTo("Error"));
        }

        [Test]
        public void TrialDays_WithoutInstallDate_CountFromTheServicesFirstRegistration()
        {
            Reg.SetValue("SerialKey", "CDVS-" + Guid.NewGuid().ToString("N").Substring(0, 8));

            // With no Install value only the serial key is known. A new serial's first
            // registration is today (see getminregdate below), so all 30 days remain.
            Assert.That(new Secure { globalPath = RegPath }.dayDifPutPresent(), Is.EqualTo("30"));
        }

        [Test]
        public void LicenceDays_RegisteredLicenceKeepsThirtyDaysBeyondItsTotal()
        {
            GblVal.IxdeRoReg.RegisteredDate = Day(-100, "dd-MM-yyyy");
            GblVal.IxdeRoReg.TotalDays = "365";
            Reg.SetValue("Use", Day(0, "dd-MM-yyyy"));

            // 100 days into a 365-day licence: 365 - 100 = 265, plus 30 days kept beyond the
            // total, gives 295.
            Assert.That(new Secure { globalPath = RegPath }.dayDifPutPresent_3year(), Is.EqualTo("295"));
            // The counter also stores today, encrypted, as the last use on the shared IxdeRoReg.
            Assert.That(GblVal.Dycrypt(GblVal.IxdeRoReg.Use), Is.EqualTo(DateTime.Today.ToString("dd-MM-yyyy")));
        }

        [Test]
        public void ActivationDays_LeftExpiredOrBackDated()
        {
            // 5 days into 365 leaves 360; 5 days into 3 is expired.
            Assert.That(GblVal.dayDifPutPresent(RegPath, 365, Day(-5, "dd-MM-yyyy")), Is.EqualTo("360"));
            Assert.That(GblVal.dayDifPutPresent(RegPath, 3, Day(-5, "dd-MM-yyyy")), Is.EqualTo("Expired"));
            // Set after the first two calls, because each of them rewrites Use with today.
            Reg.SetValue("Use", Day(3, "dd-MM-yyyy"));
            Assert.That(GblVal.dayDifPutPresent(RegPath, 365, Day(-5, "dd-MM-yyyy")), Is.EqualTo("Error"));
        }

        [Test]
        public void TransferLicence_MovesRegistrationToTheNewProduct_LicenceCheckStaysInForce()
        {
            new RegisterBL().Serialise(SysFile, Day(0, "dd-MM-yyyy"));
            foreach (string name in new[] { "UserName", "SerialKey", "Email", "Phone", "Address", "CADProgram" })
                Reg.SetValue(name, name == "CADProgram" ? Product : "Anna Andersson");

            // The registry values set above are what TranslateLicense carries into the system file
            // under the new product.
            Assert.That(new RegisterBL().TranslateLicense(Product, "AutoCAD 2014 - English", SysFile), Is.True);
            IxdeRoRegistry moved = GblVal.DeserialiseObject<IxdeRoRegistry>(SysFile);
            Assert.That(moved.CADProgram, Is.EqualTo("AutoCAD 2014 - English"));
            Assert.That(moved.UserName, Is.EqualTo("Anna Andersson"));
            Assert.That(Reg.GetValue("CADProgram"), Is.EqualTo("AutoCAD 2014 - English"));

            bool asked = false;
            // After the transfer Validate still runs the registration callback for the new
            // product, and returns false when that callback does.
            Assert.That(new RegisterBL().Validate("AutoCAD 2014 - English", SysFile, () => { asked = true; return false; }), Is.False);
            Assert.That(asked, Is.True);
        }

        [Test]
        public void SystemFile_WrittenReadBackAndRestoredToTheRegistry()
        {
            RegisterBL register = new RegisterBL();
            // Arguments are positional; only UserName, Expired, Password and SerialKey are read
            // back, so only their positions are checked.
            register.Serialise1(SysFile, "Storgatan 1", "", Product, "Firma AB", "30", "anna@firma.example", "i", "PASSWORD", "0701234567",
                "true", "CDVS-1234-5678", "u", "Anna Andersson", "r", "365", "false");
            register.DeSerialise1(SysFile);
            Assert.That(GblVal.IxdeRoReg.UserName, Is.EqualTo("Anna Andersson"));
            Assert.That(GblVal.IxdeRoReg.Expired, Is.EqualTo("false"));

            // DeSerialise copies the system file's values into the registry.
            register.DeSerialise(SysFile);
            Assert.That(Reg.GetValue("Password"), Is.EqualTo("PASSWORD"));
            Assert.That(Reg.GetValue("SerialKey"), Is.EqualTo("CDVS-1234-5678"));

            // The last argument of Serialise2 lands in TotalTrialDays.
            register.Serialise2(SysFile, "", "", Product, "", "", "", "i", "", "", "", "", "u", "", "r", "365", "60");
            Assert.That(GblVal.DeserialiseObject<IxdeRoRegistry>(SysFile).TotalTrialDays, Is.EqualTo("60"));
            // The short Serialise overload keeps the product written before.
            register.Serialise(SysFile, "i", "b");
            Assert.That(GblVal.DeserialiseObject<IxdeRoRegistry>(SysFile).CADProgram, Is.EqualTo(Product));
        }

        [Test]
        public void SystemFile_ForeignOrMissing_LeavesTheValuesAlone()
        {
            File.WriteAllText(SysFile, "not a system file");
            IxdeRoRegistry before = GblVal.IxdeRoReg;
            new RegisterBL().DeSerialise1(SysFile);

            // SameAs: a foreign file must leave the shared instance itself in place, not replace
            // it with an equal one.
            Assert.That(GblVal.IxdeRoReg, Is.SameAs(before));
            // A missing file gives null instead of an exception.
            Assert.That(GblVal.DeserialiseObject<object[]>(Path.Combine(Folder, "none.cdlic")), Is.Null);
        }

        [Test]
        public void LicenceKey_EmptyOrWrong_IsRefused()
        {
            BrandLicense license = new BrandLicense();

            Assert.That(license.ValidateLicense("Anna Andersson", "CDVS-1234-5678", ""), Is.False);
            Assert.That(license.ValidateLicense("", "CDVS-1234-5678", "AAAA-BBBB-CCCC-DDDD-EEEE-FFFF-GGGG-HHHH"), Is.False);
            // A well-formed key that was not derived from this user, serial and disk is refused.
            Assert.That(license.ValidateLicense("Anna Andersson", "CDVS-1234-5678", "AAAA-BBBB-CCCC-DDDD-EEEE-FFFF-GGGG-HHHH"), Is.False);
        }

        [Test]
        public void ServiceCalls_GetTheStandInsAnswers()
        {
            GetLicenseBL service = new GetLicenseBL();
            string serial = "CDVS-" + Guid.NewGuid().ToString("N").Substring(0, 8);

            Assert.That(service.IsAddressAvailable(), Is.True);
            // An unknown serial has no days on the service, and its first registration date is
            // today.
            Assert.That(service.gettotaldays(serial), Is.EqualTo("0"));
            Assert.That(service.getdaysleft(serial), Is.EqualTo("0"));
            Assert.That(service.export(serial), Is.EqualTo("0"));
            Assert.That(service.getminregdate(serial), Is.EqualTo(DateTime.Today.ToString("dd-MM-yyyy")));
        }

        [Test]
        public void StandIn_RefusesEveryKeyAndEverySavedLicence()
        {
            GetLicenseBL service = new GetLicenseBL();
            BrandLicense license = new BrandLicense();
            string hardware = license.GetHardDiskSerial();
            string[] keys = new string[4];

            // Each request returns true because the call succeeded; the key it yields embeds the
            // serial and still fails ValidateLicense.
            Assert.That(service.GetAuthCode("Firma AB", "anna@firma.example", "0701234567", "Storgatan 1", Product, "Anna Andersson", hardware, "CDVS-1234-5678", ""), Is.True);
            keys[0] = service.ProductKey;
            // The overloads with a trailing product name also take an older product.
            Assert.That(service.GetAuthCode("Firma AB", "anna@firma.example", "0701234567", "Storgatan 1", Product, "Anna Andersson", hardware, "CDVS-1234-5678", "", "AutoCAD 2012"), Is.True);
            keys[1] = service.ProductKey;
            Assert.That(service.GetKey("Firma AB", "anna@firma.example", "0701234567", "Storgatan 1", Product, "Anna Andersson", hardware, "CDVS-1234-5678", ""), Is.True);
            keys[2] = service.ProductKey;
            Assert.That(service.TransferKey("Firma AB", "anna@firma.example", "0701234567", "Storgatan 1", Product, "Anna Andersson", hardware, "CDVS-1234-5678", "", "AutoCAD 2012"), Is.True);
            keys[3] = service.ProductKey;
            foreach (string key in keys)
            {
                Assert.That(key, Does.Contain("CDVS-1234-5678"));
                Assert.That(license.ValidateLicense("Anna Andersson", "CDVS-1234-5678", key), Is.False);
            }

            Assert.That(service.SaveAuthCode("Firma AB", "anna@firma.example", "0701234567", "Storgatan 1", Product, "Anna Andersson", hardware, "CDVS-1234-5678", "", keys[0]), Is.True);
            // SaveAuthCode's return value reports the call, while SaveAuthCodeResult carries the
            // answer, here false.
            Assert.That(service.SaveAuthCodeResult, Is.EqualTo("false"));
            Assert.That(service.SaveAuthCode("Firma AB", "anna@firma.example", "0701234567", "Storgatan 1", Product, "Anna Andersson", hardware, "CDVS-1234-5678", "", keys[0], "AutoCAD 2012"), Is.True);
            Assert.That(service.SaveAuthCodeResult, Is.EqualTo("false"));
        }

        [Test]
        public void ServiceCalls_Offline_FallBackWithoutTheService()
        {
            GoOffline();
            using (DialogWatcher dialogs = new DialogWatcher())
            {
                GetLicenseBL service = new GetLicenseBL();

                // Without internet the total falls back to 30 days, after showing the no-internet
                // message.
                Assert.That(service.gettotaldays("CDVS-1234-5678"), Is.EqualTo("30"));
                Assert.That(dialogs.Saw("Datorn saknar internet anslutning."));
                Assert.That(service.GetAuthCode("Firma AB", "", "", "", Product, "Anna Andersson", "", "CDVS-1234-5678", ""), Is.False);
                // A failed request leaves the reason at the start of ErrorLog.
                Assert.That(service.ErrorLog, Does.StartWith("Datorn saknar internet anslutning."));
            }
        }
    }
}
