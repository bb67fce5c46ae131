/*
 * Looks up strings in the resources named after this class, reading the current UI culture on each
 * call so a culture change applies at once.
 */
using System.Globalization;
using System.Resources;

namespace BrariRen.Printing
{
    /// <summary>
    /// The strings in the assembly's "BrariRen.Printing.PrintResources" resources.
    /// </summary>
    internal static class PrintResources
    {
        private static ResourceManager resources = new ResourceManager(typeof(PrintResources));

        public static string GetString(string name)
        {
            return resources.GetString(name, CultureInfo.CurrentUICulture);
        }
    }
}
