/*
 * Exercises the running host end to end. Most tests send raw commands through the fixture's Call
 * and check the success flag, the returned data or a bracketed response code. Others go through
 * RemoteServices over HTTP or through DirectServices in process, against the same schema
 * repository and database. The tests share that one database, so products and files created by one
 * test and not deleted remain for the next. The tests cover sessions, entities, queries and
 * actions, ad hoc SQL, permissions, files and refused requests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using talnoza.Data.Serialization;
using talnoza.ReXBack.Local;
using talnoza.Services;
using Xunit;

namespace Service.Tests
{
    /// <summary>
    /// Joining the collection makes the constructor receive the shared fixture instead of a new
    /// one.
    /// </summary>
    [Collection("service")]
    public class ServiceTests
    {
        private readonly ServiceFixture f;

        public ServiceTests(ServiceFixture fixture)
        {
            f = fixture;
        }

        private static Dictionary<string, string> Dic(string json)
        {
            return (Dictionary<string, string>)Swap.JSONToObject(json, typeof(Dictionary<string, string>));
        }

        /// <summary>
        /// Checks the transport-level success and then parses the data as an ActionResult, which
        /// carries its own success flag and response code.
        /// </summary>
        private static ActionResult Action(Result r)
        {
            Assert.True(r.Success, r.Data);
            return Swap.JSONtoActionResult(r.Data);
        }

        [Fact]
        public void Sessions_LogIn_TakeOver_AndClose()
        {
            // A wrong password gives 99002, the same code later returned for a closed or unknown
            // session.
            Assert.Contains("[99002]", f.Call("cmd", "connect", "user", "admin", "pwd", "otra").Data);
            string token = f.LogIn("admin");
            Result s = f.Call("cmd", "get_session", "idses", token);
            Assert.True(s.Success, s.Data);
            Assert.Equal("admin", Dic(s.Data)["userid"]);
            Assert.Equal(ServiceFixture.QName, Dic(s.Data)["qname"]);
            // The folder token is encrypted anew each time: equal folders give different tokens.
            Assert.NotEqual(Dic(s.Data)["folderupload"], Dic(f.Call("cmd", "get_session", "idses", token).Data)["folderupload"]);

            // qnz must equal the session's qualified name. The same token with otra@demo is
            // refused with 99006.
            Result alt = f.Call("cmd", "get_alternative_id", "qnz", ServiceFixture.QName, "idz", token);
            Assert.True(alt.Success, alt.Data);
            Assert.Equal("admin", Dic(alt.Data)["userid"]);
            Assert.Contains("[99006]", f.Call("cmd", "get_alternative_id", "qnz", "otra@demo", "idz", token).Data);

            // The first disconnect removes the session, so the second one has nothing to close and
            // fails.
            Assert.True(f.Call("cmd", "disconnect", "idses", token).Success);
            Assert.False(f.Call("cmd", "disconnect", "idses", token).Success);
            Result gone = f.Call("cmd", "get_session", "idses", token);
            Assert.False(gone.Success);
            Assert.Contains("[99002]", gone.Data);
        }

        [Fact]
        public void Entity_RoundTrip_ThroughRemoteServices()
        {
            // RemoteServices reaches the host over HTTP through the address qname@url, while its
            // driver reads entity definitions from the copied repository.
            RemoteServices rs = new RemoteServices(new XDEDataDriver { XDEPath = f.Repo });
            rs.Connect(ServiceFixture.QName + "@" + f.Url, "admin", "admin");
            Assert.Equal("admin", rs.DataSession["userid"]);

            Entity p = (Entity)rs.Driver.GetEntityObject("producto");
            ((stringField)p["codigo"]).value = "RT-1";
            ((stringField)p["nombre"]).value = "Tuerca";
            ((decimalField)p["precio"]).value = 3.25m;
            // Put fills sys_pk on the entity itself, so the same object is compared below.
            rs.Put(p);
            Assert.True(p.sys_pk > 0);

            // Get returns the matching record as JSON, and Swap.From loads it into a fresh
            // producto entity.
            Entity q = Swap.From((Entity)rs.Driver.GetEntityObject("producto"), rs.Get(SwapFormat.JSON, "producto", "codigo='RT-1'"));
            Assert.Equal(p.sys_pk, q.sys_pk);
            Assert.Equal("Tuerca", ((stringField)q["nombre"]).value);
            Assert.Equal(3.25m, ((decimalField)q["precio"]).value);

            ((stringField)q["nombre"]).value = "Tuerca hexagonal";
            rs.Put(q);
            // Reads the edit back through a raw command using the RemoteServices session id, so
            // both paths share one session.
            Result read = f.Call("cmd", "get_entity", "idses", rs.IdSession, "typ", "producto", "exp", "sys_pk=" + q.sys_pk, "loadLevel", "Level1");
            Assert.Contains("Tuerca hexagonal", read.Data);

            rs.Delete("producto", q.sys_pk, true);
            // Assert.Throws<Exception> matches only System.Exception itself, not a derived type.
            Assert.Throws<Exception>(() => rs.Get(q, "codigo='RT-1'"));
        }

        [Fact]
        public void DirectServices_DeleteInsideTheCallersTransaction_IsUndoneByItsRollback()
        {
            // DirectServices works in process through the driver, without the host.
            XDEDataDriver drv = new XDEDataDriver { XDEPath = f.Repo };
            DirectServices ds = new DirectServices(drv);
            ds.Connect(ServiceFixture.QName, "admin", "admin");
            Entity p = (Entity)drv.GetEntityObject("producto");
            ((stringField)p["codigo"]).value = "TX-1";
            ((stringField)p["nombre"]).value = "Arandela";
            ((decimalField)p["precio"]).value = 1m;
            ds.Put(p);

            // The delete runs inside a transaction opened on the driver's Manipulation. After the
            // rollback the product is still found with its sys_pk, so the delete joined the
            // caller's transaction. The final delete then runs outside any transaction as cleanup.
            drv.Manipulation.begin();
            ds.Delete(p, true);
            drv.Manipulation.rollback();
            Entity q = (Entity)drv.GetEntityObject("producto");
            ds.Get(q, "codigo='TX-1'");
            Assert.Equal(p.sys_pk, q.sys_pk);
            ds.Delete(q, true);
        }

        [Fact]
        public void QueryDefs_AnswerEachCardinality()
        {
            string t = f.LogIn("admin");
            foreach (string c in new[] { "Q-1", "Q-2" })
                Assert.True(f.Call("cmd", "put_entity", "idses", t, "typ", "producto",
                    "entity", f.Call("cmd", "new_entity", "idses", t, "typ", "producto").Data.Replace("\"_name\":\"codigo\",\"_readonly\":false,\"_value\":null", "\"_name\":\"codigo\",\"_readonly\":false,\"_value\":\"" + c + "\"").Replace("\"_isdirty\":false", "\"_isdirty\":true")).Success);

            // Only Q-2 gets price 40, and the data "1" is expected for that one product.
            ActionResult upd = Action(f.Call("cmd", "put_action", "idses", t, "act", "cambiar_precio", "params", "{\"codigo\":\"Q-2\",\"precio\":40}"));
            Assert.True(upd.Success);
            Assert.Equal("1", upd.Data);

            // With minimo 30, only Q-2 is expected to qualify, since no price was set for Q-1.
            Result rows = f.Call("cmd", "get_result", "idses", t, "qry", "productos", "params", "{\"minimo\":30}", "restype", "DataTable");
            Assert.True(rows.Success, rows.Data);
            DataTable dt = Swap.JSONtoDataTable(rows.Data);
            Assert.Single(dt.Rows);
            Assert.Equal("Q-2", dt.Rows[0]["codigo"].ToString());

            Result count = f.Call("cmd", "get_result", "idses", t, "qry", "total_productos", "params", "{}", "restype", "Scalar");
            Assert.True(count.Success, count.Data);
            // The same definition can be answered both as a query and as an action: the scalar
            // must match, and the row query gives the same single row.
            Assert.Equal(count.Data, Action(f.Call("cmd", "put_action", "idses", t, "act", "total_productos", "params", "{}")).Data);
            Assert.Single(Swap.JSONtoDataTable(Action(f.Call("cmd", "put_action", "idses", t, "act", "productos", "params", "{\"minimo\":30}")).Data).Rows);

            // An unknown query name gives 99025.
            Assert.Contains("[99025]", f.Call("cmd", "get_result", "idses", t, "qry", "no_existe", "params", "{}", "restype", "Scalar").Data);
        }

        [Fact]
        public void Actions_ReportAndNetService()
        {
            string t = f.LogIn("admin");
            string storage = Dic(f.Call("cmd", "get_session", "idses", t).Data)["folderdownload"];
            // The report action returns the name of an .xml file whose generation is then polled.
            ActionResult rep = Action(f.Call("cmd", "put_action", "idses", t, "act", "lista_precios", "params", "{\"minimo\":0}"));
            Assert.True(rep.Success, rep.Message);
            Assert.EndsWith(".xml", rep.Data);
            Dictionary<string, string> st = null;
            // Polls up to 100 times at 200 ms, about 20 seconds. Each successful reply updates st,
            // and the loop stops on any status other than running. If no poll succeeds, st stays
            // null and the assert below throws.
            for (int i = 0; i < 100; i++)
            {
                Result r = f.Call("cmd", "get_file_in_progress", "idses", t, "id_file", rep.Data, "storage", storage);
                if (r.Success && (st = Dic(r.Data))["status"] != "running") break;
                Thread.Sleep(200);
            }
            Assert.Equal("done", st["status"]);
            // The finished report is written under files/outbox of the repository.
            Assert.Contains("<report", File.ReadAllText(Path.Combine(f.Repo, "files", "outbox", rep.Data)));
            Result url = f.Call("cmd", "get_report_url", "idses", t, "id_file", rep.Data, "storage", storage);
            Assert.True(url.Success, url.Data);
            Assert.Contains("inout=true", url.Data);

            // The params JSON is bound by name to texto and veces; the expected text follows the
            // trace in PaqueteDePrueba.Repetir.
            ActionResult net = Action(f.Call("cmd", "put_action", "idses", t, "act", "repetir", "params", "{\"texto\":\"ab\",\"veces\":3}"));
            Assert.Equal("ababab@" + ServiceFixture.Db + "@" + ServiceFixture.App, net.Data);
            // A Void netservice answers with empty data.
            Assert.Equal("", Action(f.Call("cmd", "put_action", "idses", t, "act", "nada", "params", "{}")).Data);
            // Leaving out veces fails the call with response code 99024.
            Result wrong = f.Call("cmd", "put_action", "idses", t, "act", "repetir", "params", "{\"texto\":\"ab\"}");
            Assert.False(wrong.Success);
            Assert.Equal(99024, Swap.JSONtoActionResult(wrong.Data).ResponseCode);
        }

        [Fact]
        public void AdHocSql_OnlyForUnlockedUsers()
        {
            string admin = f.LogIn("admin");
            // The @u parameter is bound from the params JSON.
            ActionResult s = Action(f.Call("cmd", "select_scalar", "idses", admin, "sql", "SELECT userid FROM tuser WHERE userid=@u", "params", "{\"u\":\"ventas\"}"));
            Assert.Equal("ventas", s.Data);
            ActionResult rows = Action(f.Call("cmd", "select_rows", "idses", admin, "sql", "SELECT userid FROM tuser ORDER BY userid", "params", "{}"));
            // Two rows are expected: the users the sample database was created with.
            Assert.Equal(2, Swap.JSONtoDataTable(rows.Data).Rows.Count);

            string ventas = f.LogIn("ventas");
            // ventas is not allowed ad hoc SQL, and both commands refuse it with 99012.
            foreach (string cmd in new[] { "select_scalar", "select_rows" })
            {
                Result r = f.Call("cmd", cmd, "idses", ventas, "sql", "SELECT 1", "params", "{}");
                Assert.False(r.Success);
                Assert.Contains("[99012]", r.Data);
            }
            // A user whose id is only part of a listed one is not on the list.
            string devkron = Path.Combine(f.Dir, "server.devkron"), kron = File.ReadAllText(devkron);
            try
            {
                // The finally block restores the server file so later tests see the original
                // permission list.
                File.WriteAllText(devkron, kron.Replace("permission=\"SQL_STUDIO\" users=\"admin\"", "users=\"ventas_2\""));
                Assert.Contains("[99012]", f.Call("cmd", "select_scalar", "idses", ventas, "sql", "SELECT 1", "params", "{}").Data);
            }
            finally { File.WriteAllText(devkron, kron); }
        }

        [Fact]
        public void Permissions_GrantedByProfile_OrOnceByTemporaryPermission()
        {
            string ventas = f.LogIn("ventas");
            string admin = f.LogIn("admin");
            string entity = f.Call("cmd", "new_entity", "idses", ventas, "typ", "producto").Data;
            // An unchanged new entity posted by ventas is refused for lack of permission.
            Result denied = f.Call("cmd", "put_entity", "idses", ventas, "typ", "producto", "entity", entity);
            Assert.False(denied.Success);
            Assert.Contains("No dispone de permisos", denied.Data);
            // check_permission answers with the text "True" or "False" in the data.
            Assert.Equal("True", f.Call("cmd", "check_permission", "idses", admin, "user", "ventas", "permission", "PRODUCTOS_VER").Data);
            Assert.Equal("False", f.Call("cmd", "check_permission", "idses", admin, "user", "ventas", "permission", "PRODUCTOS_BAJA").Data);

            // Refused because auth names ventas while the session belongs to admin.
            Assert.False(f.Call("cmd", "get_temp_permission", "idses", admin, "user", "ventas", "permission", "PRODUCTOS_BAJA", "auth", "ventas", "msg", "").Success);
            // The authorizer is the session's user: ventas cannot name admin as its own authorizer.
            Assert.False(f.Call("cmd", "get_temp_permission", "idses", ventas, "user", "ventas", "permission", "PRODUCTOS_BAJA", "auth", "admin", "msg", "").Success);
            Result grant = f.Call("cmd", "get_temp_permission", "idses", admin, "user", "ventas", "permission", "PRODUCTOS_BAJA", "auth", "admin", "msg", "una vez");
            Assert.True(grant.Success, grant.Data);
            // A grant is answered with a 32-character id, the same kind of value burned below.
            Assert.Equal(32, grant.Data.Length);
            // The temporary permission is used up by the first check, so the identical second
            // check fails.
            Assert.True(f.Call("cmd", "check_permission", "idses", admin, "user", "ventas", "permission", "PRODUCTOS_BAJA").Success);
            Assert.False(f.Call("cmd", "check_permission", "idses", admin, "user", "ventas", "permission", "PRODUCTOS_BAJA").Success);

            string guid = f.Call("cmd", "get_temp_permission", "idses", admin, "user", "ventas", "permission", "PRODUCTOS_BAJA", "auth", "admin", "msg", "").Data;
            // Burning removes an unused grant; burning it again fails because it no longer exists.
            Assert.True(f.Call("cmd", "burn_temp_permission", "idses", admin, "guid", guid).Success);
            Assert.False(f.Call("cmd", "burn_temp_permission", "idses", admin, "guid", guid).Success);
        }

        [Fact]
        public void Files_UploadedInProcess_PulledAndServedByGroupPermission()
        {
            XDEDataDriver drv = new XDEDataDriver { XDEPath = f.Repo };
            DirectServices ds = new DirectServices(drv);
            ds.Connect(ServiceFixture.QName, "admin", "admin");
            // Loads the MY_SQL SQL dictionary into the driver's engine before the permission and
            // file calls.
            drv.Access.Engine.SQLdictionary.sqlAddDictionary(Path.Combine(f.Root, "machine", "sql_dic", "dk.operative", "MY_SQL.xml"));
            Assert.True(ds.CheckPermission("admin", "ARCHIVOS_CONTRATOS"));
            string file = Path.Combine(f.Dir, "contrato.txt");
            File.WriteAllText(file, "contrato de prueba");
            string id = ds.UploadFile(file);
            Assert.NotNull(id);

            string admin = f.LogIn("admin");
            string storage = Dic(f.Call("cmd", "get_session", "idses", admin).Data)["folderdownload"];
            // The upload path is the configured URL, not the host's own address.
            Assert.Equal("http://127.0.0.1:8080/upload", f.Call("cmd", "get_upload_path", "idses", admin).Data);
            Result pull = f.Call("cmd", "pull_file", "idses", admin, "id_file", id, "id_group", "contratos", "storage", storage);
            Assert.True(pull.Success, pull.Data);
            // Pulling the same file id a second time gives 99017.
            Assert.Contains("[99017]", f.Call("cmd", "pull_file", "idses", admin, "id_file", id, "id_group", "contratos", "storage", storage).Data);

            Result url = f.Call("cmd", "get_file_url", "idses", admin, "id_file", id, "storage", storage);
            Assert.True(url.Success, url.Data);
            // The served id joins the file id and the group name with a dot.
            Assert.Contains("id=" + id + ".contratos", url.Data);
            Result denied = f.Call("cmd", "get_file_url", "idses", f.LogIn("ventas"), "id_file", id, "storage", storage);
            // ventas lacks the contratos group permission and gets 99013.
            Assert.Contains("[99013]", denied.Data);

            // A group keeps its files in storage, and a user left out of its list is refused.
            File.WriteAllText(Path.Combine(f.Repo, "files", "storage", "privados.permission"), "<GroupFile users=\"ventas\" />");
            string privado = ds.UploadFile(file);
            // A group name containing a relative path part is refused with 99015, while the plain
            // name is accepted.
            Assert.Contains("[99015]", f.Call("cmd", "pull_file", "idses", admin, "id_file", privado, "id_group", "../privados", "storage", storage).Data);
            Assert.True(f.Call("cmd", "pull_file", "idses", admin, "id_file", privado, "id_group", "privados", "storage", storage).Success);
            // Access follows the group's user list alone: admin is refused and ventas is served.
            Assert.Contains("[99013]", f.Call("cmd", "get_file_url", "idses", admin, "id_file", privado, "storage", storage).Data);
            Assert.True(f.Call("cmd", "get_file_url", "idses", f.LogIn("ventas"), "id_file", privado, "storage", storage).Success);

            // A storage token naming a folder outside the files folder is refused.
            string fuera = Path.Combine(f.Dir, "fuera");
            Directory.CreateDirectory(Path.Combine(fuera, "files", "status"));
            File.WriteAllText(Path.Combine(fuera, "files", "status", "estado"), "{}");
            // Builds a storage token for the outside folder with the library's own EncryptBase64,
            // found by reflection. The status file already exists, so the 99016 refusal comes from
            // the folder's location.
            string token = (string)typeof(talnoza.ReXBack.ServicesProvider.Provider).Assembly.GetType("talnoza.Devkron.Tools").GetMethod("EncryptBase64").Invoke(null, new object[] { fuera });
            Assert.Contains("[99016]", f.Call("cmd", "get_file_in_progress", "idses", admin, "id_file", "estado", "storage", token).Data);

            string copy = Path.Combine(f.Dir, "copia.txt");
            // Download copies the stored file back in process, and its content must match what was
            // uploaded.
            ds.Download(id, copy);
            Assert.Equal("contrato de prueba", File.ReadAllText(copy));
        }

        [Fact]
        public void Requests_WithoutAppOrWithUnknownCommand_AreRefused()
        {
            // A request without app gives 99018, and one without db gives 99019.
            Result noApp = f.Post(new System.Collections.Specialized.NameValueCollection { { "cmd", "connect" }, { "db", ServiceFixture.Db } });
            Assert.False(noApp.Success);
            Assert.Contains("[99018]", noApp.Data);
            Result noDb = f.Post(new System.Collections.Specialized.NameValueCollection { { "cmd", "connect" }, { "app", ServiceFixture.App } });
            Assert.Contains("[99019]", noDb.Data);
            Result unknown = f.Call("cmd", "borrar_todo");
            Assert.False(unknown.Success);
            // An unknown command gets the generic message. Its last space-separated word is the
            // log code, and the log file of that name in the fixture's log folder records the
            // command.
            Assert.StartsWith(talnoza.Devkron.DKException.DefaultMessageWithLogCode, unknown.Data);
            string log = Path.Combine(talnoza.Machine.Paths.Log, unknown.Data.Substring(unknown.Data.LastIndexOf(' ') + 1) + ".log");
            Assert.Contains("borrar_todo", File.ReadAllText(log));
            // An unknown session id gives 99002, as after disconnect.
            Result noSession = f.Call("cmd", "get_entity", "idses", "NO-EXISTE", "typ", "producto", "exp", "sys_pk=1", "loadLevel", "Level1");
            Assert.Contains("[99002]", noSession.Data);
        }
    }
}
