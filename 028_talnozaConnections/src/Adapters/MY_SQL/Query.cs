using System;
using System.Collections.Generic;
using System.Data;
using MySqlConnector;
using DA = talnoza.Data.DataAccess;

namespace talnoza.Connections.Adapters.MY_SQL
{
    /// <summary>
    /// Runs the statement of the engine's SQL dictionary whose id is idcmd, or idcmd itself when
    /// the dictionary has no such id, with the @name parameters of pars (pars may be null).
    /// </summary>
    public class Query : DA.Query
    {
        private readonly Access acc;

        internal Query(Access access)
        {
            acc = access;
            CommandTimeout = 30;
        }

        public int CommandTimeout { get; set; }

        private MySqlCommand Command(string idcmd, DA.Parameters pars)
        {
            string sql = acc.Engine.SQLdictionary[idcmd] ?? idcmd;
            List<KeyValuePair<string, object>> l = new List<KeyValuePair<string, object>>();
            if (pars != null)
                foreach (KeyValuePair<string, object> kv in pars) l.Add(kv);
            return acc.Command(sql, l);
        }

        /// <summary>
        /// null for no row, a NULL value or an error.
        /// </summary>
        public object scalar(string idcmd, DA.Parameters pars)
        {
            acc.ClearError();
            try
            {
                using (MySqlCommand c = Command(idcmd, pars))
                {
                    object o = c.ExecuteScalar();
                    return o == DBNull.Value ? null : o;
                }
            }
            catch (Exception e) { acc.SetError(e); return null; }
        }

        /// <summary>
        /// An open IDataReader, which the caller closes before the next command on this access.
        /// </summary>
        public object rowset(string idcmd, DA.Parameters pars)
        {
            acc.ClearError();
            try
            {
                return Command(idcmd, pars).ExecuteReader();
            }
            catch (Exception e) { acc.SetError(e); return null; }
        }

        /// <summary>
        /// A DataSet with one table per result of the statement(s); null on error.
        /// </summary>
        public object dataset(string idcmd, DA.Parameters pars)
        {
            acc.ClearError();
            try
            {
                DataSet ds = new DataSet();
                using (MySqlCommand c = Command(idcmd, pars))
                using (MySqlDataAdapter a = new MySqlDataAdapter(c))
                    a.Fill(ds);
                return ds;
            }
            catch (Exception e) { acc.SetError(e); return null; }
        }

        public object datatable(string idcmd, DA.Parameters pars)
        {
            acc.ClearError();
            try
            {
                DataTable t = new DataTable();
                using (MySqlCommand c = Command(idcmd, pars))
                using (MySqlDataAdapter a = new MySqlDataAdapter(c))
                    a.Fill(t);
                return t;
            }
            catch (Exception e) { acc.SetError(e); return null; }
        }

        /// <summary>
        /// The rows matched by the statement(s); -1 on error.
        /// </summary>
        public int execute(string idcmd, DA.Parameters pcol)
        {
            acc.ClearError();
            try
            {
                using (MySqlCommand c = Command(idcmd, pcol)) return c.ExecuteNonQuery();
            }
            catch (Exception e) { acc.SetError(e); return -1; }
        }
    }
}
