/*
 * Seeds a customer, a profile with a user and a session, a profile-to-NIC link, two databases for
 * that NIC and a FactuDesk database with account settings. Then checks that SE.Admin maps the
 * session to that one NIC and to its databases with their statuses, and that an unlinked NIC or an
 * unknown session throws plain exceptions with fixed Spanish messages. Last, checks that
 * EmisorFactuDesk maps the database id back to the NIC, RFC, FactuDesk name and account.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using talnoza.API.DB;
using talnoza.SE.Admin;
using Xunit;
using Record = talnoza.API.DB.Record;
using Database = talnoza.API.DB.Database;

namespace Accounting.Tests
{
    /// <summary>
    /// 021 SE.Admin on the shipped epifania and FactuDesk schemas, with the shipped serie.e.config
    /// (qname_epifania epifania@demo). Its SQL names the databases epifania and epifania_pefiles,
    /// shared with other suites: they are made here when missing and only this test's rows are
    /// added and removed.
    /// </summary>
    [Collection("acc")]
    public class SEAdminTests
    {
        private readonly AccFixture fx;
        public SEAdminTests(AccFixture fx) { this.fx = fx; }

        [Fact]
        public void ProfileSessionListsItsDatabasesAndTheIssuerReadsItsFactuDeskAccount()
        {
            // Format N gives 32 hex digits, so nic is T plus the first 8, for example T3f2a9c01;
            // it serves as the account code, the mail prefix and the key the cleanup deletes by.
            string nic = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string perfil = Guid.NewGuid().ToString("N");
            string sesion = Guid.NewGuid().ToString("N");
            string dbid = "se_" + Guid.NewGuid().ToString("N");
            Database db = fx.Open();
            AccFixture.RunScript(db, "epifania.sql");
            try
            {
                db.Insert("epifania.cliente", new Record("codigo", nic, "nombre", "Empresa de prueba", "rfc", "AAA010101AAA"));
                db.Insert("epifania_pefiles.ws_perfil", new Record("sys_guid", perfil, "correo", nic + "@example.com"));
                db.Insert("epifania_pefiles.tuser", new Record("userid", perfil, "username", "Perfil", "pwd", "x", "pwdmd5", "y"));
                // The session row points at the user by its sys_pk, so that key is read back after
                // the user insert.
                int iuser = db.GetInt("SELECT sys_pk FROM epifania_pefiles.tuser WHERE userid=@u", new Record("u", perfil));
                db.Insert("epifania_pefiles.sys_session", new Record("sys_guid", sesion, "iuser", iuser, "sys_deleted", 0));
                db.Insert("epifania.ts_perfil_servicio", new Record("id_perfil", perfil, "id_cuenta", nic, "fk_ts_servicio", 2));
                db.Insert("epifania.serie_dbs", new Record("id", dbid, "nic", nic, "dbname", "Contabilidad", "registro", DateTime.Now, "creacion", DateTime.Now));
                // A second database for the same NIC, its id prefixed with an underscore, flagged
                // error=1 and with no creation date; the status check below expects 3 for it and 2
                // for Contabilidad.
                db.Insert("epifania.serie_dbs", new Record("id", "_" + dbid, "nic", nic, "dbname", "Borrada", "registro", DateTime.Now, "error", 1));
                // The name follows the RFC seeded above: AAA010101AAA lowercased, behind z_ and
                // before @uvav2, which is the value UVAFullQName must return.
                Database factudesk = new Database("z_aaa010101aaa@uvav2");
                AccFixture.RunScript(factudesk, "factudesk.sql");
                factudesk.Insert("configuraciones", new Record("varname", "FXCuentaCFDI", "varvalue", "CTA-77"));
                factudesk.Insert("configuraciones", new Record("varname", "FXPWDCuentaCFDI", "varvalue", "clave"));
                factudesk.Close();

                talnoza.SE.Admin.Database admin = new talnoza.SE.Admin.Database();
                List<Record> nics = admin.NICsVinculadosAlPerfil(sesion);
                Assert.Equal(nic, Assert.Single(nics)["nic"]);
                Assert.Equal("Empresa de prueba", nics[0]["cliente"]);
                // Sorted by name so the check does not depend on the order in which the databases
                // are returned.
                List<Serie_E_DBInfo> bases = admin.V10ConnectionOptions(sesion).OrderBy(b => b.nombre).ToList();
                Assert.Equal(new[] { "Borrada:3", "Contabilidad:2" }, bases.Select(b => b.nombre + ":" + b.status));
                Assert.Equal(2, admin.StatusDB(sesion, nic, "Contabilidad"));
                Assert.Equal(dbid, admin.DatabaseID(new Database("epifania@demo"), nic, "Contabilidad"));
                // Assert.Throws<Exception> passes only for that exact type, so a subclass of
                // Exception would fail it.
                Exception e = Assert.Throws<Exception>(() => admin.StatusDB(sesion, "OTRO", "Contabilidad"));
                Assert.Equal("El NIC indicado no está vinculado al perfil.", e.Message);
                e = Assert.Throws<Exception>(() => admin.NICsVinculadosAlPerfil("no-existe"));
                Assert.Equal("El Id de sesión presentado no es válido", e.Message);

                // Given only the database id, it is expected to reach the NIC through serie_dbs,
                // the RFC through cliente, and the account and password through the two
                // configuraciones rows.
                EmisorFactuDesk emisor = new EmisorFactuDesk(dbid);
                Assert.Equal(nic, emisor.NIC);
                Assert.Equal("AAA010101AAA", emisor.RFC);
                Assert.Equal("z_aaa010101aaa@uvav2", emisor.UVAFullQName());
                Assert.Equal("CTA-77", emisor.CTI);
                Assert.Equal("clave", emisor.CTI_PWD);
                e = Assert.Throws<Exception>(() => new EmisorFactuDesk("se_no_existe"));
                Assert.Equal("El ID de base de datos no está relacionado con ningún NIC", e.Message);
            }
            finally
            {
                db.Execute("DELETE FROM epifania.serie_dbs WHERE nic=@n", new Record("n", nic));
                db.Execute("DELETE FROM epifania.ts_perfil_servicio WHERE id_cuenta=@n", new Record("n", nic));
                db.Execute("DELETE FROM epifania.cliente WHERE codigo=@n", new Record("n", nic));
                db.Execute("DELETE FROM epifania_pefiles.sys_session WHERE sys_guid=@s", new Record("s", sesion));
                db.Execute("DELETE FROM epifania_pefiles.tuser WHERE userid=@p", new Record("p", perfil));
                db.Execute("DELETE FROM epifania_pefiles.ws_perfil WHERE sys_guid=@p", new Record("p", perfil));
                db.Close();
            }
        }
    }
}
