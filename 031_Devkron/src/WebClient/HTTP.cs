// Stand-in for the maker's Devkron web client (an outside library that no registry serves):
// one HTTP request with headers and a text body, answering the response text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Devkron.WebClient
{
    public static class HTTP
    {
        /// <summary>
        /// Sends body (UTF-8) with the given method and headers. The response text is returned also
        /// for an error status, since the services answer their errors in the body; a failure with
        /// no response (connection refused, time-out) throws.
        /// </summary>
        public static string Request(string url, string method, IDictionary<string, object> headers, string body)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = string.IsNullOrWhiteSpace(method) ? "GET" : method.ToUpperInvariant();

            if (headers != null)
            {
                foreach (var h in headers)
                {
                    string value = h.Value == null ? "" : h.Value.ToString();
                    switch (h.Key.ToLowerInvariant())
                    {
                        case "content-type": request.ContentType = value; break;
                        case "accept": request.Accept = value; break;
                        case "user-agent": request.UserAgent = value; break;
                        case "referer": request.Referer = value; break;
                        case "content-length": break;
                        default: request.Headers[h.Key] = value; break;
                    }
                }
            }

            if (body != null && request.Method != "GET" && request.Method != "HEAD")
            {
                byte[] data = Encoding.UTF8.GetBytes(body);
                request.ContentLength = data.Length;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
            }

            try
            {
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return ReadText(response);
                }
            }
            catch (WebException ex)
            {
                if (ex.Response == null) throw;
                using (var response = (HttpWebResponse)ex.Response)
                {
                    return ReadText(response);
                }
            }
        }

        private static string ReadText(HttpWebResponse response)
        {
            Encoding enc = Encoding.UTF8;
            try
            {
                if (!string.IsNullOrWhiteSpace(response.CharacterSet))
                    enc = Encoding.GetEncoding(response.CharacterSet);
            }
            catch (ArgumentException) { }
            using (var reader = new StreamReader(response.GetResponseStream(), enc))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
