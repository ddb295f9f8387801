using System;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using MySqlConnector;
using DA = talnoza.Data.DataAccess;

namespace talnoza.Connections.Adapters.MY_SQL
{
    /// <summary>
    /// One MySqlConnection with its session (a sys_session row) and its transaction. Errors are
    /// kept in LastException and reported by the result (false, null, -1); each call but rollback
    /// clears the error of the call before.
    /// </summary>
    public class Access : DA.Access
    {
        internal MySqlConnection cnn;
        internal MySqlTransaction trans;
        private DA.Engine engine;
        private readonly DA.Session session = new DA.Session();
        private readonly DA.AccessException last = new DA.AccessException();
        private Query query;
        private Manipulation manipulation;
        private Definition definition;

        public bool UseHashMD5Unicode { get; set; }
        public DA.Session Session { get { return session; } }
        public DA.Engine Engine { get { return engine; } }
        public DA.AccessException LastException { get { return last; } }

        internal void ClearError() { last.Exception = null; }
        internal void SetError(Exception e) { last.Exception = e; }

        public bool connect(object engine)
        {
            ClearError();
            try
            {
                if (cnn != null) disconnect();
                this.engine = (DA.Engine)engine;
                cnn = new MySqlConnection(this.engine.ConnectionString);
                cnn.Open();
                return true;
            }
            catch (Exception e) { SetError(e); return false; }
        }

        public bool disconnect()
        {
            ClearError();
            try
            {
                if (trans != null) { trans.Rollback(); trans = null; }
                if (cnn != null) cnn.Close();
                return true;
            }
            catch (Exception e) { SetError(e); return false; }
        }

        public bool setDB(string name)
        {
            ClearError();
            try
            {
                cnn.ChangeDatabase(name);
                return true;
            }
            catch (Exception e) { SetError(e); return false; }
        }

        public bool ping()
        {
            ClearError();
            try
            {
                if (!cnn.Ping()) return false;
                if (session.TokenKey > 0 && !session.Close)
                {
                    Exec("UPDATE sys_session SET sys_timestamp=NOW() WHERE sys_pk=@k", "k", session.TokenKey);
                    session.LastPing = DateTime.Now;
                }
                return true;
            }
            catch (Exception e) { SetError(e); return false; }
        }

        /// <summary>
        /// MD5 of the password as 32 lowercase hex digits, over its Unicode (UTF-16) bytes when
        /// UseHashMD5Unicode is set, else over its ASCII bytes.
        /// </summary>
        internal string Hash(string pwd)
        {
            byte[] b = (UseHashMD5Unicode ? Encoding.Unicode : Encoding.ASCII).GetBytes(pwd ?? "");
            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
                foreach (byte x in md5.ComputeHash(b)) sb.Append(x.ToString("x2"));
            return sb.ToString();
        }

        /// <summary>
        /// The user must be in tuser, not locked nor deleted, with the MD5 of the password in pwd
        /// (ASCII hash) or in pwdmd5 (Unicode hash, when UseHashMD5Unicode is set). A new
        /// sys_session row (its sys_guid is the token, iuser the user, clientinfo the ip) opens
        /// the session.
        /// </summary>
        public bool logIn(string userid, string password, string ip)
        {
            ClearError();
            try
            {
                string col = UseHashMD5Unicode ? "pwdmd5" : "pwd";
                object pk = Scalar("SELECT sys_pk FROM tuser WHERE userid=@u AND " + col + "=@h AND IFNULL(locked,0)=0 AND IFNULL(sys_deleted,0)=0 LIMIT 1",
                    "u", userid, "h", Hash(password));
                if (pk == null) return false;
                string token = Guid.NewGuid().ToString("N");
                DateTime now = DateTime.Now;
                Exec("INSERT INTO sys_session (sys_guid,sys_dtcreated,sys_timestamp,sys_recver,sys_deleted,sys_lock,iuser,clientinfo) VALUES (@g,@d,@d,0,0,0,@u,@ip)",
                    "g", token, "d", now, "u", Convert.ToInt32(pk), "ip", ip ?? "");
                SetSession(token, (int)LastInsertId(), now);
                return true;
            }
            catch (Exception e) { SetError(e); return false; }
        }

