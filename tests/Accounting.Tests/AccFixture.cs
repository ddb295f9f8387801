/*
 * Builds and tears down the database that the accounting pack tests share through xUnit's
 * collection fixture, so it is created once for every test in the "acc" collection. The
 * constructor writes connections.xml into a new temporary folder, points the static talnoza paths
 * at it and resets storage. It then recreates both test databases, creates the login tables, saves
 * a user, logs in to keep a session token, runs the accounting schema script and inserts the chart
 * of accounts. Tests reach the packs only through Call, which uses that token. They use Reset,
 * Open and Saldo to clear and read state between calls. Dispose drops both databases and deletes
 * the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using talnoza.API.DB;
using talnoza.Connections;
using talnoza.Data.DataAccess;
using talnoza.Descriptors.XSP;
using talnoza.Login.Model;
using Xunit;
using Record = talnoza.API.DB.Record;

namespace Accounting.Tests
{
    /// <summary>
    /// A database of its own (talnoza_accounting_tests) on the MariaDB of TALNOZA_DB_HOST
    /// (127.0.0.1 by default), reached as test@acctests through a connections file in a temporary
    /// machine folder, with the login tables, the user conta/secreta and an open session of it, the
    /// shipped accounting schema and a small chart of accounts. The settings are the shipped
    /// serie.e.config. The packs are called as the service calls them: the shipped .service file
    /// of the method gives its class, method and parameter list.
    /// </summary>
    public class AccFixture : IDisposable
    {
        public const string Db = "talnoza_accounting_tests";
        public const string FactuDeskDb = "talnoza_factudesk_tests";
        public const string App = "acctests";
        /// <summary>
        /// Must match the connection id ("test") and the app id that the constructor writes into
        /// connections.xml, or NewAccess finds no connection.
        /// </summary>
        public const string QName = "test@" + App;
        public static readonly string Host = Environment.GetEnvironmentVariable("TALNOZA_DB_HOST") ?? "127.0.0.1";
        public readonly string MachineDir;
        public readonly string Session;

        public AccFixture()
        {
            // The "N" format gives 32 hex digits with no hyphens, so every fixture gets a folder
            // of its own and a leftover folder from an earlier run is never reused.
            MachineDir = Path.Combine(Path.GetTempPath(), "talnoza_acc_tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(MachineDir);
            // Three apps share the same server, port and credentials from Connection and differ
            // only in schema: the test app uses Db, uvav2 uses FactuDeskDb, and demo uses its own
            // schema.
            File.WriteAllText(Path.Combine(MachineDir, "connections.xml"), "<connections>"
                + "<app id=\"" + App + "\">" + Connection("test", Db) + "</app>"
                + "<app id=\"demo\">" + Connection("epifania", "epifania") + "</app>"
                + "<app id=\"uvav2\">" + Connection("z_aaa010101aaa", FactuDeskDb) + "</app>"
                + "</connections>");
            // These paths are static, so they hold for the whole test process; they are set before
            // the storage is reset and before the first access is opened.
            talnoza.Machine.Paths.Machine = MachineDir;
            talnoza.Machine.Paths.Configs = Path.Combine(Dir, "configs");
            Manager.ResetStorage();
            Manager.TypeConnection = eConnecction.AMS_Access;

            Access a = Manager.Storage.NewAccess(QName);
            // Err turns the access's last exception into the assertion message, so a failed setup
            // step shows the database error rather than a bare false.
            Assert.True(a.LastException.Exception == null, Err(a));
            Definition def = (Definition)a.getDataDefinition();
            // The drop results are not asserted because on a fresh server there is nothing to
            // drop; the create results that follow are asserted.
            def.dropDatabase(Db);
            def.dropDatabase(FactuDeskDb);
            Assert.True(def.createDatabase(Db), Err(a));
            Assert.True(def.createDatabase(FactuDeskDb), Err(a));
            // setDB must come before CreateAllTables and the user insert, or the login tables
            // would be created somewhere other than Db.
            Assert.True(a.setDB(Db), Err(a));
            Assert.True(new Driver(a).Struct.CreateAllTables(), Err(a));
            // The stored pwd is the lowercase hex MD5 of the password, while logIn gets the plain
            // text; the two must agree or the login on the next line fails.
            Assert.True(((Manipulation)a.getDataManipulation()).save(new tuser { userid = "conta", username = "Contador", pwd = Md5("secreta") }), Err(a));
            Assert.True(a.logIn("conta", "secreta", "127.0.0.1"), Err(a));
            // Every Call hands this token to the pack as its Session, so all pack calls run as
            // this logged-in user.
            Session = a.Session.Token;
            a.disconnect();

            Database db = new Database(QName);
            RunScript(db, "contabilidad.sql");
            // A chart: 100 Activo > 110 Bancos > 1101, 1102; 100 > 120; 200 Pasivo > 2101;
            // 400 Ingresos > 4101. Accumulating accounts have Detalle 0; Tipo 1 is acreedora.
            Cuenta(db, "100", "Activo", null, 0, 0);
            Cuenta(db, "110", "Bancos", "100", 0, 0);
            Cuenta(db, "1101", "Banco uno", "110", 1, 0);
            Cuenta(db, "1102", "Banco dos", "110", 1, 0);
            Cuenta(db, "120", "Clientes", "100", 1, 0);
            Cuenta(db, "200", "Pasivo", null, 0, 1);
            Cuenta(db, "2101", "Proveedores", "200", 1, 1);
            Cuenta(db, "400", "Ingresos", null, 0, 1);
            Cuenta(db, "4101", "Ventas", "400", 1, 1);
            // cdepartamento gets "Ventas", the Departamento that every line built by
            // PolizaTests.Poliza sends.
            db.Insert("divisa", new Record("Sys_PK", 2, "TCambio", 17.25m));
            db.Insert("cdepartamento", new Record("Descripcion", "Ventas"));
            db.Insert("ut_sat_banco", new Record("uf_cve", "002", "uf_nombre", "BANAMEX"));
            db.Close();
        }

        private static string Connection(string id, string schema)
        {
            // Only the schema changes between connections; Host is filled in from the environment
            // variable and the port is fixed at 3306.
            return "<connection id=\"" + id + "\" engine=\"MY_SQL\" readonly=\"false\">"
                + "<property id=\"server\" value=\"" + Host + "\" /><property id=\"port\" value=\"3306\" />"
                + "<property id=\"user\" value=\"talnoza\" /><property id=\"password\" value=\"talnoza\" />"
                + "<property id=\"schema\" value=\"" + schema + "\" /></connection>";
        }

        private static void Cuenta(Database db, string codigo, string descripcion, string padre, int detalle, int tipo)
        {
            Record r = new Record("Codigo", codigo, "Descripcion", descripcion, "Detalle", detalle, "Tipo", tipo);
            // The parent's Sys_PK is looked up by its Codigo, so a parent must be inserted before
            // its children, as the constructor's order does.
            if (padre != null) r["ICuenta"] = db.GetInt("SELECT Sys_PK FROM ccontable WHERE Codigo=@c", new Record("c", padre));
            db.Insert("ccontable", r);
        }

        /// <summary>
        /// Runs a shipped schema script as it is.
        /// </summary>
        public static void RunScript(Database db, string file)
        {
            // The whole script text goes to the database in a single Execute call.
            db.Execute(File.ReadAllText(Path.Combine(Dir, "schema", file)));
        }

        /// <summary>
        /// Calls a pack method the way the service's put_action does: the .service file named
        /// Class_Method gives the class and the parameter list, each parameter is converted from
        /// its request value by its declared type, and the pack gets app, db and session.
        /// </summary>
        public object Call(string service, params object[] nameValues)
        {
            netService svc = netService.Deserialize(File.ReadAllText(Path.Combine(Dir, "services", service + ".service")));
            Dictionary<string, object> par = new Dictionary<string, object>();
            // nameValues alternates name and value. A repeated name keeps its last value and
            // lowers par.Count, so the assertion below then fails.
            for (int i = 0; i < nameValues.Length; i += 2) par[(string)nameValues[i]] = nameValues[i + 1];
            // The service file lists parameters as name:Type separated by commas. For example,
            // "Encoded:Bool" with the value "false" becomes Convert.ToBoolean("false") = false;
            // types other than Bool and Int pass the value through unchanged.
            string[] prms = string.IsNullOrEmpty(svc.parameters) ? new string[0] : svc.parameters.Split(',');
            // The counts must match, so every declared parameter gets a value and no extra names
            // are sent; a missing name would also throw at par[pt[0]].
            Assert.Equal(prms.Length, par.Count);
            List<object> args = new List<object>();
            foreach (string p in prms)
            {
                string[] pt = p.Split(':');
                switch (pt[1])
                {
                    case "Bool": args.Add(Convert.ToBoolean(par[pt[0]])); break;
                    case "Int": args.Add(Convert.ToInt32(par[pt[0]])); break;
                    default: args.Add(par[pt[0]]); break;
                }
            }
            // The type is looked up only in the assembly that holds ServicioPoliza, so a .service
            // file naming a class in any other assembly gives a null type.
            Type t = typeof(talnoza.SE.ERP.ServiciosContabilidad.ServicioPoliza).Assembly.GetType(svc.@namespace + "." + svc.@class);
            // GetMethod by name alone throws AmbiguousMatchException if the class has overloads of
            // that method.
            MethodInfo m = t.GetMethod(svc.method);
            talnoza.Devkron.ServicePack pack = (talnoza.Devkron.ServicePack)Activator.CreateInstance(t);
            pack.Application = App;
            pack.Connection = "test";
            pack.Session = Session;
            pack.uriServer = "";
            pack.uriClient = "";
            // The reflection wrapper is removed, so a test sees the pack's own exception.
            try { return m.Invoke(pack, args.ToArray()); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>
        /// A new connection on the test database.
        /// </summary>
        public Database Open()
        {
            return new Database(QName);
        }

        /// <summary>
        /// No entries and every balance at zero.
        /// </summary>
        public void Reset()
        {
            Database db = Open();
            // Entry, folio, SAT attachment and report tables are emptied; the accounts in
            // ccontable stay and only their balances are zeroed on the next line.
            foreach (string t in new[] { "ut_sat_cheque", "ut_sat_spei", "ut_sat_comprobante", "foliospolizas", "cdpoliza", "cpoliza", "se_repconta", "ccontable_crubro_", "crubro" })
                db.Execute("DELETE FROM " + t);
            // This produces "SInicial=0,S01=0,…,SFinal=0,D01=0,…,HFinal=0", all 40 balance columns
            // in one UPDATE.
            db.Execute("UPDATE ccontable SET " + string.Join(",", Columns.Select(c => c + "=0")));
            db.Close();
        }

        /// <summary>
        /// The order is SInicial, then for each prefix S, D and H the months 01 to 12 followed by
        /// Final: 1 + 3 × 13 = 40 names.
        /// </summary>
        public static IEnumerable<string> Columns
        {
            get
            {
                yield return "SInicial";
                foreach (string p in new[] { "S", "D", "H" })
                {
                    for (int i = 1; i <= 12; i++) yield return p + i.ToString("00");
                    yield return p + "Final";
                }
            }
        }

        /// <summary>
        /// One balance column of an account.
        /// </summary>
        public decimal Saldo(string codigo, string columna)
        {
            Database db = Open();
            // The column name is concatenated into the SQL text, and the account code is passed as
            // a parameter.
            decimal d = db.GetDecimal("SELECT " + columna + " FROM ccontable WHERE Codigo=@c", new Record("c", codigo));
            db.Close();
            return d;
        }

        /// <summary>
        /// The configs, schema and services folders are read from beside the test assembly;
        /// CodeBase is a URI, so it goes through Uri.LocalPath before use as a path.
        /// </summary>
        public static string Dir { get { return Path.GetDirectoryName(new Uri(typeof(AccFixture).Assembly.CodeBase).LocalPath); } }

        public static string Md5(string s)
        {
            // Returns 32 lowercase hex characters computed over the ASCII bytes of s.
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return string.Concat(md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(s)).Select(b => b.ToString("x2")));
        }

        public static string Err(Access a)
        {
            // Returns "" when there is no access or no exception, so it can always serve as an
            // assertion message.
            return a?.LastException?.Exception?.ToString() ?? "";
        }

        public void Dispose()
        {
            // The setup access was disconnected, so a fresh storage and access are opened here
            // only to drop the two databases.
            Manager.ResetStorage();
            Access a = Manager.Storage.NewAccess(QName);
            ((Definition)a.getDataDefinition()).dropDatabase(Db);
            ((Definition)a.getDataDefinition()).dropDatabase(FactuDeskDb);
            a.disconnect();
            Directory.Delete(MachineDir, true);
        }
    }

    /// <summary>
    /// Test classes marked [Collection("acc")] share one AccFixture instance and do not run in
    /// parallel with each other.
    /// </summary>
    [CollectionDefinition("acc")]
    public class AccCollection : ICollectionFixture<AccFixture> { }
}
