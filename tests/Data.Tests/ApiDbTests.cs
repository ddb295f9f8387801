/*
 * Runs the Devkron and Database API against the shared db fixture. It walks one transaction
 * through insert, parameterised reads, update, save, row locks and delete, then rolls back and
 * confirms no test rows remain. It also covers rejected logins, an unknown connection name, and
 * the pivot helper TableTransform.
 */
using System;
using System.Data;
using talnoza.API.DB;
using Xunit;
using Record = talnoza.API.DB.Record;

namespace Data.Tests
{
    /// <summary>
    /// 003 API.DB over the MY_SQL engine, opened by QName as the service packs open it.
    /// </summary>
    [Collection("db")]
    public class ApiDbTests
    {
        /// <summary>
        /// xUnit injects the single DbFixture shared by the db collection, so the database and the
        /// seeded users exist before any test here runs.
        /// </summary>
        private readonly DbFixture fx;
        public ApiDbTests(DbFixture fx) { this.fx = fx; }

        [Fact]
        public void DevkronReadsAndWritesInsideATransactionThatRollsBack()
        {
            // ana is the unlocked user the fixture seeds with password secreta.
            Devkron dk = new Devkron(DbFixture.QName, "ana", "secreta", "127.0.0.1");
            Assert.Equal("ana", dk.UserID);
            string guid = Guid.NewGuid().ToString("N");
            dk.BeginTrans();
            Assert.True(dk.IsTransactionInProgress);
            // Record takes alternating name and value arguments. sys_guid is set so the row can
            // later be fetched by guid as well as by primary key.
            dk.Insert("usergroup", new Record("groupid", "G1", "description", "Grupo 'uno'", "sys_guid", guid));
            int pk = dk.GetInt("SELECT sys_pk FROM usergroup WHERE groupid=@g", new Record("g", "G1"));
            Assert.True(pk > 0);
            dk.Update("usergroup", new Record("description", "Cambiado", "sys_timestamp", SQL.Expr("NOW()")), "sys_pk=@pk", new Record("pk", pk));
            Assert.Equal("Cambiado", dk.Get("usergroup", pk)["description"]);
            Assert.Equal(pk, Convert.ToInt32(dk.Get("usergroup", guid)["sys_pk"]));
            // Two reads of one row are one record in a hash set.
            Assert.Single(new System.Collections.Generic.HashSet<Record> { dk.Get("usergroup", pk), dk.Get("usergroup", guid) });
            Assert.Equal("G1", dk.GetStr("SELECT groupid FROM usergroup WHERE sys_pk=@pk", new Record("pk", pk)));
            // Execute returns the affected row count, which is 1 because G1 is the only row with
            // that groupid.
            Assert.Equal(1, dk.Execute("UPDATE usergroup SET notes='n' WHERE groupid='G1'"));
            DataTable t = dk.GetTable("SELECT groupid, notes FROM usergroup WHERE notes='n'");
            Assert.Equal("G1", t.Rows[0]["groupid"]);

            Record rec = dk.Get("usergroup", pk);
            rec["description"] = "Guardado";
            dk.Save("usergroup", rec);
            // After this first save of the fetched record, the record passed in carries sys_recver
            // 1.
            Assert.Equal(1, Convert.ToInt32(rec["sys_recver"]));
            // Lock returns a lock id; once Unlock succeeds, that same id is no longer valid.
            int lk = dk.Lock("usergroup", pk);
            Assert.True(dk.IsValidLock("usergroup", lk));
            Assert.True(dk.Unlock(lk));
            Assert.False(dk.IsValidLock("usergroup", lk));

            dk.Delete("usergroup", "sys_pk=@pk", new Record("pk", pk));
            Assert.Null(dk.Get("usergroup", pk));
            dk.Insert("usergroup", new Record("groupid", "G2", "description", "Dos"));
            // The failing statement throws a plain Exception. The count of 0 after RollBack then
            // shows the G2 insert was still undone.
            Assert.Throws<Exception>(() => dk.Execute("INSERT INTO no_existe VALUES (1)"));
            dk.RollBack();
            Assert.False(dk.IsTransactionInProgress);
            Assert.Equal(0, dk.GetInt("SELECT COUNT(*) FROM usergroup WHERE groupid IN ('G1','G2')", null));
            dk.Logout();

            Assert.Throws<Exception>(() => new Devkron(DbFixture.QName, "ana", "mala", "127.0.0.1"));
            // The IP argument can be left out and the login still succeeds.
            Devkron sinIp = new Devkron(DbFixture.QName, "ana", "secreta");
            Assert.Equal("ana", sinIp.UserID);
            sinIp.Logout();
            // A connection name that is not registered for the application throws when the
            // Database is constructed.
            Assert.Throws<Exception>(() => new Database("nada@" + DbFixture.App));
        }

        [Fact]
        public void InversedTableSumsTheValuesOfAPair_PastAnEmptyOne()
        {
            DataTable t = new DataTable();
            t.Columns.Add("mes");
            t.Columns.Add("zona");
            t.Columns.Add("monto", typeof(object));
            t.Rows.Add("Ene", "Norte", 5);
            t.Rows.Add("Ene", "Norte", DBNull.Value);
            t.Rows.Add("Ene", "Norte", 3);
            // Pivots mes into columns per zona. The three Ene/Norte values 5, null and 3 add up to
            // 8 with the null skipped, and the cell holds the string "8".
            DataTable p = TableTransform.GetInversedDataTable(t, "mes", "zona", "monto", "", true);
            Assert.Equal("Norte", p.Rows[0]["zona"]);
            Assert.Equal("8", p.Rows[0]["Ene"]);
        }
    }
}
