using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using talnoza.Connections;
using talnoza.Connections.Adapters;
using talnoza.Data.DataAccess;
using talnoza.Login.Model;
using Xunit;
using Record = talnoza.API.DB.Record;

namespace Payroll.Tests
{
    /// <summary>
    /// A database of its own (talnoza_payroll_tests) with the system tables of the login model,
    /// the user rh/rh and the payroll schema and sample data that ship with 016 and the sample
    /// application, reached as rhtests@payrolltests through a connections file in a temporary
    /// machine folder; there too serie.e.config (021) and, in winShell/v10 where 016 looks for
    /// them, the SAT catalogs and the cadena-original XSLT. The issuer of the sample
    /// (EKU9003173C9, the test CSD) is registered in the shared epifania database under this
    /// connection's id and removed at the end; its FactuDesk connection z_eku9003173c9@uvav2 is
    /// the test database. The stand-ins run in-process: UvaServicios (certificates from a folder
    /// holding the test CSD, cancellations) and PacTimbrado, with 016's and 008's URL settings
    /// pointed at them.
    /// </summary>
    public class PayrollFixture : IDisposable
    {
        public const string Db = "talnoza_payroll_tests";
        public const string App = "payrolltests";
        public const string Cnn = "rhtests";
        public const string QName = Cnn + "@" + App;
        public const string Rfc = "EKU9003173C9";
        public const string NoCertificado = "30001000000500003416";
        public const string Nic = "NIC_PAYROLL_TESTS";
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        public readonly string MachineDir, CertCache;
        public readonly UvaServicios.Servidor Uva;
        public readonly PacTimbrado.ServidorPac Pac;

        public PayrollFixture()
        {
            MachineDir = Path.Combine(Path.GetTempPath(), "talnoza_payroll_tests_" + Guid.NewGuid().ToString("N"));
            string configs = Path.Combine(MachineDir, "configs"), uvaCerts = Path.Combine(MachineDir, "uva");
            CertCache = Path.Combine(MachineDir, "certs");
            Directory.CreateDirectory(configs);
            Directory.CreateDirectory(uvaCerts);
            Directory.CreateDirectory(Path.Combine(MachineDir, "winShell", "v10"));
            talnoza.Machine.Paths.Machine = MachineDir;
            talnoza.Machine.Paths.Configs = configs;
            foreach (string f in Directory.GetFiles(Path.Combine(Bin, "catalogo_sat")))
                File.Copy(f, Path.Combine(MachineDir, "winShell", "v10", Path.GetFileName(f)));
            File.Copy(Path.Combine(Bin, "csd", "csd.cer"), Path.Combine(uvaCerts, "csd.cer"));
            File.Copy(Path.Combine(Bin, "csd", "csd.key"), Path.Combine(uvaCerts, "csd.key"));
            File.WriteAllText(Path.Combine(uvaCerts, "csd.pwd"), "12345678a");

            string host = Environment.GetEnvironmentVariable("TALNOZA_DB_HOST") ?? "127.0.0.1";
            string cnn = "<property id=\"server\" value=\"" + host + "\" /><property id=\"user\" value=\"talnoza\" /><property id=\"password\" value=\"talnoza\" />";
            File.WriteAllText(Path.Combine(MachineDir, "connections.xml"),
                "<connections><app id=\"" + App + "\">"
                + "<connection id=\"" + Cnn + "\" engine=\"MY_SQL\">" + cnn + "<property id=\"schema\" value=\"" + Db + "\" /></connection>"
                + "<connection id=\"epifania\" engine=\"MY_SQL\">" + cnn + "<property id=\"schema\" value=\"epifania\" /></connection>"
                + "</app><app id=\"uvav2\"><connection id=\"z_" + Rfc.ToLower() + "\" engine=\"MY_SQL\">" + cnn + "<property id=\"schema\" value=\"" + Db + "\" /></connection></app></connections>");

            Uva = new UvaServicios.Servidor(new UvaServicios.Certificados(uvaCerts), new UvaServicios.Cancelaciones(new UvaServicios.Certificados(uvaCerts)));
            Uva.Iniciar(PuertoLibre());
            Pac = new PacTimbrado.ServidorPac(new PacTimbrado.Timbrador(new PacTimbrado.CadenaOriginal(Path.Combine(Bin, "catalogo_sat", "cadenaoriginal.xslt"))));
            Pac.Iniciar(PuertoLibre());
            Setting(typeof(talnoza.SE.RH.BackEnd.Nomina), "talnoza.SE.RH.BackEnd.Properties.Settings", "talnoza_SE_RH_BackEnd_UVAWS_uva", Uva.UrlUva);
            Setting(typeof(talnoza.Timbrado33.Comprobante), "talnoza.Timbrado33.Properties.Settings", "talnoza_Timbrado33_ws_timbrado33_Timbrar", Pac.Url);
            File.WriteAllText(Path.Combine(configs, "serie.e.config"),
                "{ \"se_cnn_repo\": \"\", \"qname_epifania\": \"epifania@" + App + "\", \"se_cert_path\": " + Json(CertCache)
                + ", \"url_cancelacion_cfdi\": " + Json(Uva.UrlCancelacion) + " }");

            Manager.ResetStorage();
            Manager.TypeConnection = eConnecction.Local;
            Access a = Manager.Storage.NewAccess(QName);
            Assert.True(a.LastException.Exception == null, Err(a));
            Definition def = (Definition)a.getDataDefinition();
            def.dropDatabase(Db);
            Assert.True(def.createDatabase(Db), Err(a));
            Assert.True(a.setDB(Db), Err(a));
            Assert.True(new Driver(a).Struct.CreateAllTables(), Err(a));
            Manipulation man = (Manipulation)a.getDataManipulation();
            Assert.True(man.save(new tuser { userid = "rh", username = "Nómina", pwd = "87e4210c7d7e6dbf9a659a8329577bce" }), Err(a));
            a.disconnect();

            Sql(dk =>
            {
                foreach (string f in new[] { "nomina.sql", "nomina_ejemplo.sql", "factudesk.sql", "epifania.sql" })
                    dk.Execute(File.ReadAllText(Path.Combine(Bin, "schema", f)));
                dk.Execute("INSERT INTO configuraciones (varname, varvalue) VALUES ('FXCuentaCFDI', 'CTI-PRUEBAS'), ('FXPWDCuentaCFDI', 'secreta');");
                dk.Execute("DELETE FROM epifania.serie_dbs WHERE id=@id; DELETE FROM epifania.cliente WHERE codigo=@nic;", new Record("id", Cnn, "nic", Nic));
                dk.Execute("INSERT INTO epifania.cliente (codigo, nombre, rfc) VALUES (@nic, 'ESCUELA KEMPER URGATE', @rfc);", new Record("nic", Nic, "rfc", Rfc));
                dk.Execute("INSERT INTO epifania.serie_dbs (id, nic, dbname, registro) VALUES (@id, @nic, @db, NOW());", new Record("id", Cnn, "nic", Nic, "db", Db));
            });
        }

