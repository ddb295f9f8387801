/*
 * Runs one request from a URL and caller parameters, which override same-named query values. It
 * passes the request to Provider.Process and returns the provider's Result as JSON.
 */
using talnoza.Data.Serialization;
using talnoza.ReXBack.Local;

namespace talnoza.ReXBack.ServicesProvider
{
    public class dkl_bridge
    {
        public static string invoke(string url, object parameters)
        {
            HttpRequestData request = talnoza.ReXBack.ServicesProvider.HttpRequestData.Create(url);
            talnoza.ReXBack.ServicesProvider.HttpRequestData.SetParams(request, parameters);
            Provider p = new Provider();
            p.Process(request);
            Result r = p.Result;
            return r.ToJSON();
        }
    }
}
