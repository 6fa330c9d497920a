/*
 * Holds the license server's JSON reply together with the ResponseBase status fields, which
 * GetLicenseFromServer fills on the client side. The constructor gives every field a non-null
 * default, so fields absent from the JSON do not surface as null in ValidateLicense. The exception
 * is ExpiryDate, which stays null only if the body sets it to null.
 */
using System;

namespace EvmeFen.License.Client.Model
{
    public class LicenseResponse : ResponseBase
    {

        /// <summary>
        /// GetLicenseFromServer copies IsValid into IsSuccess and Message into ReasonPhrase.
        /// </summary>
        public bool IsValid { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Only values 1 to 5 map to a license state; any other value, including the default 0,
        /// maps to Error.
        /// </summary>
        public int LicenseTypeID { get; set; }
        public string LicenseType { get; set; }
        public string ProductCode { get; set; }
        public string Customer { get; set; }
        public string Reseller { get; set; }
        public string MachineCode { get; set; }
        public string DeviceName { get; set; }
        public bool Activated { get; set; }
        public DateTime? ExpiryDate { get; set; }
        public string SoftwareVersion { get; set; }
        public string SalesContactEmail { get; set; }
        public string SupportContactEmail { get; set; }
        public string Phone { get; set; }
        public string Website { get; set; }

        public LicenseResponse()
        {
            IsValid = false;
            Message = string.Empty;
            LicenseTypeID = 0;
            LicenseType = string.Empty;
            ProductCode = string.Empty;
            Customer = string.Empty;
            Reseller = string.Empty;
            MachineCode = string.Empty;
            DeviceName = string.Empty;
            Activated = false;
            ExpiryDate = DateTime.MinValue;
            SoftwareVersion = string.Empty;
            SalesContactEmail = string.Empty;
            SupportContactEmail = string.Empty;
            Phone = string.Empty;
            Website = string.Empty;
        }

    }
}
