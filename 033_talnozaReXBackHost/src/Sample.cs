using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using talnoza.Connections;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using talnoza.Login.Model;
using talnoza.ReXBack.Interfaces;
using talnoza.ReXBack.Local;

namespace talnoza.ReXBack.Host
{
    /// <summary>
    /// Creates the database db of the sample application app through the admin API (DBAmin) on
    /// the server "local" of the devkron server file: the database, its system tables (login
    /// model), a table per .xde of its schema repository Schemas/db@app with one producto (A1), and
    /// two users with their groups and permissions: admin/admin (every permission) and
    /// ventas/ventas (PRODUCTOS_VER).
    /// A database that already has its users is left as it is.
    /// </summary>
    public static class Sample
    {
        public static readonly string[] Permissions = { "PRODUCTOS_VER", "PRODUCTOS_EDITA", "PRODUCTOS_BAJA", "SQL_STUDIO", "ARCHIVOS_CONTRATOS", "CONTABILIDAD", "NOMINA" };

        public static void Create(string db, string app, string appPwd)
        {
            string qname = db + "@" + app;
            DBAmin admin = new DBAmin();
            admin.CheckLogIn(new AuthKey { Id = app, Pwd = appPwd });
            IConnectionSet set = (IConnectionSet)admin.ConnectionSet;

            Access access = set.NewAccess(qname);
            if (access != null && ((Definition)access.getDataDefinition()).tableExist(db + ".tuser"))
            {
                Console.WriteLine("La base de datos " + qname + " ya existe.");
                access.disconnect();
                return;
            }
            if (access != null) access.disconnect();
            admin.CreateDataBase(db, "local", app);
            admin.CreateDefaultFileSys(qname);
            admin.Connect(qname);

            access = set.NewAccess(qname);
            Check(access, access.setDB(access.Engine.DefaultSchema));
            var model = DataModel.CreateDataDriver(qname, access);
            foreach (string xde in Directory.GetFiles(Path.Combine(DataModel.SchemaRepository, qname), "*.xde"))
                Check(access, model.Struct.CreateTable(Path.GetFileName(xde)));
            Entity producto = (Entity)model.GetEntityObject("producto");
            ((stringField)producto["codigo"]).value = "A1";
            ((stringField)producto["nombre"]).value = "Tornillo";
            ((decimalField)producto["precio"]).value = 12.50m;
            Check(access, model.Manipulation.save(producto));

            List<string> items = new List<string>();
            foreach (string p in Permissions)
            {
                sitem item = new sitem { itemid = p, description = p };
                admin.updateItem(item);
                items.Add(item.sys_pk.ToString());
            }
            int admins = Group(admin, "admin", "Administradores", items);
            int ventas = Group(admin, "ventas", "Ventas", new List<string> { items[0] });
            User(admin, "admin", "Administrador", admins);
            User(admin, "ventas", "Ventas", ventas);
            access.disconnect();
            Console.WriteLine("Base de datos " + qname + " creada.");
        }

        private static void Check(Access access, bool ok)
        {
            if (!ok) throw new Exception(((Exception)access.LastException.Exception)?.Message ?? "Error desconocido");
        }

        private static int Group(DBAmin admin, string id, string description, List<string> items)
        {
            usergroup g = new usergroup { groupid = id, description = description };
            admin.updateGroup(g);
            admin.updateGroupPermission(g.sys_pk.ToString(), items);
            return g.sys_pk;
        }

        /// <summary>
        /// The password is the user id; pwd holds its MD5 over ASCII, pwdmd5 over Unicode.
        /// </summary>
        private static void User(DBAmin admin, string id, string name, int group)
        {
            tuser u = new tuser { userid = id, username = name, pwd = Md5(Encoding.ASCII, id), pwdmd5 = Md5(Encoding.Unicode, id) };
            admin.updateUser(u);
            admin.updateGroupUser(u.sys_pk.ToString(), new List<string> { group.ToString() });
        }

        private static string Md5(Encoding e, string s)
        {
            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
                foreach (byte b in md5.ComputeHash(e.GetBytes(s))) sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