        /// <summary>
        /// Takes up an open session by its id (the token); returns its user's userid, or null when
        /// the session does not exist or was closed.
        /// </summary>
        public string logIn(string IdSession)
        {
            ClearError();
            try
            {
                DataTable t = Table("SELECT s.sys_pk, s.sys_dtcreated, u.userid FROM sys_session s INNER JOIN tuser u ON u.sys_pk=s.iuser WHERE s.sys_guid=@g AND IFNULL(s.sys_deleted,0)=0",
                    "g", IdSession);
                if (t.Rows.Count < 1) return null;
                SetSession(IdSession, Convert.ToInt32(t.Rows[0]["sys_pk"]), Convert.ToDateTime(t.Rows[0]["sys_dtcreated"]));
                Exec("UPDATE sys_session SET sys_timestamp=NOW() WHERE sys_pk=@k", "k", session.TokenKey);
                return t.Rows[0]["userid"].ToString();
            }
            catch (Exception e) { SetError(e); return null; }
        }

        private void SetSession(string token, int key, DateTime login)
        {
            session.Token = token;
            session.TokenKey = key;
            session.LogIn = login;
            session.LastPing = DateTime.Now;
            session.Close = false;
        }

        /// <summary>
        /// Marks the session row deleted and frees the locks it held.
        /// </summary>
        public bool logOut()
        {
            ClearError();
            try
            {
                if (session.TokenKey < 1 || session.Close) return false;
                Exec("UPDATE sys_session SET sys_deleted=1, sys_timestamp=NOW() WHERE sys_pk=@k", "k", session.TokenKey);
                Exec("UPDATE sys_lockinfo SET sys_active=0 WHERE sys_token=@k", "k", session.TokenKey);
                session.Close = true;
                return true;
            }
            catch (Exception e) { SetError(e); return false; }
        }

        public object getDataDefinition()
        {
            if (definition == null) definition = new Definition(this);
            return definition;
        }

        public object getDataManipulation()
        {
            if (manipulation == null) manipulation = new Manipulation(this);
            return manipulation;
        }

        public object getDataQuery()
        {
            if (query == null) query = new Query(this);
            return query;
        }

        #region commands
        /// <summary>
        /// A command in the current transaction; a parameter name without '@' gets one, a null
        /// value is sent as NULL.
        /// </summary>
        internal MySqlCommand Command(string sql, IEnumerable<KeyValuePair<string, object>> pars)
        {
            MySqlCommand cmd = new MySqlCommand(sql, cnn, trans);
            if (query != null) cmd.CommandTimeout = query.CommandTimeout;
            if (pars != null)
                foreach (KeyValuePair<string, object> kv in pars)
                {
                    string n = kv.Key.StartsWith("@") || kv.Key.StartsWith("?") ? kv.Key : "@" + kv.Key;
                    cmd.Parameters.AddWithValue(n, kv.Value ?? DBNull.Value);
                }
            return cmd;
        }

        private static List<KeyValuePair<string, object>> Pairs(object[] nv)
        {
            List<KeyValuePair<string, object>> l = new List<KeyValuePair<string, object>>();
            for (int i = 0; i + 1 < nv.Length; i += 2) l.Add(new KeyValuePair<string, object>((string)nv[i], nv[i + 1]));
            return l;
        }

        internal int Exec(string sql, params object[] nv)
        {
            using (MySqlCommand c = Command(sql, Pairs(nv))) return c.ExecuteNonQuery();
        }

        /// <summary>
        /// First column of the first row; null for no row or a NULL value.
        /// </summary>
        internal object Scalar(string sql, params object[] nv)
        {
            using (MySqlCommand c = Command(sql, Pairs(nv)))
            {
                object o = c.ExecuteScalar();
                return o == DBNull.Value ? null : o;
            }
        }

        internal DataTable Table(string sql, params object[] nv)
        {
            DataTable t = new DataTable();
            using (MySqlCommand c = Command(sql, Pairs(nv)))
            using (MySqlDataAdapter a = new MySqlDataAdapter(c))
                a.Fill(t);
            return t;
        }

        internal long LastInsertId()
        {
            return Convert.ToInt64(Scalar("SELECT LAST_INSERT_ID()"));
        }
        #endregion
    }
}
