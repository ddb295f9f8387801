/*
 * Builds an isolated database for the db test collection. It points the machine path at a fresh
 * temporary folder, registers a local MY_SQL connection for test@datatests, drops and recreates
 * the schema, creates the system tables through Driver and seeds two users with MD5 password
 * hashes. xUnit creates it once for the collection and calls Dispose at the end, which resets
 * storage again, drops the database and deletes the folder. Paths.Machine and the Manager settings
 * it changes are static, so they hold for the whole process while the fixture lives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using talnoza.Connections;
using talnoza.Connections.Adapters;
using talnoza.Data.DataAccess;
using talnoza.Login.Model;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// A database of its own on the MariaDB of TALNOZA_DB_HOST (127.0.0.1 by default), user
    /// talnoza/talnoza, reached as test@datatests through a local connections file in a temporary
    /// machine folder; its system tables are built by the login model through Definition, with
    /// the users ana/secreta and bloq/secreta (locked).
    /// </summary>
    public class DbFixture : IDisposable
    {
        public const string Db = "talnoza_data_tests";
        public const string App = "datatests";
        /// <summary>
        /// The qualified name is the connection id, then @, then the application id, matching the
        /// AddConnection call in the constructor.
        /// </summary>
        public const string QName = "test@" + App;
        /// <summary>
        /// A fresh GUID per run keeps each run's connections file in its own folder.
        /// </summary>
        public readonly string MachineDir;
        /// <summary>
        /// Assigned only after ana is saved, once save has filled her sys_pk.
        /// </summary>
        public int AnaPk;

        public DbFixture()
        {
            MachineDir = Path.Combine(Path.GetTempPath(), "talnoza_data_tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(MachineDir);
            talnoza.Machine.Paths.Machine = MachineDir;
            // Storage is reset after the machine path changes, and the connection type is forced
            // to Local.
            Manager.ResetStorage();
            Manager.TypeConnection = eConnecction.Local;

            // The MySQL engine is obtained by name from the adapter manager and configured from a
            // dictionary. The server comes from TALNOZA_DB_HOST when that variable is set.
            Engine eng = (Engine)AdaptersManager.ImplementationOf("MY_SQL", "talnoza.Data.DataAccess.Engine", "");
            eng.FromDictionary(new Dictionary<string, string> {
                { "server", Environment.GetEnvironmentVariable("TALNOZA_DB_HOST") ?? "127.0.0.1" },
                { "user", "talnoza" }, { "password", "talnoza" } });
            eng.DefaultSchema = Db;
            Manager.Storage.AddApplication(App, null);
            // The engine's properties are stored encrypted and base64-encoded in the connection
            // entry that NewAccess then opens by QName.
            Manager.Storage.AddConnection(App, "test", false, "MY_SQL", AdaptersManager.EncryptBase64(eng.GetProperties()), "");

            Access a = Manager.Storage.NewAccess(QName);
            // Err turns the access's last exception into the assertion message, so a failed setup
            // step shows the database error.
            Assert.True(a.LastException.Exception == null, Err(a));
            Definition def = (Definition)a.getDataDefinition();
            // Dropping first clears a database left by an earlier run; its result is not asserted
            // because the database may not exist.
            def.dropDatabase(Db);
            Assert.True(def.createDatabase(Db), Err(a));
            Assert.True(a.setDB(Db), Err(a));
            Driver drv = new Driver(a);
            Assert.True(drv.Struct.CreateAllTables(), Err(a));

            Manipulation man = (Manipulation)a.getDataManipulation();
            // Passwords are stored as MD5 hex digests. bloq has the same password as ana but is
            // saved with locked set.
            tuser ana = new tuser { userid = "ana", username = "Ana", pwd = Md5("secreta") };
            tuser bloq = new tuser { userid = "bloq", username = "Bloqueado", pwd = Md5("secreta"), locked = true };
            Assert.True(man.save(ana) && man.save(bloq), Err(a));
            AnaPk = ana.sys_pk;
            a.disconnect();
        }

        /// <summary>
        /// The folder of the test assembly (not its shadow copy), where the shipped sql_dic is.
        /// </summary>
        public static string Dir { get { return Path.GetDirectoryName(new Uri(typeof(DbFixture).Assembly.CodeBase).LocalPath); } }

        /// <summary>
        /// Produces lowercase hex of the MD5 of the ASCII bytes. Encoding.ASCII turns non-ASCII
        /// characters into question marks before hashing, so such passwords would hash differently
        /// from their UTF-8 form.
        /// </summary>
        public static string Md5(string s)
        {
            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
                foreach (byte b in md5.ComputeHash(Encoding.ASCII.GetBytes(s))) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        public static string Err(Access a)
        {
            // Returns an empty string when the access, its recorded exception or the inner
            // exception is null.
            return a?.LastException?.Exception?.ToString() ?? "";
        }

        /// <summary>
        /// A new connection on the test database.
        /// </summary>
        public Access Open()
        {
            // Each call opens a new access that the fixture keeps no reference to, so
            // disconnecting it is left to the caller.
            Access a = Manager.Storage.NewAccess(QName);
            // setDB selects the schema stored as DefaultSchema in the connection entry, which is
            // the test database.
            Assert.True(a.setDB(a.Engine.DefaultSchema), Err(a));
            return a;
        }

        public void Dispose()
        {
            // The storage and connection type are reset the same way the constructor does before
            // opening the access used for teardown.
            Manager.ResetStorage();
            Manager.TypeConnection = eConnecction.Local;
            Access a = Manager.Storage.NewAccess(QName);
            ((Definition)a.getDataDefinition()).dropDatabase(Db);
            a.disconnect();
            // The recursive delete removes the connections file together with the temporary
            // folder.
            Directory.Delete(MachineDir, true);
        }
    }

    /// <summary>
    /// Ties DbFixture to the db collection name, so every class marked Collection("db") shares one
    /// instance and xUnit runs those classes one after another.
    /// </summary>
    [CollectionDefinition("db")]
    public class DbCollection : ICollectionFixture<DbFixture> { }
}
