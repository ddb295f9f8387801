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
        /// What work returns, or failed after recording its error on the access.
        /// </summary>
        private T Run<T>(T failed, Func<T> work)
        {
            acc.ClearError();
            try
            {
                return work();
            }
            catch (Exception e) { acc.SetError(e); return failed; }
        }

        private object Fill(string idcmd, DA.Parameters pars, Func<MySqlDataAdapter, object> fill)
        {
            return Run<object>(null, () =>
            {
                using (MySqlCommand c = Command(idcmd, pars))
                using (MySqlDataAdapter a = new MySqlDataAdapter(c))
                    return fill(a);
            });
        }

        /// <summary>
        /// null for no row, a NULL value or an error.
        /// </summary>
        public object scalar(string idcmd, DA.Parameters pars)
        {
            return Run<object>(null, () =>
            {
                using (MySqlCommand c = Command(idcmd, pars))
                {
                    object o = c.ExecuteScalar();
                    return o == DBNull.Value ? null : o;
                }
            });
        }

        /// <summary>
        /// An open IDataReader, which the caller closes before the next command on this access.
        /// </summary>
        public object rowset(string idcmd, DA.Parameters pars)
        {
            return Run<object>(null, () => Command(idcmd, pars).ExecuteReader());
        }

        /// <summary>
        /// A DataSet with one table per result of the statement(s); null on error.
        /// </summary>
        public object dataset(string idcmd, DA.Parameters pars)
        {
            return Fill(idcmd, pars, a => { DataSet ds = new DataSet(); a.Fill(ds); return ds; });
        }

        public object datatable(string idcmd, DA.Parameters pars)
        {
            return Fill(idcmd, pars, a => { DataTable t = new DataTable(); a.Fill(t); return t; });
        }

        /// <summary>
        /// The rows matched by the statement(s); -1 on error.
        /// </summary>
        public int execute(string idcmd, DA.Parameters pcol)
        {
            return Run(-1, () => { using (MySqlCommand c = Command(idcmd, pcol)) return c.ExecuteNonQuery(); });
        }
    }
}
