/*
 * Applies schema changes through DataModel and DBAmin and checks the database they leave, read
 * from information_schema through Columns. One test feeds entity definitions straight to
 * DataModel.updateEntity, using a current and an incoming file in the schema repository: a create,
 * an alter with a rename, and an alter the database refuses. The other test uses updateObject,
 * which takes the object name with its extension, for entity, enum, trigger and service-pack
 * files. It then exports the model, imports it back and deletes objects.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using talnoza.Connections;
using talnoza.Data.DataAccess;
using talnoza.Descriptors.XDE;
using talnoza.ReXBack.Interfaces;
using talnoza.ReXBack.Local;
using Xunit;

namespace Server.Tests
{
    /// <summary>
    /// Same collection as the batch tests, so xUnit runs them one at a time against a single
    /// fixture and database.
    /// </summary>
    [Collection("server")]
    public class ModelTests
    {
        private readonly ServerFixture fx;
        public ModelTests(ServerFixture fx) { this.fx = fx; }

        /// <summary>
        /// Columns of the table other than the control ones, "name type" in order.
        /// </summary>
        private static string Columns(DBAmin dba, string table)
        {
            talnoza.Data.DataAccess.Parameters p = new talnoza.Data.DataAccess.Parameters();
            p.add("t", table);
            // The LIKE pattern escapes the underscore, because an unescaped _ matches any single
            // character. A missing table gives "", since GROUP_CONCAT yields NULL when no rows
            // match.
            return (dba.doCommand("SELECT GROUP_CONCAT(CONCAT(column_name,' ',column_type) ORDER BY ordinal_position) FROM information_schema.columns " +
                "WHERE table_schema=DATABASE() AND table_name=@t AND column_name NOT LIKE 'sys\\_%'", p, CommandTypes.Scalar) ?? "").ToString();
        }

        [Fact]
        public void DataModel_TurnsAnXdeIntoCreateTable_AndAChangedOneIntoAlter()
        {
            DBAmin dba = fx.Admin();
            // updateEntity reads the incoming file and keeps the result as the current one, both
            // inside the repository's datamodel folder.
            string repo = Path.Combine(DataModel.SchemaRepository, "datamodel");
            Directory.CreateDirectory(repo);
            string current = Path.Combine(repo, "cliente.xde"), incoming = Path.Combine(repo, "nuevo.xde");

            File.WriteAllText(incoming, ServerFixture.Data("cliente.xde"));
            // The current file does not exist yet, so this call creates the table from scratch.
            DataModel.updateEntity(ServerFixture.QName, Manager.Storage.NewAccess(ServerFixture.QName), current, incoming);
            Assert.Equal("codigo varchar(20),nombre varchar(60),limite decimal(12,2),estatus int(11),notas varchar(100)", Columns(dba, "cliente"));
            // After success the incoming file is gone and the current file exists.
            Assert.True(File.Exists(current) && !File.Exists(incoming));
            // A stored row lets the next step show whether the alter keeps data.
            dba.doCommand("INSERT INTO cliente (codigo, nombre, limite) VALUES ('c1', 'Ana', 10.5)", null, CommandTypes.Void);

            // codigo longer, nombre renamed to razon, notas dropped, alta added
            File.WriteAllText(incoming, ServerFixture.Data("cliente.v2.xde"));
            DataModel.updateEntity(ServerFixture.QName, Manager.Storage.NewAccess(ServerFixture.QName), current, incoming);
            Assert.Equal("codigo varchar(30),razon varchar(60),limite decimal(12,2),estatus int(11),alta datetime", Columns(dba, "cliente"));
            // The value inserted under nombre is now read under razon, so the column was renamed
            // rather than dropped and added again.
            Assert.Equal("Ana", dba.doCommand("SELECT razon FROM cliente WHERE codigo='c1'", null, CommandTypes.Scalar));
            // A non_unique value of 0 means ix_codigo is a unique index.
            Assert.Equal(0L, Convert.ToInt64(dba.doCommand("SELECT non_unique FROM information_schema.statistics WHERE table_schema=DATABASE() " +
                "AND table_name='cliente' AND index_name='ix_codigo'", null, CommandTypes.Scalar)));
            t_entity stored = lxmd.Deserialize(File.ReadAllText(current)).entity[0];
            Assert.Equal("razon", stored.field.Find(f => f.name == "razon").tablefield);
            Assert.Null(stored.field.Find(f => f.name == "notas"));

            // a change that the database refuses leaves the stored definition as it was reached
            // (as the designer sends it: tablefield holds the column of each field)
            File.WriteAllText(incoming, ServerFixture.Data("cliente.v2.xde").Replace("tablefield=\"nombre\"", "tablefield=\"razon\"")
                .Replace("name=\"alta\"", "name=\"alta\" tablefield=\"alta\"").Replace("size=\"30\"", "size=\"1\""));
            Assert.ThrowsAny<Exception>(() => DataModel.updateEntity(ServerFixture.QName, Manager.Storage.NewAccess(ServerFixture.QName), current, incoming));
            // The stored definition still says 30 and the table is unchanged, so the refused
            // change altered neither.
            Assert.Equal(30, lxmd.Deserialize(File.ReadAllText(current)).entity[0].field.Find(f => f.name == "codigo").size);
            Assert.Equal("codigo varchar(30),razon varchar(60),limite decimal(12,2),estatus int(11),alta datetime", Columns(dba, "cliente"));
        }

        [Fact]
        public void UpdateObject_AppliesXdeEnumTriggersAndServiceFiles()
        {
            DBAmin dba = fx.Admin();
            // The enum is applied first; the trigger step later joins producto.estatus to the
            // estatus table it fills.
            dba.updateObject("estatus.enum", ServerFixture.Data("estatus.enum"));
            dba.updateObject("producto.xde", ServerFixture.Data("producto.xde"));
            Assert.Equal("clave varchar(20),descripcion varchar(40),estatus int(11)", Columns(dba, "producto"));
            // without tablefield, as the sample's .xde: a field's column is its name
            dba.updateObject("producto.xde", Regex.Replace(ServerFixture.Data("producto.xde"), " tablefield=\"\\w+\"", "").Replace("size=\"40\"", "size=\"80\""));
            Assert.Equal("clave varchar(20),descripcion varchar(80),estatus int(11)", Columns(dba, "producto"));
            // The stored definition still holds three fields.
            Assert.Equal(3, lxmd.Deserialize(dba.DBObjectDef("producto.xde")).entity[0].field.Count);

            dba.updateObject("estatus.enum", ServerFixture.Data("estatus.v2.enum"));
            DataTable est = (DataTable)dba.doCommand("SELECT id, const FROM estatus ORDER BY id", null, CommandTypes.Rowset);
            // The v2 enum leaves three constants, read in id order.
            Assert.Equal("Activo|En pausa|Baja", string.Join("|", new[] { est.Rows[0][1], est.Rows[1][1], est.Rows[2][1] }));

            // MY_SQL triggers: the body given, after the control columns that every insert gets
            dba.updateObject("producto.xtg", ServerFixture.Data("producto.xtg"));
            // The row is inserted with lowercase 'ab-1' and estatus 3. The checks below show that
            // clave was upper-cased, sys_guid was filled with 32 characters, and 3 maps to the
            // third constant, Baja.
            dba.doCommand("INSERT INTO producto (clave, descripcion, estatus) VALUES ('ab-1', 'Tornillo', 3)", null, CommandTypes.Void);
            DataTable row = (DataTable)dba.doCommand("SELECT p.clave, p.sys_guid, e.const FROM producto p INNER JOIN estatus e ON e.id=p.estatus", null, CommandTypes.Rowset);
            Assert.Equal("AB-1", row.Rows[0]["clave"]);
            Assert.Equal(32, row.Rows[0]["sys_guid"].ToString().Length);
            Assert.Equal("Baja", row.Rows[0]["const"]);

            // BEFORE UPDATE; a changed body replaces the trigger; one the database refuses is reported
            string upd = "<triggers><trigger entity=\"producto\"><beforeUpdate engine=\"MY_SQL\">SET NEW.descripcion = UPPER(NEW.descripcion);</beforeUpdate></trigger></triggers>";
            // Applying UPPER and then LOWER shows that the second body replaced the first rather
            // than being ignored.
            foreach (string f in new[] { "UPPER", "LOWER" })
            {
                dba.updateObject("producto.xtg", upd.Replace("UPPER", f));
                dba.doCommand("UPDATE producto SET descripcion='Tuerca'", null, CommandTypes.Void);
                Assert.Equal(f == "UPPER" ? "TUERCA" : "tuerca", dba.doCommand("SELECT descripcion FROM producto", null, CommandTypes.Scalar));
            }
            // The refused body's error message names the unknown column.
            Assert.Contains("no_existe", Assert.ThrowsAny<Exception>(() => dba.updateObject("producto.xtg", upd.Replace("NEW.descripcion =", "NEW.no_existe ="))).Message);

            // the model exported as a zip creates its tables again when imported
            byte[] zip = dba.ExportModel();
            dba.deleteObject("producto.xde");
            // Deleting the entity dropped its table, so the import has to create it again. The
            // expected column order after import puts estatus before descripcion.
            dba.ImportModel(zip);
            Assert.Equal("clave varchar(20),estatus int(11),descripcion varchar(80)", Columns(dba, "producto"));

            string service = "<servicePack><service type=\"entityRequest\" permission=\"PRODUCTOS_VER\" /></servicePack>";
            dba.updateObject("producto.xsp", service);
            // A service-pack file is stored and returned verbatim.
            Assert.Equal(service, dba.DBObjectDef("producto.xsp"));
            Assert.Contains("producto.xtg", dba.DBObjects());
            // The imported definition keeps the widened size.
            Assert.Contains("size=\"80\"", dba.DBObjectDef("producto.xde"));

            dba.deleteObject("producto.xde");
            Assert.False(dba.ExistObject("producto.xde"));
            // Deleting the entity drops its table, so Columns finds nothing.
            Assert.Equal("", Columns(dba, "producto"));
            Assert.ThrowsAny<Exception>(() => dba.doCommand("SELECT * FROM tabla_que_no_existe", null, CommandTypes.Rowset));
        }
    }
}
