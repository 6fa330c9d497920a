/*
 * Carries the transport outcome; GetLicenseFromServer sets IsSuccess and ReasonPhrase on every
 * reply and StatusCode only on HTTP failure.
 */
using System.Net;

namespace EvmeFen.License.Client.Model
{
    public class ResponseBase
    {
        public HttpStatusCode StatusCode { get; set; }

        public bool IsSuccess { get; set; }

        public string SuccessMessage { get; set; }

        public bool IsException { get; set; }

        public string ExceptionMessage { get; set; }

        public string ReasonPhrase { get; set; }
    }
}
