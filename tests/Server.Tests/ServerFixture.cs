using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using talnoza.Connections;
using talnoza.Connections.Adapters;
using talnoza.Data.DataAccess;
using talnoza.Descriptors.Kron;
using talnoza.ReXBack.Interfaces;
using talnoza.ReXBack.Local;
using Xunit;
using Xunit.Abstractions;

namespace Server.Tests
{
    /// <summary>
    /// A machine folder of its own (temporary): configs/devkron.services.config pointing at a copy
    /// of data/server.devkron (the MariaDB of TALNOZA_DB_HOST, 127.0.0.1 by default, as server
    /// "local"; this test assembly as the service pack "pruebas"), the local connections file and
    /// the schema repository. The database talnoza_server_tests is made through DBAmin as its
    /// callers do it (CreateDataBase, then the system model) and dropped at the end.
    /// The constructor takes the message sink so that DBAmin.MethodsList, which builds every
    /// public class of a service-pack assembly without arguments, does not build this one.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public const string Db = "talnoza_server_tests";
        public const string App = "srvtests";
        public const string QName = Db + "@" + App;
        public readonly string MachineDir;
        public readonly string DevkronFile;

        public ServerFixture(IMessageSink sink)
        {
            MachineDir = Path.Combine(Path.GetTempPath(), "talnoza_server_tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(MachineDir, "configs"));
            talnoza.Machine.Paths.Machine = MachineDir;
            talnoza.Machine.Paths.Configs = Path.Combine(MachineDir, "configs");
            talnoza.Machine.Paths.Schemas = Path.Combine(MachineDir, "schemas");

            devkron kron = devkron.LoadFromFile(Path.Combine(Dir, "data", "server.devkron"));
            string host = Environment.GetEnvironmentVariable("TALNOZA_DB_HOST");
            if (!string.IsNullOrWhiteSpace(host)) kron.server[0].property.Find(p => p.id == "server").value = host;
            kron.app[0].assembly.Add(new t_assembly { id = "pruebas", file = typeof(ServerFixture).Assembly.Location });
            DevkronFile = Path.Combine(MachineDir, "server.devkron");
            File.WriteAllText(DevkronFile, kron.Serialize());
            File.WriteAllText(Path.Combine(MachineDir, "configs", "devkron.services.config"),
                "{ \"server.devkron\": \"" + DevkronFile.Replace("\\", "\\\\") + "\" }");
            talnoza.Devkron.Config.ConfigServicesBase.Load();
            Manager.ResetStorage();
            Manager.TypeConnection = eConnecction.Local;
            DropLeftover(kron.server[0]);

            DBAmin dba = Admin(false);
            dba.CreateDataBase(Db, "local", App);
            dba.CreateDefaultFileSys(QName);
        }

        /// <summary>
        /// A database left by a run that did not finish.
        /// </summary>
        private static void DropLeftover(t_server srv)
        {
            Engine eng = (Engine)AdaptersManager.ImplementationOf(srv.engine, "talnoza.Data.DataAccess.Engine", "");
            Dictionary<string, string> props = new Dictionary<string, string>();
            foreach (t_property p in srv.property) props[p.id] = p.value;
            eng.FromDictionary(props);
            Access a = (Access)AdaptersManager.ImplementationOf(srv.engine, "talnoza.Data.DataAccess.Access", "");
            Assert.True(a.connect(eng), Err(a));
            ((Definition)a.getDataDefinition()).dropDatabase(Db);
            a.disconnect();
        }

        /// <summary>
        /// The folder of the test assembly (not its shadow copy), where data/ is.
        /// </summary>
        public static string Dir { get { return Path.GetDirectoryName(new Uri(typeof(ServerFixture).Assembly.CodeBase).LocalPath); } }

        public static string Data(string file) { return File.ReadAllText(Path.Combine(Dir, "data", file)); }

        /// <summary>
        /// A new DBAmin, logged in as the application and, when asked, connected to the test
        /// database.
        /// </summary>
        public DBAmin Admin(bool connect = true)
        {
            ReleaseConnections();
            DBAmin dba = new DBAmin();
            dba.CheckLogIn(new AuthKey { Id = App, Pwd = "clave" });
            if (connect) dba.Connect(QName);
            return dba;
        }

        /// <summary>
        /// DBAmin leaves every connection it opens to the garbage collector (it never disconnects
        /// the Access of a call); the ones collected go back to the server here, so that a run
        /// holds few of the server's connections.
        /// </summary>
        public static void ReleaseConnections()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            MySqlConnector.MySqlConnection.ClearAllPools();
        }

        public static string Md5(string s)
        {
            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
                foreach (byte b in md5.ComputeHash(Encoding.ASCII.GetBytes(s))) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        public static string Err(Access a)
        {
            return a?.LastException?.Exception?.ToString() ?? "";
        }

        public void Dispose()
        {
            try
            {
                Access a = Manager.Storage.NewAccess(QName);
                ((Definition)a.getDataDefinition()).dropDatabase(Db);
                a.disconnect();
            }
            finally
            {
                Directory.Delete(MachineDir, true);
            }
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture> { }
}
