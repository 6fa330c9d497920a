/*
 * GetLicenseFromServer serializes every public property of this request body to JSON.
 * ValidateLicense sets every property except SoftwareVersion.
 */
using System.Runtime.Serialization;

namespace EvmeFen.License.Client.Model
{
    [DataContract]
    public class LicenseRequest
    {

        [DataMember]
        public string AuthKey { get; set; }
        [DataMember]
        public string LicenseKey { get; set; }
        [DataMember]
        public string ProductCode { get; set; } 
        [DataMember]
        public string DeviceName { get; set; }
        [DataMember]
        public string MachineCode { get; set; }
        [DataMember]
        public string SoftwareVersion { get; set; }



    }
}
