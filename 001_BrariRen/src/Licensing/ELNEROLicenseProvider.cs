using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using Microsoft.Win32;

namespace BrariRen.Licensing
{
	/// <summary>
	/// Licenses a product. A full version is always licensed. A trial runs for 30 days from its
	/// first use by the current user on this machine, kept per product code in the registry in
	/// UTC, so that only real elapsed time counts; while
	/// days remain, the trial dialog shows once per process, and once they are over it shows as
	/// expired and no license is given.
	/// </summary>
	public abstract class ELNEROLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Where the first use of each product (by Code) is kept, under HKEY_CURRENT_USER.
		/// </summary>
		private const string FirstUseKey = @"Software\BrariRen\Licensing";
		private const int TrialDays = 30;
		private static Hashtable dialogShown = new Hashtable();

		protected abstract long Code { get; }

		protected abstract bool IsTrial { get; }

		protected abstract string ProductName { get; }

		protected abstract string GetLicensedProductName();

		protected virtual TrialDialog GetTrialDialog()
		{
			return new TrialDialog();
		}

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			if (!this.IsTrial)
				return new ELNEROLicense(this.GetLicensedProductName());

			DateTime firstUse = this.GetFirstUse();
			TimeSpan used = DateTime.UtcNow - firstUse;
			int daysLeft = TrialDays - (int)used.TotalDays;
			if (used >= TimeSpan.Zero && daysLeft > 0)
			{
				lock (dialogShown)
				{
					if (!dialogShown.ContainsKey(this.Code))
					{
						dialogShown[this.Code] = true;
						this.ShowTrialDialog(daysLeft, false);
					}
				}
				return new ELNEROLicense(this.GetLicensedProductName());
			}

			this.ShowTrialDialog(0, true);
			if (allowExceptions)
				throw new LicenseException(type, instance, string.Format(CultureInfo.CurrentCulture, "The {0} trial period has expired.", this.ProductName));
			return null;
		}

		private void ShowTrialDialog(int daysLeft, bool expired)
		{
			using (TrialDialog dialog = this.GetTrialDialog())
			{
				dialog.Message = string.Format(CultureInfo.CurrentCulture, dialog.Message, daysLeft + " days left");
				dialog.TrialExpired = expired;
				dialog.ShowDialog();
			}
		}

		/// <summary>
		/// Reads the product's first use, recording now when there is none. A value that cannot be
		/// read counts as long past.
		/// </summary>
		private DateTime GetFirstUse()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(FirstUseKey))
			{
				string name = this.Code.ToString(CultureInfo.InvariantCulture);
				object stored = key.GetValue(name);
				if (stored == null)
				{
					DateTime now = DateTime.UtcNow;
					key.SetValue(name, now.Ticks.ToString(CultureInfo.InvariantCulture));
					return now;
				}
				long ticks;
				if (long.TryParse(stored.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) && ticks >= 0 && ticks <= DateTime.MaxValue.Ticks)
					return new DateTime(ticks);
				return DateTime.MinValue;
			}
		}
	}
}
