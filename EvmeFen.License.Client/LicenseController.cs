/*
 * Validates a license by posting a JSON request to a license server and turning the reply into a
 * ValidateLicenseResult. ValidateLicense fills a LicenseRequest from its arguments and passes it
 * to GetLicenseFromServer. That method posts it with a new HttpClient, blocks until the reply
 * arrives, and returns a LicenseResponse whose IsSuccess and ReasonPhrase are filled from either
 * the body or the HTTP status. ValidateLicense then branches on IsSuccess and maps LicenseTypeID
 * to a state. Network, URI and deserialization exceptions reach the caller unchanged, because the
 * catch block rethrows them.
 */
using System;
using System.Text;
using EvmeFen.License.Client.Model;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Script.Serialization;

namespace EvmeFen.License.Client
{
    public static class LicenseController
    {


        /// <summary>
        /// SoftwareVersion is never set on the request, so it is sent as null; licenseKey is sent
        /// as an empty string when omitted.
        /// </summary>
        public static ValidateLicenseResult ValidateLicense(string server, string requestURI, string productCode, string machineCode, string deviceName, string licenseKey = "")
        {
            LicenseRequest request = new LicenseRequest();

            request.ProductCode = productCode;
            request.DeviceName = deviceName;
            request.MachineCode = machineCode;
            request.AuthKey = "YOUR_AUTH_KEY";
            request.LicenseKey = licenseKey;

            LicenseResponse objResponse = new LicenseResponse();
            ValidateLicenseResult result = new ValidateLicenseResult();

            try
            {
                objResponse = GetLicenseFromServer(request, server, requestURI);
            }
            catch 
            {
                throw;
            }


            // LastCheckDate is stamped with local time on both the error and success paths, but
            // not when the server call throws.
            result.LastCheckDate = DateTime.Now;

            // A non-success HTTP status also lands here; ReasonPhrase then carries its reason.
            if (!objResponse.IsSuccess)
            {
                // The result is a fresh object, so on this path the contact fields stay null
                // rather than empty.
                result.LicenseState = enumlicenseState.Error;
                result.ExpiryDate = DateTime.MinValue;
                result.errorMessage = objResponse.ReasonPhrase;

            }
            else
            {

                // The copied fields are overwritten again by the default case below when the type
                // ID is unknown.
                result.ExpiryDate = objResponse.ExpiryDate.Value;
                result.ResellerName = objResponse.Reseller;
                result.ClientName = objResponse.Customer;
                result.SalesEmailAddress = objResponse.SalesContactEmail;
                result.SupportEmailAddress = objResponse.SupportContactEmail;
                result.Phone = objResponse.Phone;
                result.WebAddress = objResponse.Website;

                // Server type IDs equal the enumlicenseState values, but the mapping is explicit
                // rather than a cast, so that any other ID becomes Error.
                switch (objResponse.LicenseTypeID)
                {
                    case 1:  // Expired
                        result.LicenseState = enumlicenseState.Expired;
                        break;
                    case 2:  // Trial
                        result.LicenseState = enumlicenseState.Trial;
                        break;
                    case 3:  // Fixed
                        result.LicenseState = enumlicenseState.Fixed;
                        break;
                    case 4:  // Subscription
                        result.LicenseState = enumlicenseState.Subscription;
                        break;

                    case 5:  // TrialExpired
                        result.LicenseState = enumlicenseState.TrialExpired;
                        break;

                    // This covers LicenseTypeID 0, the LicenseResponse constructor default, for
                    // example when the JSON omits the field. It blanks the fields copied above,
                    // while errorMessage stays null.
                    default:
                        result.LicenseState = enumlicenseState.Error;
                        result.ExpiryDate = DateTime.MinValue;
                        result.ResellerName = string.Empty;     
                        result.ClientName = string.Empty;
                        result.SalesEmailAddress = string.Empty;
                        result.SupportEmailAddress = string.Empty;
                        result.Phone = string.Empty;
                        result.WebAddress = string.Empty;
                        break;
                }
            }

            return result;

        }

        /// <summary>
        /// It creates and disposes one HttpClient per call and shares no state between calls.
        /// </summary>
        static LicenseResponse GetLicenseFromServer(LicenseRequest request, string serverAddress, string  requestURI)
        {
            LicenseResponse objResponse = new LicenseResponse();

            using (var httpClient = new HttpClient())
            {
                // A relative requestURI resolves against this base; new Uri throws
                // UriFormatException when serverAddress is not an absolute URI.
                httpClient.BaseAddress = new Uri(serverAddress);
               

                var serializer = new JavaScriptSerializer();

                // .Result blocks the calling thread, and a failed request surfaces as an
                // AggregateException.
                HttpResponseMessage response = httpClient.PostAsync(requestURI,
                new StringContent(serializer.Serialize(request), Encoding.UTF8, "application/json")).Result;

                if (response.IsSuccessStatusCode)

                {
                    string message = response.Content.ReadAsStringAsync().Result;
                    // Properties missing from the JSON keep the LicenseResponse constructor
                    // defaults.
                    objResponse = serializer.Deserialize<LicenseResponse>(message);

                    // A 200 reply that reports an invalid license therefore reaches
                    // ValidateLicense as Error, carrying the server's Message as its text.
                    objResponse.IsSuccess = objResponse.IsValid;
                    objResponse.ReasonPhrase = objResponse.Message;

                    return objResponse;
                }
                else
                {
                    // Here objResponse is still the instance from the top, so every license field
                    // keeps its constructor default.
                    objResponse.StatusCode = response.StatusCode;
                    objResponse.IsSuccess = false;
                    objResponse.ReasonPhrase = response.ReasonPhrase;

                    return objResponse;
                }
            }

        }


    }
}
