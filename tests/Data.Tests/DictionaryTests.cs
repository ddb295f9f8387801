/*
 * Loads the shipped MY_SQL operative dictionary into a logged-in Access and runs one of its
 * statements by id with a session parameter.
 */
using System.Data;
using System.IO;
using talnoza.Data.DataAccess;
using Xunit;

namespace Data.Tests
{
    /// <summary>
    /// The operative dictionary that ships for MY_SQL (machine/sql_dic/dk.operative/MY_SQL.xml),
    /// run as its callers run it.
    /// </summary>
    [Collection("db")]
    public class DictionaryTests
    {
        private readonly DbFixture fx;
        public DictionaryTests(DbFixture fx) { this.fx = fx; }

        private Access Open()
        {
            Access a = fx.Open();
            a.Engine.SQLdictionary.sqlAddDictionary(Path.Combine(DbFixture.Dir, "sql_dic", "dk.operative", "MY_SQL.xml"));
            // The loaded dictionary must hold exactly 9 statements, so adding or removing one in
            // the shipped file breaks this check.
            Assert.Equal(9, a.Engine.SQLdictionary.count);
            return a;
        }

        [Fact]
        public void ASessionStatementRunsWithItsParameter()
        {
            Access a = Open();
            Assert.True(a.logIn("ana", "secreta", "127.0.0.1"), DbFixture.Err(a));
            Parameters p = new Parameters();
            p.add("sesion", a.Session.Token);
            // datatable receives a dictionary id instead of SQL text. With the session token as
            // "sesion", the first row holds the user id and the user's sys_pk.
            DataTable t = (DataTable)((Query)a.getDataQuery()).datatable("sys_394176E60A944244F06D26D25C61425C", p);
            Assert.True(t != null, DbFixture.Err(a));
            Assert.Equal("ana", t.Rows[0][0].ToString());
            Assert.Equal(fx.AnaPk, int.Parse(t.Rows[0][1].ToString()));
            a.disconnect();
        }
    }
}
