using System.Data;
using System.IO;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using talnoza.Login.Model;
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

        private static Parameters P(string n1, object v1, string n2 = null, object v2 = null)
        {
            Parameters p = new Parameters();
            p.add(n1, v1);
            if (n2 != null) p.add(n2, v2);
            return p;
        }

        private Access Open()
        {
            Access a = fx.Open();
            a.Engine.SQLdictionary.sqlAddDictionary(Path.Combine(DbFixture.Dir, "sql_dic", "dk.operative", "MY_SQL.xml"));
            Assert.Equal(9, a.Engine.SQLdictionary.count);
            return a;
        }

        [Fact]
        public void SessionStatementsFindAndCloseTheSession()
        {
            Access a = Open();
            Assert.True(a.logIn("ana", "secreta", "127.0.0.1"), DbFixture.Err(a));
            Query q = (Query)a.getDataQuery();
            DataTable t = (DataTable)q.datatable("sys_394176E60A944244F06D26D25C61425C", P("sesion", a.Session.Token));
            Assert.True(t != null, DbFixture.Err(a));
            Assert.Equal("ana", t.Rows[0][0].ToString());
            Assert.Equal(fx.AnaPk, int.Parse(t.Rows[0][1].ToString()));

            t = (DataTable)q.datatable("sys_D5269BC9DF534387A703779FB639C229", P("qdz", a.Session.Token));
            Parameters p = P("idu", t.Rows[0]["NameUser"].ToString(), "pwd", t.Rows[0]["pwd"].ToString());
            p.add("pwdmd5", t.Rows[0]["pwdmd5"].ToString());
            t = (DataTable)q.datatable("sys_9F4905D6968F4E4B98F3BE2A8CB6FEB3", p);
            Assert.Equal(fx.AnaPk, int.Parse(t.Rows[0]["sys_pk"].ToString()));
            Assert.Equal(a.Session.Token, q.scalar("sys_AAB006EE399F430AB1B910095E6FB3D4", P("idu", fx.AnaPk)));

            Assert.Equal(1, q.execute("sys_FE031C048283498BBFC6F7A468982373", P("ids", a.Session.Token)));
            Assert.Equal(0, q.execute("sys_FE031C048283498BBFC6F7A468982373", P("ids", a.Session.Token)));
            Assert.Equal(0, ((DataTable)q.datatable("sys_394176E60A944244F06D26D25C61425C", P("sesion", a.Session.Token))).Rows.Count);
            Assert.Null(q.scalar("sys_AAB006EE399F430AB1B910095E6FB3D4", P("idu", fx.AnaPk)));
            Assert.Equal(-1, q.execute("UPDATE no_existe SET x=1", null));
            Assert.NotNull(a.LastException.Exception);
            a.disconnect();
        }

        [Fact]
        public void PermissionStatementsGrantByGroupOrByBurningATemporaryPermission()
        {
            Access a = Open();
            Manipulation m = (Manipulation)a.getDataManipulation();
            sitem item = new sitem { itemid = "ventas" };
            usergroup g = new usergroup();
            ((stringField)g["groupid"]).value = "VEN";
            ((stringField)g["description"]).value = "Ventas";
            Assert.True(m.save(item) && m.save(g), DbFixture.Err(a));
            user_usergroup_ ug = new user_usergroup_();
            ((intField)ug["users"]).value = fx.AnaPk;
            ((intField)ug["groups"]).value = g.sys_pk;
            profile pr = new profile { item = item.sys_pk, usergroup = g.sys_pk };
            sys_temp_permissions tp = new sys_temp_permissions();
            ((stringField)tp["currUser"]).value = "ana";
            ((stringField)tp["permission"]).value = "compras";
            Assert.True(m.save(ug) && m.save(pr) && m.save(tp), DbFixture.Err(a));

            Query q = (Query)a.getDataQuery();
            // DirectServices.CheckPermission reads the scalar as int?
            Assert.True(((int?)q.scalar("sys_66DCD6E8DBCA4FB0B41E4EF145DD8478", P("permission", "ventas", "user", "ana")) ?? 0) > 0);
            Assert.Equal(0, (int?)q.scalar("sys_66DCD6E8DBCA4FB0B41E4EF145DD8478", P("permission", "compras", "user", "ana")) ?? 0);

            string guid = (q.scalar("sys_9F09943117E94215A88CAC9AB5926F5B", P("permission", "compras", "user", "ana")) ?? "").ToString();
            Assert.Equal(tp.sys_guid, guid);
            Assert.Equal(1, q.execute("sys_485C60C5801E46CE8E7E7A3987F3C94A", P("GUID", guid)));
            Assert.Equal(0, q.execute("sys_485C60C5801E46CE8E7E7A3987F3C94A", P("GUID", guid)));
            Assert.Null(q.scalar("sys_9F09943117E94215A88CAC9AB5926F5B", P("permission", "compras", "user", "ana")));
            a.disconnect();
        }
    }
}
