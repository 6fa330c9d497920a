/*
 * Validates a licence with the server, request path and product code given on the command line and
 * prints four fields of the result.
 */
using System;
using EvmeFen.License.Client;
using EvmeFen.License.Client.Model;

namespace LicenseExample
{
    // Usage: LicenseExample.exe SERVER REQUESTPATH PRODUCTCODE [LICENSEKEY]
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The machine name fills both the fourth and fifth arguments, and the licence key is
            // empty when no fourth argument is given.
            ValidateLicenseResult result = LicenseController.ValidateLicense(args[0], args[1], args[2],
                Environment.MachineName, Environment.MachineName, args.Length > 3 ? args[3] : "");
            Console.WriteLine("LicenseState: " + result.LicenseState);
            Console.WriteLine("errorMessage: " + result.errorMessage);
            Console.WriteLine("ExpiryDate: " + result.ExpiryDate);
            Console.WriteLine("LastCheckDate: " + result.LastCheckDate);
        }
    }
}
