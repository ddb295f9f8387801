/*
 * Builds one shared environment for the service tests and tears it down at the end. The
 * constructor's order matters: it locates the solution root and sets process-wide paths, writes
 * the config files that ConfigServicesBase.Load then reads, and copies the schema repository with
 * two added netservices. It drops and recreates the test database, then picks a free port and
 * starts the host on a background thread. Tests reach the host only through form POSTs to Url.
 * Dispose closes the listener, clears the environment variable, drops the database and deletes the
 * temporary folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using talnoza.Connections;
using talnoza.Connections.Adapters;
using talnoza.Data.DataAccess;
using talnoza.Data.Serialization;
using talnoza.Devkron.Config;
using talnoza.ReXBack.Host;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// The sample application on a database of its own (talnoza_service_tests@demo): a temporary
    /// machine folder with the devkron server file, the services config and the local
    /// connections; the shipped schema repository of sample@demo copied as Schemas/Db@demo plus
    /// a netservice of the test pack; the database created by Sample.Create; and the host
    /// listening on a free port of 127.0.0.1 in this process.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public const string Db = "talnoza_service_tests";
        public const string App = "demo";
        public const string QName = Db + "@" + App;
        public readonly string Root, Dir, Url, Repo;
        private readonly HttpListener listener;

        public ServiceFixture()
        {
            // Walks up from the output folder until a folder holding Enterprise.sln is found; if
            // no ancestor has it, Root becomes null and Path.Combine throws.
            Root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(Root, "Enterprise.sln"))) Root = Path.GetDirectoryName(Root);
            // From here on, relative paths in the whole process resolve against the solution root.
            Environment.CurrentDirectory = Root;
            // The "N" format gives 32 hex digits without dashes, so each fixture instance gets a
            // fresh folder.
            Dir = Path.Combine(Path.GetTempPath(), "talnoza_service_tests_" + Guid.NewGuid().ToString("N"));
            string machine = Path.Combine(Dir, "machine");
            Directory.CreateDirectory(Path.Combine(machine, "configs"));
            // These four properties are set after LoadConfig, so the values it loads for them are
            // replaced by the temporary folders.
            talnoza.Machine.Paths.LoadConfig();
            talnoza.Machine.Paths.Machine = machine;
            talnoza.Machine.Paths.Configs = Path.Combine(machine, "configs");
            talnoza.Machine.Paths.Schemas = Path.Combine(Dir, "Schemas");
            talnoza.Machine.Paths.Log = Path.Combine(Dir, "log");
            // The environment variable is process-wide, which is why Dispose sets it back to null.
            File.WriteAllText(Path.Combine(Dir, "paths.cfg"), "machine > " + machine + "\n");
            Environment.SetEnvironmentVariable("TALNOZA_PATHS_CFG", Path.Combine(Dir, "paths.cfg"));

            // CodeBase is a file URI; LocalPath turns it into a plain file path for the assembly
            // entry.
            string dll = new Uri(typeof(ServiceFixture).Assembly.CodeBase).LocalPath;
            string devkron = Path.Combine(Dir, "server.devkron");
            // Inserts an assembly entry with id "pruebas" for this test dll just before the
            // "contabilidad" entry, and renames sample@demo to QName. Replace leaves the text as
            // it is when a marker is absent.
            File.WriteAllText(devkron, File.ReadAllText(Path.Combine(Root, "machine", "server.devkron"))
                .Replace("<assembly id=\"contabilidad\"", "<assembly id=\"pruebas\" file=\"" + dll + "\" /><assembly id=\"contabilidad\"")
                .Replace("sample@demo", QName));
            // The SQL dictionaries and the report tool come from the solution tree, while files go
            // to the temporary folder. The upload and download URLs use port 8080, not the host's
            // port, and a files test expects that upload URL back.
            Dictionary<string, string> cfg = new Dictionary<string, string> {
                { "server.devkron", devkron },
                { "dk.svc.path.sqldic.operative", Path.Combine(Root, "machine", "sql_dic", "dk.operative") },
                { "dk.svc.path.sqldic.connections", Path.Combine(Root, "machine", "sql_dic", "dk.operative", "dk.connections") },
                { "dk.tool.report", Path.Combine(Root, "stubs", "ReportTool", "bin", "Debug", "net48", "report.exe") },
                { "dk.files.dir", Path.Combine(Dir, "files") },
                { "dk.files.url.upload", "http://127.0.0.1:8080/upload" },
                { "dk.files.url.download", "http://127.0.0.1:8080/download" }, { "dk.svc.key", "clave de pruebas" } };
            // Must be written before ConfigServicesBase.Load on the next line, which reads it.
            File.WriteAllText(Path.Combine(machine, "configs", "devkron.services.config"), Swap.ObjToJSON(cfg));
            ConfigServicesBase.Load();

            Repo = Path.Combine(Dir, "Schemas", QName);
            string sample = Path.Combine(Root, "machine", "Schemas", "sample@demo");
            Directory.CreateDirectory(Path.Combine(Repo, "files", "storage"));
            // Only top-level files are copied; from the subfolders, only contratos.permission is
            // carried over.
            foreach (string f in Directory.GetFiles(sample)) File.Copy(f, Path.Combine(Repo, Path.GetFileName(f)));
            File.Copy(Path.Combine(sample, "files", "storage", "contratos.permission"), Path.Combine(Repo, "files", "storage", "contratos.permission"));
            // Both netservices point at PaqueteDePrueba through the "pruebas" assembly id added to
            // the server file. Repetir requires PRODUCTOS_VER and takes a String and an Int; Nada
            // has no permission attribute and returns Void.
            File.WriteAllText(Path.Combine(Repo, "repetir.service"), "<netservice permission=\"PRODUCTOS_VER\" assembly=\"pruebas\" namespace=\"Service.Tests\" class=\"PaqueteDePrueba\" method=\"Repetir\" parameters=\"texto:String,veces:Int\" return=\"String\" />");
            File.WriteAllText(Path.Combine(Repo, "nada.service"), "<netservice assembly=\"pruebas\" namespace=\"Service.Tests\" class=\"PaqueteDePrueba\" method=\"Nada\" return=\"Void\" />");

            // Storage is reset and the connection type set before the database is dropped and
            // recreated, so a database left by an interrupted run is replaced.
            Manager.ResetStorage();
            Manager.TypeConnection = eConnecction.Local;
            DropDatabase();
            Sample.Create(Db, App, "demo");

            // Port 0 lets the operating system choose a free port. The probe is stopped so the
            // host can bind that port, and the port can be taken by another process in between.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            listener = Program.Start(Url);
            // A background thread does not keep the test process alive; Dispose stops serving by
            // closing the listener.
            new Thread(() => Program.Serve(listener)) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Gets the MY_SQL engine and access adapters by name, connects to the local server and
        /// drops Db. It runs both before Sample.Create and in Dispose.
        /// </summary>
        private static void DropDatabase()
        {
            Engine eng = (Engine)AdaptersManager.ImplementationOf("MY_SQL", "talnoza.Data.DataAccess.Engine", "");
            eng.FromDictionary(new Dictionary<string, string> { { "server", "127.0.0.1" }, { "user", "talnoza" }, { "password", "talnoza" } });
            Access a = (Access)AdaptersManager.ImplementationOf("MY_SQL", "talnoza.Data.DataAccess.Access", "");
            a.connect(eng);
            ((Definition)a.getDataDefinition()).dropDatabase(Db);
            a.disconnect();
        }

        /// <summary>
        /// A form POST to the host with app and db of the test database and the given fields.
        /// </summary>
        public Result Call(params string[] nv)
        {
            // app and db go in first, so a pair naming them replaces them, because the indexer
            // overwrites a key. Pairs are read two by two, and an odd trailing element is ignored:
            // Call("cmd","connect","user") sends only cmd=connect.
            NameValueCollection form = new NameValueCollection { { "app", App }, { "db", Db } };
            for (int i = 0; i + 1 < nv.Length; i += 2) form[nv[i]] = nv[i + 1];
            return Post(form);
        }

        public Result Post(NameValueCollection form)
        {
            // UploadValues sends a URL-encoded POST and throws WebException on an HTTP error
            // status. Otherwise the reply is decoded as UTF-8 and parsed into a Result.
            using (WebClient wc = new WebClient())
                return Result.FromToJSON(Encoding.UTF8.GetString(wc.UploadValues(Url, "POST", form)));
        }

        /// <summary>
        /// Logs in and returns the session token.
        /// </summary>
        public string LogIn(string user)
        {
            // The password sent is the user name itself. A failed login fails the calling test,
            // with the reply data as the message.
            Result r = Call("cmd", "connect", "user", user, "pwd", user);
            Assert.True(r.Success, r.Data);
            return ((Dictionary<string, string>)Swap.JSONToObject(r.Data, typeof(Dictionary<string, string>)))["token"];
        }

        public void Dispose()
        {
            // The listener is closed first so no request runs against the database while it is
            // dropped. Failures in deleting the folder are swallowed.
            listener.Close();
            Environment.SetEnvironmentVariable("TALNOZA_PATHS_CFG", null);
            DropDatabase();
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }
    }

    /// <summary>
    /// xUnit gives every class in the "service" collection the same ServiceFixture instance and
    /// runs those tests one after another.
    /// </summary>
    [CollectionDefinition("service")]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }

    /// <summary>
    /// A service pack of the tests, for the netservice action.
    /// </summary>
    public class PaqueteDePrueba : talnoza.Devkron.ServicePack
    {
        public string Application { get; set; }
        public string Connection { get; set; }
        public string Session { get; set; }
        public string uriClient { get; set; }
        public string uriServer { get; set; }

        public string Repetir(string texto, int veces)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < veces; i++) sb.Append(texto);
            // Run as a netservice, Connection is expected to carry the database name and
            // Application the app name. Repetir("ab",3) gives "ababab@talnoza_service_tests@demo";
            // a count of zero or less gives only the two "@" parts.
            return sb.Append("@").Append(Connection).Append("@").Append(Application).ToString();
        }

        public void Nada() { }
    }
}
