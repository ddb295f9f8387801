/*
 * Checks DBAmin's login and database listing, how the "db" attribute of the server devkron file
 * becomes the storage name, and the life of a user with groups and permissions down to deletion.
 * The tests share the server fixture. One test rewrites the devkron file, then restores it and
 * resets Manager's storage and connection type, as the fixture sets them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using talnoza.Connections;
using talnoza.Data.DataAccess;
using talnoza.Login.Model;
using talnoza.ReXBack.Interfaces;
using talnoza.ReXBack.Local;
using Xunit;

namespace Server.Tests
{
    [Collection("server")]
    public class SecurityTests
    {
        private readonly ServerFixture fx;
        public SecurityTests(ServerFixture fx) { this.fx = fx; }

        [Fact]
        public void CheckLogIn_AcceptsTheApplicationOrMasterPassword_AndListsItsDatabases()
        {
            DBAmin dba = new DBAmin();
            // A wrong password and an unknown application are both refused, and nothing is listed
            // until a login succeeds.
            Assert.Throws<Exception>(() => dba.CheckLogIn(new AuthKey { Id = ServerFixture.App, Pwd = "otra" }));
            Assert.Throws<Exception>(() => dba.CheckLogIn(new AuthKey { Id = "nadie", Pwd = "clave" }));
            Assert.Empty(dba.DBList());
            // The master password is accepted for the application as well as its own password.
            dba.CheckLogIn(new AuthKey { Id = ServerFixture.App, Pwd = "maestra" });

            DBInfo db = dba.DBList().Find(d => d.FullName == ServerFixture.QName);
            Assert.Equal(ServerFixture.Db, db.Schema);
            Assert.Equal("MY_SQL", dba.InfoDB(ServerFixture.QName).Engine);
            // An unknown database of a known application gives null, not an exception.
            Assert.Null(dba.InfoDB("otra@" + ServerFixture.App));
            // A server shows as its name followed by its engine in brackets.
            Assert.Equal("local [MY_SQL]", dba.ServerList()[0].ToString());
            dba.Connect(ServerFixture.QName);
            Assert.Equal("MY_SQL", dba.DBEngine());
        }

        [Fact]
        public void EveryAdmin_NamesTheStorageOfAServerFileThatHasOne()
        {
            string kron = System.IO.File.ReadAllText(fx.DevkronFile);
            try
            {
                // The attribute is inserted into the root element of the devkron file.
                System.IO.File.WriteAllText(fx.DevkronFile, kron.Replace("<devkron", "<devkron db=\"almacen@" + ServerFixture.App + "\""));
                Assert.Equal("almacen@" + ServerFixture.App, new DBAmin().DevkronServerQName);
                // A second new instance must read the same name, so it is not taken only once.
                Assert.Equal("almacen@" + ServerFixture.App, new DBAmin().DevkronServerQName);
            }
            finally
            {
                System.IO.File.WriteAllText(fx.DevkronFile, kron);
                // Storage is reset so later tests do not keep the one named by the altered file.
                Manager.ResetStorage();
                Manager.TypeConnection = eConnecction.Local;
            }
        }

        [Fact]
        public void User_IsCreatedPutInAGroupWithPermissions_LogsIn_AndIsDeleted()
        {
            DBAmin dba = fx.Admin();
            // the first user and group (sys_pk 1) are the system's own and cannot be deleted
            tuser admin = new tuser { userid = "admin", username = "Administrador", pwd = ServerFixture.Md5("admin") };
            dba.updateUser(admin);
            usergroup admins = new usergroup { groupid = "Administradores", description = "Administradores" };
            dba.updateGroup(admins);

            usergroup ventas = new usergroup { groupid = "ventas", description = "Ventas" };
            dba.updateGroup(ventas);
            tuser luis = new tuser { userid = "luis", username = "Luis", pwd = ServerFixture.Md5("secreto") };
            dba.updateUser(luis);
            // Luis joins two groups, but the permission is granted only through ventas.
            dba.updateGroupUser(luis.sys_pk.ToString(), new List<string> { ventas.sys_pk.ToString(), admins.sys_pk.ToString() });
            sitem item = new sitem { itemid = "FACTURAR", description = "Facturar" };
            dba.updateItem(item);
            dba.updateGroupPermission(ventas.sys_pk.ToString(), new List<string> { item.sys_pk.ToString() });

            Assert.Equal("luis", dba.getUser(luis.sys_pk.ToString()).userid);
            Assert.Equal("ventas", dba.getGroup(ventas.sys_pk.ToString()).groupid);
            Assert.Equal(item.sys_pk, dba.getItem("FACTURAR").sys_pk);
            // qryuserprofile gives the permissions a user gets through its groups.
            DataTable perms = (DataTable)dba.doCommand("SELECT itemid FROM qryuserprofile WHERE userid='luis'", null, CommandTypes.Rowset);
            Assert.Equal("FACTURAR", perms.Rows[0][0]);

            // the new user logs in with its password
            Access a = Manager.Storage.NewAccess(ServerFixture.QName);
            a.setDB(a.Engine.DefaultSchema);
            Assert.True(a.logIn("luis", "secreto", "127.0.0.1"), ServerFixture.Err(a));
            a.logOut();

            // The system's first user (sys_pk 1) cannot be deleted.
            Assert.Throws<Exception>(() => dba.deleteUser(admin.sys_pk.ToString()));
            dba.deleteItem(item.sys_pk.ToString());
            dba.deleteUser(luis.sys_pk.ToString());
            Assert.Throws<Exception>(() => dba.getUser(luis.sys_pk.ToString()));
            Parameters u = new Parameters();
            u.add("u", luis.sys_pk);
            // Deleting a user also removes its group memberships.
            Assert.Equal(0L, Convert.ToInt64(dba.doCommand("SELECT COUNT(*) FROM user_usergroup_ WHERE users=@u", u, CommandTypes.Scalar)));
            // After the item and user are deleted, no permission rows are left in profile.
            Assert.Equal(0L, Convert.ToInt64(dba.doCommand("SELECT COUNT(*) FROM profile", null, CommandTypes.Scalar)));
            // The same Access can no longer log in as the deleted user.
            Assert.False(a.logIn("luis", "secreto", "127.0.0.1"));
            a.disconnect();
            dba.deleteGroup(ventas.sys_pk.ToString());
            Assert.Throws<Exception>(() => dba.getGroup(ventas.sys_pk.ToString()));
        }
    }
}
