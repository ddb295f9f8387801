/*
 * Switches the static Manager to database-backed connection storage, registers an application with
 * one connection, opens an Access and a Database through it, then deletes the connection. Manager
 * is process-wide state, so finally resets storage and sets TypeConnection back to Local for the
 * other tests.
 */
using System.IO;
using talnoza.Connections;
using talnoza.Connections.Adapters;
using talnoza.Data.DataAccess;
using Xunit;

namespace Data.Tests
{
    [Collection("db")]
    public class ConnectionsTests
    {
        private readonly DbFixture fx;
        public ConnectionsTests(DbFixture fx) { this.fx = fx; }

        /// <summary>
        /// In the sqldic mode (the devkron file names a storage database) the connections live in
        /// the database of QNameStorage, with the statements of the shipped connections dictionary.
        /// </summary>
        [Fact]
        public void ConnectionsDatabaseKeepsApplicationsAndConnections()
        {
            try
            {
                // Storage is reset before the dictionary path, storage name and type are set, and
                // Manager.Storage is read only after all three.
                Manager.ResetStorage();
                Manager.SqlDicPath = Path.Combine(DbFixture.Dir, "sql_dic", "dk.operative", "dk.connections");
                Manager.QNameStorage = DbFixture.QName;
                Manager.TypeConnection = eConnecction.sqldic;
                IConnectionSet set = Manager.Storage;
                Assert.IsType<DBConnectionSet>(set);

                Engine e = new LocalConnectionSet().NewEngine(DbFixture.QName);
                e.DefaultSchema = DbFixture.Db;
                // A connection cannot be added before its application exists. Adding the same
                // application twice also fails. The engine's properties are stored as
                // AdaptersManager's Base64 text.
                Assert.False(set.AddConnection("erp", "emp1", false, "MY_SQL", AdaptersManager.EncryptBase64(e.GetProperties()), ""));
                Assert.True(set.AddApplication("erp", "ERP"));
                Assert.False(set.AddApplication("erp", "ERP"));
                Assert.True(set.AddConnection("erp", "emp1", false, "MY_SQL", AdaptersManager.EncryptBase64(e.GetProperties()), ""));
                Assert.Contains("erp", set.Applications());
                Assert.Equal(new[] { "emp1" }, set.Connections("erp").ToArray());

                // "emp1@erp" is connection@application. The engine rebuilt from the stored
                // properties keeps the default schema set above.
                Assert.Equal(DbFixture.Db, set.NewEngine("emp1@erp").DefaultSchema);
                Access a = set.NewAccess("emp1@erp");
                // && short-circuits, so a failed setDB skips the login and the assertion reports
                // the error.
                Assert.True(a.setDB(a.Engine.DefaultSchema) && a.logIn("ana", "secreta", "127.0.0.1"), DbFixture.Err(a));
                a.logOut(); a.disconnect();

                // 003 names such a connection "storage/connection@app"
                talnoza.API.DB.Database db = new talnoza.API.DB.Database(DbFixture.QName + "/emp1@erp");
                // Building the Database changes Manager.TypeConnection, which is why storage is
                // fetched again before the delete.
                Assert.Equal(eConnecction.AccessThroughAPIREST, Manager.TypeConnection);
                Assert.Equal(DbFixture.Db, db.GetStr("SELECT DATABASE()"));
                db.Close();

                // A connection name that is not registered yields a null Access.
                Assert.Null(set.NewAccess("otra@erp"));
                set = Manager.Storage;
                Assert.True(set.DelConnection("emp1@erp"));
                Assert.Empty(set.Connections("erp"));
            }
            finally
            {
                Manager.ResetStorage();
                Manager.TypeConnection = eConnecction.Local;
            }
        }
    }
}
