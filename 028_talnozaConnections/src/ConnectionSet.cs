/*
 * Resolves qualified connection names of the form name@app to configured engines and connected
 * accesses, reading from either of two stores. ConnectionSet splits the name, asks the store's
 * Find for the engine name and properties text, has AdaptersManager build the engine and then an
 * Access chosen by that engine's Name, and connects it. LocalConnectionSet rereads an XML file on
 * every call and rewrites it on each change, serialising writes in the process with one static
 * lock. DBConnectionSet runs SQL dictionary statements against a storage database whose own
 * connection is read from the local file, opening and closing a connection per statement. Both
 * stores pass the properties given to AddConnection through AdaptersManager.DecryptBase64 before
 * keeping them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using talnoza.Connections.Adapters;
using talnoza.Data.DataAccess;

namespace talnoza.Connections
{
    /// <summary>
    /// What the connection sets share: a QName is split at its last '@' and the engine is built
    /// by AdaptersManager from the stored engine name and properties.
    /// </summary>
    public abstract class ConnectionSet : IConnectionSet
    {
        /// <summary>
        /// Engine name and properties text of the connection, or false when there is none.
        /// </summary>
        protected abstract bool Find(string app, string name, out string engine, out string properties);
        public abstract List<string> Connections(string app);
        public abstract List<string> Applications();
        public abstract bool AddApplication(string app, string description);
        /// <summary>
        /// properties is text that AdaptersManager.DecryptBase64 turns into the stored form; the
        /// local file needs it to be XML holding property elements.
        /// </summary>
        public abstract bool AddConnection(string app, string name, bool readOnly, string engine, string properties, string notes);
        public abstract bool DelConnection(string qname);

        /// <summary>
        /// Splits at the last '@', so a@b@c gives name a@b and app c; an empty name, or one without
        /// '@', throws, while x@ gives an empty app.
        /// </summary>
        protected static void SplitQName(string qname, out string name, out string app)
        {
            if (string.IsNullOrWhiteSpace(qname) || qname.IndexOf('@') < 0)
                throw new Exception("El nombre cualificado (QName) '" + qname + "' no es válido, debe tener la forma NombreConexión@GrupoAplicación");
            int i = qname.LastIndexOf('@');
            name = qname.Substring(0, i);
            app = qname.Substring(i + 1);
        }

        /// <summary>
        /// Null when the store has no such connection or AdaptersManager has no engine of that
        /// name; the properties reach SetProperties in the store's own form.
        /// </summary>
        public Engine NewEngine(string qname)
        {
            string name, app, engine, properties;
            SplitQName(qname, out name, out app);
            if (!Find(app, name, out engine, out properties)) return null;
            Engine e = (Engine)AdaptersManager.ImplementationOf(engine, typeof(Engine).FullName, "");
            if (e == null) return null;
            e.SetProperties(properties);
            return e;
        }

        /// <summary>
        /// The access implementation is chosen by the engine's Name rather than the stored engine
        /// text, and the result of connect is not checked before the access is returned.
        /// </summary>
        public Access NewAccess(string qname)
        {
            Engine e = NewEngine(qname);
            if (e == null) return null;
            Access a = (Access)AdaptersManager.ImplementationOf(e.Name, typeof(Access).FullName, "");
            if (a == null) return null;
            a.connect(e);
            return a;
        }
    }

    /// <summary>
    /// Connections kept in the local connections file: the path under the key "connections" of
    /// paths.cfg, else connections.xml in the machine folder. Its form:
    /// &lt;connections&gt;&lt;app id="A"&gt;&lt;connection id="C" engine="MY_SQL"&gt;&lt;property id="server"
    /// value="127.0.0.1"/&gt;...&lt;/connection&gt;&lt;/app&gt;&lt;/connections&gt;
    /// </summary>
    public class LocalConnectionSet : ConnectionSet
    {
        /// <summary>
        /// Static, so the writes of every LocalConnectionSet in the process take turns; it does not
        /// coordinate with other processes using the file.
        /// </summary>
        private static readonly object sync = new object();

        /// <summary>
        /// Resolved on each use, so a changed connections key in paths.cfg applies to the next
        /// call.
        /// </summary>
        public static string FilePath
        {
            get
            {
                string f = talnoza.Machine.Paths.ResolveKeyValue("connections");
                if (string.IsNullOrWhiteSpace(f)) f = Path.Combine(talnoza.Machine.Paths.Machine, "connections.xml");
                return f;
            }
        }

        /// <summary>
        /// XmlResolver is null so no external DTD or entity is fetched; a missing file reads as an
        /// empty connections root that is written only by Save.
        /// </summary>
        private XmlDocument Load()
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (File.Exists(FilePath)) doc.Load(FilePath);
            else doc.LoadXml("<connections/>");
            return doc;
        }

        /// <summary>
        /// The first app element whose id matches exactly, case included; null when there is none.
        /// </summary>
        private static XmlElement AppNode(XmlDocument doc, string app)
        {
            foreach (XmlElement a in doc.DocumentElement.SelectNodes("app"))
                if (a.GetAttribute("id") == app) return a;
            return null;
        }

        private static XmlElement ConnectionNode(XmlElement app, string name)
        {
            if (app == null) return null;
            foreach (XmlElement c in app.SelectNodes("connection"))
                if (c.GetAttribute("id") == name) return c;
            return null;
        }

        /// <summary>
        /// properties is the whole connection element as XML, attributes and property children
        /// included.
        /// </summary>
        protected override bool Find(string app, string name, out string engine, out string properties)
        {
            XmlElement c = ConnectionNode(AppNode(Load(), app), name);
            engine = c?.GetAttribute("engine");
            properties = c?.OuterXml;
            return c != null;
        }

        public override List<string> Applications()
        {
            List<string> l = new List<string>();
            foreach (XmlElement a in Load().DocumentElement.SelectNodes("app")) l.Add(a.GetAttribute("id"));
            return l;
        }

        public override List<string> Connections(string app)
        {
            List<string> l = new List<string>();
            XmlElement a = AppNode(Load(), app);
            if (a != null)
                foreach (XmlElement c in a.SelectNodes("connection")) l.Add(c.GetAttribute("id"));
            return l;
        }

        /// <summary>
        /// A duplicate application id gives false and leaves the file unchanged.
        /// </summary>
        public override bool AddApplication(string app, string description)
        {
            lock (sync)
            {
                XmlDocument doc = Load();
                if (AppNode(doc, app) != null) return false;
                XmlElement a = doc.CreateElement("app");
                a.SetAttribute("id", app);
                if (description != null) a.SetAttribute("description", description);
                doc.DocumentElement.AppendChild(a);
                Save(doc);
                return true;
            }
        }

        /// <summary>
        /// An unknown app gives false; an existing connection of the same name is removed and the
        /// new one is appended at the end of the app.
        /// </summary>
        public override bool AddConnection(string app, string name, bool readOnly, string engine, string properties, string notes)
        {
            lock (sync)
            {
                XmlDocument doc = Load();
                XmlElement a = AppNode(doc, app);
                if (a == null) return false;
                XmlElement old = ConnectionNode(a, name);
                if (old != null) a.RemoveChild(old);
                XmlElement c = doc.CreateElement("connection");
                c.SetAttribute("id", name);
                c.SetAttribute("engine", engine);
                c.SetAttribute("readonly", readOnly ? "true" : "false");
                if (!string.IsNullOrEmpty(notes)) c.SetAttribute("notes", notes);
                XmlDocument p = new XmlDocument();
                p.XmlResolver = null;
                // The decrypted text must be well-formed XML or this throws to the caller; every
                // property element found in it, at any depth, is copied.
                p.LoadXml(AdaptersManager.DecryptBase64(properties));
                foreach (XmlElement pr in p.GetElementsByTagName("property"))
                    c.AppendChild(doc.ImportNode(pr, true));
                a.AppendChild(c);
                Save(doc);
                return true;
            }
        }

        /// <summary>
        /// A malformed qname throws before the lock is taken; an unknown app or connection gives
        /// false.
        /// </summary>
        public override bool DelConnection(string qname)
        {
            string name, app;
            SplitQName(qname, out name, out app);
            lock (sync)
            {
                XmlDocument doc = Load();
                XmlElement a = AppNode(doc, app);
                XmlElement c = ConnectionNode(a, name);
                if (c == null) return false;
                a.RemoveChild(c);
                Save(doc);
                return true;
            }
        }

        /// <summary>
        /// The folder of the file is created first so a first save to a new location succeeds.
        /// </summary>
        private void Save(XmlDocument doc)
        {
            string dir = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            doc.Save(FilePath);
        }
    }

    /// <summary>
    /// Connections kept in a database (tables created by the dictionary's cnn_init statement),
    /// reached through the connection QNameStorage of the local connections file. The statements
    /// cnn_init, cnn_applications, cnn_add_application, cnn_connections, cnn_connection,
    /// cnn_add_connection and cnn_del_connection come from the SQL dictionary at SqlDicPath.
    /// </summary>
    public class DBConnectionSet : ConnectionSet
    {
        /// <summary>
        /// QName of the connection, in the local connections file, that reaches the storage
        /// database.
        /// </summary>
        private readonly string qnameStorage;
        /// <summary>
        /// Either a dictionary file or a folder holding one dictionary per engine.
        /// </summary>
        private readonly string sqlDicPath;

        public DBConnectionSet(string QNameStorage, string SqlDicPath)
        {
            qnameStorage = QNameStorage;
            sqlDicPath = SqlDicPath;
        }

        /// <summary>
        /// Runs one statement of the dictionary on a new connection to the storage and closes it;
        /// a failure throws with the engine's error.
        /// </summary>
        private object Run(string id, Parameters p, bool table)
        {
            Access acc = new LocalConnectionSet().NewAccess(qnameStorage);
            if (acc == null) throw new Exception("No existe la conexión del almacén de conexiones " + qnameStorage);
            try
            {
                string dic = File.Exists(sqlDicPath) ? sqlDicPath : Path.Combine(sqlDicPath ?? "", acc.Engine.Name + ".xml");
                acc.Engine.SQLdictionary.sqlAddDictionary(dic);
                if (acc.Engine.SQLdictionary[id] == null) throw new Exception("El diccionario " + dic + " no contiene la sentencia " + id);
                if (!string.IsNullOrWhiteSpace(acc.Engine.DefaultSchema)) acc.setDB(acc.Engine.DefaultSchema);
                Query q = (Query)acc.getDataQuery();
                object r = null;
                // cnn_init runs before every statement so the tables exist; if it fails, r stays
                // null and its recorded error is thrown just below.
                if (q.execute("cnn_init", null) >= 0)
                    r = table ? q.datatable(id, p) : (object)q.execute(id, p);
                // Any error recorded by cnn_init or the statement is thrown, so callers see
                // exceptions instead of a null result.
                if (acc.LastException.Exception != null) throw (Exception)acc.LastException.Exception;
                return r;
            }
            finally { acc.disconnect(); }
        }

        /// <summary>
        /// The first column of each result row, as text, in the order the statement returns them.
        /// </summary>
        private List<string> Column(string id, Parameters p)
        {
            List<string> l = new List<string>();
            foreach (DataRow r in ((DataTable)Run(id, p, true)).Rows) l.Add(r[0].ToString());
            return l;
        }

        /// <summary>
        /// Builds parameters from name, value pairs; a trailing name with no value is ignored.
        /// </summary>
        private static Parameters P(params object[] nv)
        {
            Parameters p = new Parameters();
            for (int i = 0; i + 1 < nv.Length; i += 2) p.add((string)nv[i], nv[i + 1]);
            return p;
        }

        /// <summary>
        /// Only the first row returned is used, read through its engine and properties columns.
        /// </summary>
        protected override bool Find(string app, string name, out string engine, out string properties)
        {
            DataTable t = (DataTable)Run("cnn_connection", P("app", app, "name", name), true);
            engine = t.Rows.Count > 0 ? t.Rows[0]["engine"].ToString() : null;
            properties = t.Rows.Count > 0 ? t.Rows[0]["properties"].ToString() : null;
            return t.Rows.Count > 0;
        }

        public override List<string> Applications() { return Column("cnn_applications", null); }

        public override List<string> Connections(string app) { return Column("cnn_connections", P("app", app)); }

        public override bool AddApplication(string app, string description)
        {
            // The affected-row count decides the result: at least one row means the application
            // was added.
            return (int)Run("cnn_add_application", P("app", app, "description", description), false) > 0;
        }

        public override bool AddConnection(string app, string name, bool readOnly, string engine, string properties, string notes)
        {
            return (int)Run("cnn_add_connection", P("app", app, "name", name, "readonly", readOnly, "engine", engine,
                "properties", AdaptersManager.DecryptBase64(properties), "notes", notes), false) > 0;
        }

        public override bool DelConnection(string qname)
        {
            string name, app;
            SplitQName(qname, out name, out app);
            return (int)Run("cnn_del_connection", P("app", app, "name", name), false) > 0;
        }
    }
}
