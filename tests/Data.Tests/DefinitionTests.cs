/*
 * Drives Definition's schema changes against the fixture database in one test, each step relying
 * on the state the last one left. The steps create t_cuenta, then add, resize and rename columns,
 * and add and drop an index. They then link a column to an enum table by a foreign key, adopt a
 * table made by plain SQL, and finally drop all three tables. Query checks each step through real
 * inserts, updates and selects.
 */
using System.Collections.Generic;
using System.Data;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using Xunit;

namespace Data.Tests
{
    [Collection("db")]
    public class DefinitionTests
    {
        private readonly DbFixture fx;
        public DefinitionTests(DbFixture fx) { this.fx = fx; }

        [Fact]
        public void DefinitionBuildsAndChangesTheSchema()
        {
            Access a = fx.Open();
            Definition d = (Definition)a.getDataDefinition();
            Query q = (Query)a.getDataQuery();

            // what the login model built in the fixture
            Assert.True(d.EntityObjectSystem("tuser"));
            Assert.True(d.indexExist("sys_batch", "batch_name"));
            Assert.Equal("EnProceso", q.scalar("SELECT const FROM sys_batch_state WHERE id=1", null));
            Assert.False(d.EntityObjectSystem("t_cuenta"));
            // Creating a table that already exists returns false and leaves the exception in
            // LastException.
            Assert.False(d.createTable("tuser"));
            Assert.NotNull(a.LastException.Exception);

            // With logCommands on, the create and the two-field addFields leave 4 statements in
            // Commands.
            d.logCommands = true;
            Assert.True(d.createTable("t_cuenta"), DbFixture.Err(a));
            // addFields builds an index named uq_nombre for this field, and a second insert of
            // "caja" fails with -1.
            stringField nombre = new stringField("nombre", true, true, 60);
            decimalField saldo = new decimalField("saldo", false, false) { precision = 12, scale = 2 };
            Assert.True(d.addFields("t_cuenta", new List<object> { nombre, saldo }), DbFixture.Err(a));
            Assert.Equal(4, d.Commands.Count);
            Assert.True(d.indexExist("t_cuenta", "uq_nombre"));
            Assert.Equal(1, q.execute("INSERT INTO t_cuenta (nombre, saldo) VALUES ('caja', 12.345)", null));
            // With precision 12 and scale 2, 12.345 is stored as 12.35.
            Assert.Equal(12.35m, q.scalar("SELECT saldo FROM t_cuenta", null));
            // execute returns -1 when the statement fails, here the duplicate on the indexed
            // column.
            Assert.Equal(-1, q.execute("INSERT INTO t_cuenta (nombre) VALUES ('caja')", null));

            // Passing a field that already exists alters its column to size 80 instead of failing.
            nombre.size = 80;
            Assert.True(d.addFields("t_cuenta", new List<object> { nombre }), DbFixture.Err(a));   // an existing column changes
            // Renames nombre to titulo, and the stored "caja" stays readable under the new name.
            Assert.True(d.updateField("t_cuenta", "nombre", new stringField("titulo", false, false, 80)), DbFixture.Err(a));
            Assert.True(d.fieldExist("t_cuenta", "titulo") && !d.fieldExist("t_cuenta", "nombre"));
            Assert.Equal("caja", q.scalar("SELECT titulo FROM t_cuenta", null));
            // indexExist matches either an index name or its column list, so "saldo, titulo" is
            // found as "saldo,titulo".
            Assert.True(d.addIndex("t_cuenta", "ix_saldo", "saldo, titulo", false) && d.indexExist("t_cuenta", "saldo,titulo"));
            Assert.True(d.dropIndex("t_cuenta", "ix_saldo") && !d.indexExist("t_cuenta", "ix_saldo"));

            // The quote in "O'Pasivo" is stored intact.
            Assert.True(d.createEnumTable("t_tipo", new Dictionary<string, int> { { "Activo", 1 }, { "O'Pasivo", 2 } }), DbFixture.Err(a));
            Assert.Equal("O'Pasivo", q.scalar("SELECT const FROM t_tipo WHERE id=2", null));
            Assert.True(d.addFields("t_cuenta", new List<object> { new intField("tipo", false, false) }), DbFixture.Err(a));
            // The foreign key is named fk_ plus the table and the column. Setting tipo to 9, which
            // has no row in t_tipo, fails with -1.
            Assert.True(d.createConstraint("t_cuenta", "tipo", "t_tipo", "id") && d.constraintExist("t_cuenta", "fk_t_cuenta_tipo"), DbFixture.Err(a));
            Assert.Equal(-1, q.execute("UPDATE t_cuenta SET tipo=9", null));
            Assert.True(d.dropConstraint("t_cuenta", "fk_t_cuenta_tipo") && !d.constraintExist("t_cuenta", "fk_t_cuenta_tipo"));
            Assert.True(d.dropField("t_cuenta", "tipo") && !d.fieldExist("t_cuenta", "tipo"));

            Assert.Equal(0, q.execute("CREATE TABLE t_suelta (nombre VARCHAR(10))", null));
            // update_table adds sys_pk and sys_recver to a table made outside Definition, and
            // returns false for a table that does not exist.
            Assert.True(d.update_table("t_suelta"), DbFixture.Err(a));
            Assert.True(d.fieldExist("t_suelta", "sys_pk") && d.fieldExist("t_suelta", "sys_recver"));
            Assert.False(d.update_table("t_no_existe"));

            Assert.True(d.dropTable("t_cuenta") && d.dropTable("t_tipo") && d.dropTable("t_suelta"));
            Assert.False(d.tableExist("t_cuenta"));
            a.disconnect();
        }
    }
}