        /// <summary>A session of the user rh, the way the service hands it to a service pack.</summary>
        public string Session()
        {
            Access a = Manager.Storage.NewAccess(QName);
            Assert.True(a.setDB(Db) && a.logIn("rh", "rh", "127.0.0.1"), Err(a));
            return a.Session.Token;
        }

        /// <summary>The payroll pack as the service sets it up before calling a method.</summary>
        public talnoza.SE.RH.BackEnd.Nomina Pack()
        {
            return new talnoza.SE.RH.BackEnd.Nomina { Application = App, Connection = Cnn, Session = Session(), uriServer = "http://127.0.0.1/", uriClient = "" };
        }

        /// <summary>Runs f on a connection of its own to the test database.</summary>
        public void Sql(Action<talnoza.API.DB.Database> f)
        {
            var dk = new talnoza.API.DB.Database(QName);
            try { f(dk); }
            finally { dk.Close(); }
        }

        /// <summary>Waits for the background generation of a payroll to leave status 1.</summary>
        public Record EsperaNomina(int pk)
        {
            for (int i = 0; ; i++)
            {
                Record r = null;
                Sql(dk => r = dk.GetRecord("SELECT status, error_log FROM rh_nomina WHERE sys_pk=@pk", new Record("pk", pk)));
                if (Convert.ToInt32(r["status"]) != 1 || i > 300) return r;
                Thread.Sleep(100);
            }
        }

        static void Setting(Type inAssembly, string typeName, string name, string value)
        {
            var tipo = inAssembly.Assembly.GetType(typeName);
            var settings = (System.Configuration.ApplicationSettingsBase)tipo.GetProperty("Default").GetValue(null);
            settings[name] = value;
        }

        static int PuertoLibre()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        static string Json(string s)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(s);
        }

        public static string Err(Access a)
        {
            return a?.LastException?.Exception?.ToString() ?? "";
        }

        public void Dispose()
        {
            Uva.Dispose();
            Pac.Dispose();
            Sql(dk => dk.Execute("DELETE FROM epifania.serie_dbs WHERE id=@id; DELETE FROM epifania.cliente WHERE codigo=@nic; DROP DATABASE IF EXISTS " + Db + ";", new Record("id", Cnn, "nic", Nic)));
            Directory.Delete(MachineDir, true);
        }
    }

    [CollectionDefinition("payroll")]
    public class PayrollCollection : ICollectionFixture<PayrollFixture> { }
}
