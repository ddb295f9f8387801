/*
 * Builds a request record from a URL string. Create stores the URL, keeps the text between the
 * first '?' and any following '?' as the query, and splits it on '&' into URL-decoded name/value
 * pairs. SetParams then merges a string-keyed dictionary into the same collection, overwriting
 * same-named query values because both use Set.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;

namespace talnoza.ReXBack.ServicesProvider
{
    public class HttpRequestData
    {
        public static HttpRequestData Create(string url)
        {
            HttpRequestData http = new HttpRequestData();
            http.AbsoluteURI = url;
            if (url.IndexOf('?') >= 0)
                http.UrlQuery = url.Split('?')[1];
            if (!(String.IsNullOrWhiteSpace(http.UrlQuery)))
            {
                if (http.Parameters == null) http.Parameters = new NameValueCollection();
                string[] pars = http.UrlQuery.Split('&');
                foreach (string par in pars)
                {
                    if (par.IndexOf('=') >= 0)
                    {
                        // The limit of 2 keeps later '=' in the value, so "a=b=c" gives name "a"
                        // and value "b=c".
                        string[] pair = par.Split(new[] { '=' }, 2);
                        // Set replaces earlier entries, so "x=1&x=2" leaves x as "2".
                        http.Parameters.Set(HttpUtility.UrlDecode(pair[0]), HttpUtility.UrlDecode(pair[1]));
                    }
                    else http.Parameters.Set(HttpUtility.UrlDecode(par), "");
                }
            }
            return http;
        }

        public static void SetParams(HttpRequestData req, object idic)
        {
            // Any other input returns early, so Parameters can stay null when the URL had no
            // query.
            if (!(idic is IDictionary<string, object>)) return;

            IDictionary<string, object> dic = (IDictionary<string, object>)idic;

            if (req.Parameters == null) req.Parameters = new NameValueCollection();

            foreach (KeyValuePair<string, object> kv in dic)
            {
                // Null values are stored as empty strings.
                req.Parameters.Set(kv.Key, (kv.Value ?? "").ToString());
            }
        }

        public NameValueCollection Parameters { get; set; }

        public string UrlQuery { get; set; }

        public string AbsoluteURI { get; set; }

        public string Path { get; set; }

        public string PhysicalPath { get; set; }
        public string PathInfo { get; set; }
    }
}
