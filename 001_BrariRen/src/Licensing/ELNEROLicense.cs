using System.ComponentModel;

namespace BrariRen.Licensing
{
	/// <summary>
	/// The license an ELNEROLicenseProvider hands out, keyed by the licensed product name.
	/// </summary>
	public class ELNEROLicense : License
	{
		private string licenseKey;

		public ELNEROLicense(string licenseKey)
		{
			this.licenseKey = licenseKey;
		}

		public override string LicenseKey
		{
			get { return this.licenseKey; }
		}

		public override void Dispose()
		{
		}
	}
}
