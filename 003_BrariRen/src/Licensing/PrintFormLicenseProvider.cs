using System;

namespace BrariRen.Licensing
{
    /// <summary>
    /// Provide License information support for the PrintForm product
    /// </summary>
    public sealed class PrintFormLicenseProvider : ELNEROLicenseProvider
    {
        /// <summary>
        /// Return the PrintFormProduct code
        /// </summary>
        protected override long Code
        {
            // The code is fixed at 2 for this product, and it is the only value this class
            // supplies to identify it.
            get { return 2; } 
        }

        /// <summary>
        /// Return false which indicates this is always the full version
        /// </summary>
        protected override bool IsTrial
        {
	          get { return false; }
        }

        /// <summary>
        /// Returns the product name
        /// </summary>
        protected override string ProductName
        {
            get { return "PrintForm"; }
        }

        /// <summary>
        /// Returns the licensed product
        /// </summary>
        /// <returns>A string representation of the fully licensed product</returns>
        protected override string GetLicensedProductName()
        {
            // This appends the full version suffix to ProductName, so it always yields "PrintForm
            // Full Version".
            return ProductName + " Full Version";
        }

        
    }
}
