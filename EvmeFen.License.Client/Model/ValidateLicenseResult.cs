/*
 * Holds the outcome that ValidateLicense returns to callers, along with the license state enum. On
 * Error, ExpiryDate is DateTime.MinValue and the contact fields are empty or null.
 */
using System;

namespace EvmeFen.License.Client.Model
{
    public class ValidateLicenseResult
    {

        public enumlicenseState LicenseState { get; set; }
        /// <summary>
        /// This is set only when IsSuccess is false, from the server message or the HTTP reason
        /// phrase.
        /// </summary>
        public string errorMessage { get; set; }
        public DateTime ExpiryDate { get; set; }

        public string ClientName { get; set; }

        public string ResellerName { get; set; }

        public string SalesEmailAddress { get; set; }

        public string SupportEmailAddress { get; set; }

        public string Phone { get; set; }

        public string WebAddress { get;  set; }

        public DateTime LastCheckDate { get; set; }

    }


   

    /// <summary>
    /// Members take ordinals 0 to 5, so Error is the default value.
    /// </summary>
    public enum enumlicenseState
    {
        Error,
        Expired,
        Trial,
        Fixed,
        Subscription,
        TrialExpired
    }




}
