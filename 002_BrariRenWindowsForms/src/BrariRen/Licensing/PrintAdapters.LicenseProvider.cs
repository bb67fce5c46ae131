using System;
using BrariRen.Licensing;

namespace BrariRen.Licensing
{
    /// <summary>
    /// The license provider for the PrintAdapters assembly.
    /// </summary>
    public sealed class PrintAdapterLicenseProvider : ELNEROLicenseProvider
    {
        #region [ Properties ]

        /// <summary>
        /// Gets the code representing the product.
        /// </summary>
        /// <value></value>
        protected override long Code
        {
            // Product code handed to the base provider; the shown code gives it no other meaning,
            // so keep it as returned.
            get
            {
                return 4L;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this provider is for the trial version.
        /// </summary>
        /// <value></value>
        protected override bool IsTrial
        {
            // Always true here, which marks this provider as the trial one and selects the trial
            // naming and dialog below.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <value></value>
        protected override string ProductName
        {
            get
            {
                return "PrintAdapters";
            }
        }

        #endregion [ Properties ]

        #region [ Methods ]

        /// <summary>
        /// Gets the name of the licensed product.
        /// </summary>
        /// <returns></returns>
        protected override string GetLicensedProductName()
        {
            // Appends the suffix to ProductName, so "PrintAdapters" becomes "PrintAdapters Trial
            // Version".
            string productName = this.ProductName;
            productName += " Trial Version";
            return productName;
        }

        /// <summary>
        /// Gets the trial dialog.
        /// </summary>
        /// <returns></returns>
        protected override TrialDialog GetTrialDialog()
        {
            // A new dialog is created on every call; nothing here caches or disposes it.
            return new PrintAdapterTrialDialog();
        }

        #endregion [ Methods ]
    }
}
