/*
 * Exercises DBAmin's repository work against the shared server fixture: tree locks between two
 * admin sessions, comments and data files kept in the schema repository, the listing of
 * service-pack methods, and model classes generated from an .xde file. PackDePrueba is compiled
 * into this test assembly, which the fixture registers as pack "pruebas", so it is what
 * MethodsList finds first. Each test takes fresh DBAmin instances from fx.Admin(). Tests that edit
 * the devkron file or write method caches put them back in finally blocks, so the other tests in
 * the collection see the starting configuration.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using talnoza.Descriptors.Kron;
using talnoza.ReXBack.Local;
using Xunit;
using static talnoza.ReXBack.Interfaces.RXBackService;

namespace Server.Tests
{
    /// <summary>
    /// A service pack as the applications ship them: MethodsList lists its plain public methods.
    /// </summary>
    public class PackDePrueba : talnoza.Devkron.ServicePack
    {
        /// <summary>
        /// These properties are absent from the single method the listing test expects, so property
        /// accessors must not count as methods.
        /// </summary>
        public string Application { get; set; }
        public string Connection { get; set; }
        public string Session { get; set; }
        public string uriClient { get; set; }
        public string uriServer { get; set; }

        /// <summary>
        /// This signature yields the expected descriptor "importe:Decimal,veces:Int|Decimal": an
        /// int parameter is shown as Int.
        /// </summary>
        public decimal Sumar(decimal importe, int veces) { return importe * veces; }
        /// <summary>
        /// Being virtual, it is not a plain method; Assert.Single in the listing test relies on it
        /// being left out.
        /// </summary>
        public virtual string Virtual() { return ""; }
    }

    [Collection("server")]
    public class RepositoryTests
    {
        private readonly ServerFixture fx;
        public RepositoryTests(ServerFixture fx) { this.fx = fx; }

        [Fact]
        public void LockTree_HeldByOneSession_IsRefusedToAnother_UntilUnlocked()
        {
            DBAmin ana = fx.Admin(), luis = fx.Admin();
            ana.DBObjects();   // as the designer opens the database: its repository folder is made
            // The argument is "user|key": the user part is what InfoLockTree reports, and the key
            // part is what UnLockTree must be given.
            ana.LockTree("ana|clave-ana");
            // The refusal names the session holding the lock, in quotes.
            Exception e = Assert.Throws<Exception>(() => luis.LockTree("luis|clave-luis"));
            Assert.Contains("'ana'", e.Message);
            Assert.Equal("ana", luis.InfoLockTree());
            // Another session's key does not release the lock.
            Assert.Throws<Exception>(() => luis.UnLockTree("clave-luis"));
            ana.UnLockTree("clave-ana");
            // With no lock held, InfoLockTree throws rather than returning an empty name.
            Assert.Throws<Exception>(() => luis.InfoLockTree());
            luis.LockTree("luis|clave-luis");
            luis.UnLockTree("clave-luis");
        }

        [Fact]
        public void Comments_AndDataFiles_AreKeptInTheRepository()
        {
            DBAmin dba = fx.Admin();
            dba.DBObjects();
            dba.SetComentario("cliente.xde", "Clientes de crédito");
            Assert.Equal("Clientes de crédito", dba.GetComentario("cliente.xde"));
            // An object with no comment gives an empty string, not an exception.
            Assert.Equal("", dba.GetComentario("nada.xde"));

            // The first upload of a name is stored at once and returns an empty string; it is
            // stored as "grupos._rec_txt".
            Assert.Equal("", dba.UploadDataFile("grupos.txt", Encoding.UTF8.GetBytes("uno")));
            // Uploading over an existing file returns an id of the form "pending|target" that
            // waits for confirmation.
            string id = dba.UploadDataFile("grupos.txt", Encoding.UTF8.GetBytes("dos"));
            Assert.EndsWith("|grupos._rec_txt", id);
            // Confirming with false keeps the old content, so "uno" is still read back.
            dba.UploadDataFileConfirm(id, false);
            Assert.Equal("uno", Encoding.UTF8.GetString(dba.DownloadDataFile("grupos._rec_txt")));
            dba.UploadDataFileConfirm(dba.UploadDataFile("grupos.txt", Encoding.UTF8.GetBytes("tres")), true);
            Assert.Equal("tres", Encoding.UTF8.GetString(dba.DownloadDataFile("grupos._rec_txt")));
            Assert.Throws<Exception>(() => dba.DownloadDataFile("otro._rec_txt"));
            // A name that leads out of the repository is refused, and nothing outside it is touched.
            string fuera = Path.Combine(DataModel.SchemaRepository, "fuera.txt");
            File.WriteAllText(fuera, "fuera");
            Assert.Throws<Exception>(() => dba.DownloadDataFile("../fuera.txt"));
            // The part before "|" is checked too, so a pending name leading outside the repository
            // is refused.
            Assert.Throws<Exception>(() => dba.UploadDataFileConfirm("../fuera.txt|grupos._rec_txt", false));
            Assert.True(File.Exists(fuera));
        }

        [Fact]
        public void MethodsList_ListsThePlainPublicMethodsOfTheServicePacks()
        {
            DBAmin dba = fx.Admin();
            // The cache sits next to the assembly: its path without extension plus "_tmp.xml".
            // Deleting it first makes the list come from the assembly, after which the cache must
            // exist.
            string cache = Path.ChangeExtension(typeof(PackDePrueba).Assembly.Location, null) + "_tmp.xml";
            File.Delete(cache);
            try
            {
                List<methodInfo> l = dba.MethodsList();
                methodInfo m = Assert.Single(l);
                Assert.Equal("pruebas|Server.Tests|PackDePrueba|Sumar|importe:Decimal,veces:Int|Decimal",
                    string.Join("|", m.Id, m.NameSpace, m.Class, m.Method, m.Parameters, m.ReturnType));
                Assert.True(File.Exists(cache));
            }
            finally { File.Delete(cache); }

            // a method of two packs (FullQName of 007 and 016) is left out, also when the list comes from the caches
            string kron = File.ReadAllText(fx.DevkronFile);
            // Two application assemblies are added as packs; each one's cache is written beside it
            // and deleted at the end.
            string[] packs = { typeof(talnoza.SE.ERP.ServiciosContabilidad.ServicioPoliza).Assembly.Location, typeof(talnoza.SE.RH.BackEnd.Nomina).Assembly.Location };
            devkron withPacks = devkron.LoadFromFile(fx.DevkronFile);
            withPacks.app[0].assembly.Add(new t_assembly { id = "contabilidad", file = packs[0] });
            withPacks.app[0].assembly.Add(new t_assembly { id = "nomina", file = packs[1] });
            File.WriteAllText(fx.DevkronFile, withPacks.Serialize());
            try
            {
                // The first call builds the caches and the second reads them; both lists must
                // match and leave out FullQName.
                string first = string.Join(",", dba.MethodsList().ConvertAll(m => m.Class + "." + m.Method));
                Assert.Contains("ServicioPoliza.TipoDeCambio", first);
                Assert.DoesNotContain("FullQName", first);
                Assert.Equal(first, string.Join(",", dba.MethodsList().ConvertAll(m => m.Class + "." + m.Method)));
            }
            finally
            {
                File.WriteAllText(fx.DevkronFile, kron);
                foreach (string p in packs) File.Delete(Path.ChangeExtension(p, null) + "_tmp.xml");
            }
        }

        [Fact]
        public void GenerateModel_WritesTheModelClassesOfTheXdeFiles()
        {
            DBAmin dba = fx.Admin();
            // The generator executable is copied into the schema repository, next to the .xde
            // files, before GenerateModel runs.
            File.Copy(Path.Combine(ServerFixture.Dir, "talnoza.XDE2CS.exe"), Path.Combine(DataModel.SchemaRepository, "talnoza.XDE2CS.exe"), true);
            dba.updateObject("zona.xde", "<lxmd><entity name=\"zona\"><field name=\"nombre\" type=\"string\" size=\"40\" required=\"true\" /></entity></lxmd>");
            List<string> r = dba.GenerateModel("Ventas.Modelo", "Ventas");
            // r[0] is "true" on success, with r[1] as its message; then file names and contents
            // come in pairs: model class, then access driver.
            Assert.True(r[0] == "true", r[1]);
            Assert.Equal("Ventas.cs", r[2]);
            Assert.Contains("public class zona : Entity", r[3]);
            Assert.Contains("addField(fieldTypes.String, \"nombre\", true, false, false);", r[3]);
            Assert.Equal("Ventas.AccessDriver.cs", r[4]);
            Assert.Contains("case \"zona\": R = new zona(); break;", r[5]);
            // The entity is removed so other tests do not see it in the repository.
            dba.deleteObject("zona.xde");
        }
    }
}
