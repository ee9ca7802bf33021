/*
 * HttpClient subclass whose constructors set the request timeout, given either as milliseconds or
 * as a TimeSpan, on a handler built by CreateHandler. The handler accepts a server certificate
 * only when the platform reports no SSL policy errors.
 */
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DeliveryMobile
{
    /// <summary>
    /// HTTP-клиент с заданным таймаутом
    /// </summary>
    public class HttpClientCustom : HttpClient
    {
        public HttpClientCustom(int milliseconds) : base(CreateHandler())
        {
            // For example, 15000 gives a 15-second timeout.
            Timeout = System.TimeSpan.FromMilliseconds(milliseconds);
        }

        public HttpClientCustom(System.TimeSpan timeSpan) : base(CreateHandler())
        {
            Timeout = timeSpan;
        }

        private static HttpClientHandler CreateHandler()
        {
            var handler = new HttpClientHandler();
            handler.ServerCertificateCustomValidationCallback = (HttpRequestMessage msg, X509Certificate2 cert, X509Chain chain, SslPolicyErrors errors) => { return errors == SslPolicyErrors.None; };

            return handler;
        }
    }
}
