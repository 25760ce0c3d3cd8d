/*
 * HTTP helpers built on HttpWebRequest. GetHTML downloads a response body as text, and
 * DoesUrlExist probes a URL with a HEAD request. Both use one request builder that turns off
 * keep-alive, uses HTTP/1.0 and sends the assembly name and version as the user agent.
 */
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace settlers_installer.shared.html
{
    internal struct Html
    {
        internal static string GetHTML(string url)
        {
            // Any failure yields null, including a non-success status that GetResponse raises as
            // WebException. Callers must check for null.
            try
            {
                var request = GetDefaultHttpWebRequest(url);
                var response = (HttpWebResponse)request.GetResponse();
                var reader = new StreamReader(response.GetResponseStream());
                var SourceCode = reader.ReadToEnd();
                reader.Close();
                response.Close();
                return SourceCode;
            }
            catch { return null; }
        }

        public static bool DoesUrlExist(string url, int timeOutMs = 1000)
        {
            try
            {
                var request = GetDefaultHttpWebRequest(url);
                request.Method = "HEAD";
                // The timeout defaults to 1000 ms, so a slow server reads as a missing URL.
                request.Timeout = timeOutMs;
                var response = request.GetResponse();
                response.Close();
                response.Dispose();
            }
            catch
            {
                // Any error, whether a 404, a timeout or a DNS failure, is reported as false.
                return false;
            }

            return true;
        }

        private static HttpWebRequest GetDefaultHttpWebRequest(string url)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.KeepAlive = false;
            request.ProtocolVersion = HttpVersion.Version10;
            request.UserAgent = Assembly.GetExecutingAssembly().GetName().Name + "/"
                                 + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
            return request;
        }
    }
}
