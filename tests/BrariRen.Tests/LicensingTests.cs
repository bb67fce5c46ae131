/*
 * Checks licensing. The PrintForm provider's full version validates without any dialog.
 * PrintAdapter runs a 30-day trial: it shows one dialog per process on first use and reports the
 * days left. After 30 days validation fails with a LicenseException, and the trial counts real
 * elapsed time whatever the local time zone. The tests read the dialogs through a TrialDialogs
 * object's Messages and Expired lists, and set the trial's first use through TrialDialogs.FirstUse
 * with a product code and a start time.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrariRen.Licensing;
using BrariRen.Windows.Forms;
using Xunit;

namespace BrariRen.Tests
{
    public class LicensingTests
    {
        private const long PrintAdaptersCode = 4;

        [Fact]
        public void TheFullVersionValidatesSilently()
        {
            using (TrialDialogs dialogs = new TrialDialogs())
            {
                License license = new PrintFormLicenseProvider().GetLicense(LicenseManager.CurrentContext, typeof(object), null, true);
                // Pending window messages run before the check, so a dialog posted during
                // GetLicense would already be recorded.
                Application.DoEvents();
                Assert.Equal("PrintForm Full Version", license.LicenseKey);
                Assert.Empty(dialogs.Messages);
            }
        }

        [Fact]
        public void FirstUseShowsTheTrialDialogOnceWithThirtyDaysLeft()
        {
            // A fresh application domain stands for a fresh process.
            using (TrialDialogs.FirstUse(PrintAdaptersCode, null))
            {
                // The new domain copies the current setup. Its results come back through SetData
                // and GetData, because ValidateTwice runs inside that domain and cannot touch this
                // test's locals.
                AppDomain process = AppDomain.CreateDomain("trial", null, AppDomain.CurrentDomain.SetupInformation);
                try
                {
                    process.DoCallBack(ValidateTwice);
                    // Both validations return the trial key, yet only one dialog appears, so
                    // repeated validation in one process does not show it again.
                    Assert.Equal("PrintAdapters Trial Version|PrintAdapters Trial Version", process.GetData("licenses"));
                    Assert.Equal(1, process.GetData("dialogs"));
                    string message = (string)process.GetData("message");
                    Assert.StartsWith("This is a 30 day trial version of PrintAdapters .NET", message);
                    Assert.Contains("30 days left", message);
                    Assert.False((bool)process.GetData("expired"));
                }
                finally
                {
                    // Unloading in finally drops the domain even when an assert fails.
                    AppDomain.Unload(process);
                }
            }
        }

        /// <summary>
        /// Runs inside the trial domain; it stores the keys, the dialog count and the first
        /// dialog's message and expired flag as domain data for the caller.
        /// </summary>
        private static void ValidateTwice()
        {
            using (TrialDialogs dialogs = new TrialDialogs())
            {
                License first = LicenseManager.Validate(typeof(PrintAdapter), new object());
                License second = LicenseManager.Validate(typeof(PrintAdapter), new object());
                AppDomain.CurrentDomain.SetData("licenses", first.LicenseKey + "|" + second.LicenseKey);
                AppDomain.CurrentDomain.SetData("dialogs", dialogs.Messages.Count);
                AppDomain.CurrentDomain.SetData("message", dialogs.Messages[0]);
                AppDomain.CurrentDomain.SetData("expired", dialogs.Expired[0]);
            }
        }

        [Fact]
        public void AfterThirtyDaysTheTrialHasExpired()
        {
            // A first use 31 days ago is past the 30-day limit. Validate throws a LicenseException
            // naming PrintAdapter, and one dialog is recorded with its expired flag set.
            using (TrialDialogs.FirstUse(PrintAdaptersCode, DateTime.UtcNow.AddDays(-31)))
            using (TrialDialogs dialogs = new TrialDialogs())
            {
                LicenseException e = Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(PrintAdapter), new object()));
                Assert.Equal(typeof(PrintAdapter), e.LicensedType);
                Assert.Equal(new[] { true }, dialogs.Expired.ToArray());
            }
        }

        [Fact]
        public void OnlyRealTimeCountsAcrossTimeZones()
        {
            // First used in Tokyo, then used in New York, 14 hours behind on the clock.
            string zone = Environment.GetEnvironmentVariable("TZ");
            // The current TZ value is saved first and put back in finally, so later tests run in
            // the original zone.
            using (TrialDialogs.FirstUse(PrintAdaptersCode, null))
            using (new TrialDialogs())
            {
                try
                {
                    SetZone("Asia/Tokyo");
                    LicenseManager.Validate(typeof(PrintAdapter), new object());
                    SetZone("America/New_York");
                    // The second validation runs 14 clock hours earlier in local time and still
                    // returns the trial key.
                    Assert.Equal("PrintAdapters Trial Version", LicenseManager.Validate(typeof(PrintAdapter), new object()).LicenseKey);
                }
                finally
                {
                    SetZone(zone);
                }
            }
        }

        /// <summary>
        /// Sets TZ and clears the cached time zone data so the new zone applies to later
        /// conversions; passing null removes the variable.
        /// </summary>
        private static void SetZone(string zone)
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }
}
