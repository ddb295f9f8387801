using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using talnoza.Devkron.Config;
using talnoza.ReXBack.ServicesProvider;

namespace talnoza.ReXBack.Host
{
    /// <summary>
    /// The ReXBack service program: listens on http://127.0.0.1:PORT/ (the first argument, else
    /// "dk.svc.url" of devkron.services.config) and answers each GET or form POST with a new
    /// Provider, writing Result.ToJSON(). "--create-sample [db] [app] [pwd]" creates the sample
    /// database instead (see Sample).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The paths of devkron.services.config are relative to the checkout (paths.cfg: talnoza).
            Environment.CurrentDirectory = talnoza.Machine.Paths.Talnoza;
            if (args.Length > 0 && args[0] == "--create-sample")
            {
                Sample.Create(args.Length > 1 ? args[1] : "sample", args.Length > 2 ? args[2] : "demo", args.Length > 3 ? args[3] : "demo");
                return 0;
            }
            ConfigServicesBase.Load();
            string prefix = args.Length > 0 ? args[0] : (string)ConfigDevkronServices.Data["dk.svc.url"];
            HttpListener listener = Start(prefix);
            Console.WriteLine("ReXBack: " + prefix);
            Serve(listener);
            return 0;
        }

        public static HttpListener Start(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            return listener;
        }

        /// <summary>
        /// One request at a time: Provider keeps the connection set and the serializer's driver in
        /// statics.
        /// </summary>
        public static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { break; }
                try { Answer(context); }
                catch (Exception e) { Console.Error.WriteLine(e); context.Response.Abort(); }
            }
        }

        public static void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            HttpRequestData data = HttpRequestData.Create(request.Url.AbsoluteUri);
            if (data.Parameters == null) data.Parameters = new NameValueCollection();
            if (request.HttpMethod == "POST" && request.HasEntityBody)
            {
                string body;
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                NameValueCollection form = HttpUtility.ParseQueryString(body);
                Dictionary<string, object> fields = new Dictionary<string, object>();
                foreach (string key in form.AllKeys)
                    if (key != null) fields[key] = form[key];
                HttpRequestData.SetParams(data, fields);
            }
            data.Path = request.Url.AbsolutePath;
            data.PathInfo = "";
            data.PhysicalPath = Path.Combine(Environment.CurrentDirectory, data.Path.TrimStart('/'));

            Provider provider = new Provider();
            provider.Process(data);
            // Provider never closes the connections it opens; once collected, their sockets close.
            GC.Collect();
            GC.WaitForPendingFinalizers();

            byte[] reply = Encoding.UTF8.GetBytes(provider.Result.ToJSON());
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }
    }
}
