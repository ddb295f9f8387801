/*
 * Keeps accounting polizas and the balances they drive in the ccontable chart: headers in cpoliza,
 * lines in cdpoliza, folio data in foliospolizas, and cheque, transfer and comprobante documents
 * in the ut_sat tables. Most public methods first run OpenConnection, which lazily creates the
 * shared dkDataBase. They then decode kind:value keys and exchange polizas as dkl.DataTable text.
 * Applying or unapplying builds one UPDATE per line into Afectaciones and notes the touched
 * accounts in cuentas_afectadas. One transaction then runs those statements, sets the Aplicada
 * flag and rebuilds balances. Each rebuild derives every S column from SInicial and the cumulative
 * D and H movements, then sums children into parents up the icuenta chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using talnoza.API.DB;
using fastJSON;
using talnoza.Devkron;
using talnoza.SE.Admin.DB;

namespace talnoza.SE.ERP.ServiciosContabilidad
{
    /// <summary>
    /// Holds mutable state between calls: the connection, the set of affected accounts, the list of
    /// pending statements and cached account tables. Concurrent calls on one instance would share
    /// and overwrite that state. The apply and unapply paths clear and refill it on every call.
    /// </summary>
    public class ServicioPoliza : Devkron.ServicePack
    {
        #region Enums
        /// <summary>
        /// Nature of an account as stored in ccontable.tipo. RCargoYAbonoDes maps the numeric tipo
        /// through Enum.GetName and treats only the name Deudora (0) as debit-natured; any other
        /// value takes the credit-natured branch. restructurasaldocta makes the same split in SQL
        /// with tipo = 0.
        /// </summary>
        public enum Naturaleza
        {
            Deudora = 0,
            Acreedora = 1
        }
        /// <summary>
        /// Member names equal the ccontable balance column names, so
        /// Enum.GetName(typeof(SaldoPeriodo), 3) yields the column S03. AfectarSaldo and
        /// ReturnSaldos walk the declared order, 1 to 12 and then SFinal = 13, to reach every
        /// column from a period to the year end.
        /// </summary>
        public enum SaldoPeriodo
        {
            S01 = 1,
            S02 = 2,
            S03 = 3,
            S04 = 4,
            S05 = 5,
            S06 = 6,
            S07 = 7,
            S08 = 8,
            S09 = 9,
            S10 = 10,
            S11 = 11,
            S12 = 12,
            SFinal = 13
        }
        /// <summary>
        /// Maps a period number to its debit movement column name; for example, period 4 gives D04
        /// in BuildQuery and RCargoYAbonoDes. A number outside 1 to 13 has no name, so GetName
        /// returns null and the built statement carries an empty column name, which fails when
        /// executed.
        /// </summary>
        public enum DebePeriodo
        {
            D01 = 1,
            D02 = 2,
            D03 = 3,
            D04 = 4,
            D05 = 5,
            D06 = 6,
            D07 = 7,
            D08 = 8,
            D09 = 9,
            D10 = 10,
            D11 = 11,
            D12 = 12,
            DFinal = 13
        }
        /// <summary>
        /// Credit counterpart of DebePeriodo: period 7 gives H07. The apply and unapply builders
        /// post every line whose Debe is zero to these columns.
        /// </summary>
        public enum HaberPeriodo
        {
            H01 = 1,
            H02 = 2,
            H03 = 3,
            H04 = 4,
            H05 = 5,
            H06 = 6,
            H07 = 7,
            H08 = 8,
            H09 = 9,
            H10 = 10,
            H11 = 11,
            H12 = 12,
            HFinal = 13
        }

        /// <summary>
        /// Outcome codes that Aplicar stores in UltimoErrorAlAplicarPoliza. AplicarPendientes
        /// treats any value other than Ninguno as a failed poliza. ErrorAlAfectarSaldos marks a
        /// failure while the statements are built, and ErrorGeneral a failure inside the apply
        /// transaction.
        /// </summary>
        public enum ErroresAplicacionPoliza
        {
            Ninguno = 0,
            AfectaAcumulativas = 1,
            YaEstaAplicada = 2,
            YaEstaAuditada = 3,
            ErrorAlAfectarSaldos = 4,
            ErrorGeneral = 99
        }
        #endregion
        #region Variables Globales

        /// <summary>
        /// Sys_pk values of every account named by the lines of the poliza being applied or
        /// unapplied. Aplicar and Desaplicar clear the set, and AplicarMontos or DesAplicarMontos
        /// fill it. After the statements run, each entry goes to ReestructurarSaldos so that
        /// account's balances and its parent chain are rebuilt.
        /// </summary>
        private HashSet<int> cuentas_afectadas = new HashSet<int>();
        /// <summary>
        /// Small holder that serves as the value type of PadresDicc; its two members are private
        /// auto-properties.
        /// </summary>
        public class CuentaInfo
        {
            int sys_pk { get; set; }
            int naturaleza { get; set; }
        }
        /// <summary>
        /// Running debit and credit totals read by RCargoYAbonoDes. Calls with Parent false add the
        /// adjusted period values here, and calls with Parent true use ParentDebe minus ParentHaber
        /// as the balance. AplicarMontos and DesAplicarMontos reset both to zero after each line.
        /// </summary>
        public decimal ParentDebe, ParentHaber;

        /// <summary>
        /// Shared connection for every query in the class. OpenConnection builds it only while the
        /// field is null, so the Close calls elsewhere leave the same object in place.
        /// AplicarMontos and DesAplicarMontos set the field to null to force a new connection.
        /// </summary>
        private talnoza.API.DB.Devkron dkDataBase { get; set; }
        #endregion

        #region Métodos Auxiliares
        /// <summary>
        /// Builds the qualified connection name as repository/Connection@Application and drops the
        /// slash when the configured repository prefix is blank. For example, prefix r1, Connection
        /// db7 and Application erp give r1/db7@erp; a blank prefix gives db7@erp.
        /// </summary>
        public string FullQName()
        {
            string prefix = Config.var_se_cnn_repo.Trim();
            if (!string.IsNullOrWhiteSpace(prefix))
                prefix += "/";
            return prefix + Connection + "@" + Application;
        }
        /// <summary>
        /// Same layout as FullQName but with bdid in the database position, so
        /// EstablecerSaldosInicialesBD can open a second database beside the current one.
        /// </summary>
        public string fullQName(string bdid, string app = "Serie-e")
        {
            string prefix = Config.var_se_cnn_repo.Trim();
            if (!string.IsNullOrWhiteSpace(prefix))
                prefix += "/";
            return prefix + bdid + "@" + Application;
        }
        /// <summary>
        /// Application part of the qualified name, placed after the @ by FullQName and fullQName.
        /// </summary>
        public string Application
        {
            get;
            set;
        }
        /// <summary>
        /// Database identifier that FullQName places before the @; it selects which database this
        /// service works on.
        /// </summary>
        public string Connection
        {
            get;
            set;
        }
        /// <summary>
        /// Session token passed to the connection when Debug is false.
        /// </summary>
        public string Session
        {
            get;
            set;
        }
        public string uriClient { get; set; }
        public string uriServer { get; set; }
        /// <summary>
        /// When true, OpenConnection authenticates with DebugUser and DebugPWD instead of Session.
        /// The choice is made once, when the connection object is first created.
        /// </summary>
        public bool Debug { get; set; }
        public string DebugUser { get; set; }
        public string DebugPWD { get; set; }
        /// <summary>
        /// Pending UPDATE statements for the current apply or unapply, one per poliza line.
        /// AplicarMontos or DesAplicarMontos replace the list with a new one, and
        /// AffectAccounts(bool) runs the statements in order.
        /// </summary>
        List<string> Afectaciones
        {
            get;
            set;
        }
        /// <summary>
        /// In-memory copy of the whole ccontable table, loaded by ActualizarPoliza before lines are
        /// inserted. CuentaByCodigo, GetAccountData and GetParentCcontable filter this copy. They
        /// see the chart as it was at that load and return empty results while the copy is null.
        /// </summary>
        public DataTable Ccontable
        {
            get;
            set;
        }
        /// <summary>
        /// Snapshot of sys_pk, icuenta and tipo for every account, ordered by sys_pk.
        /// AplicarPoliza, DesaplicarPoliza and AplicarPendientes load it, and GetParent searches it
        /// by sys_pk.
        /// </summary>
        public DataTable PadresT
        {
            get;
            set;
        }
        public Dictionary<int, CuentaInfo> PadresDicc
        {
            get;
            set;
        }
        /// <summary>
        /// Lines of the poliza last read by AplicarMontos or DesAplicarMontos, joined with their
        /// accounts.
        /// </summary>
        public DataTable dkPoliza
        {
            get;
            set;
        }
        /// <summary>
        /// Entry guard that most methods call before touching the database. Repeated calls are
        /// cheap because nothing happens while a connection object already exists.
        /// </summary>
        private void OpenConnection()
        {
            if (dkDataBase == null)
            {
                if (Debug)
                    dkDataBase = new talnoza.API.DB.Devkron(FullQName(), DebugUser, DebugPWD);
                else
                    dkDataBase = new talnoza.API.DB.Devkron(FullQName(), Session);
            }
        }
        #endregion
        #region Métodos Publicos
        /// <summary>
        /// Returns the exchange rate of a currency as text, with commas turned into dots so the
        /// caller always sees a dot separator; for example, 17,25 becomes 17.25. When no rate is
        /// found the result is a Spanish message instead of a number, so callers must check before
        /// parsing.
        /// </summary>
        public string TipoDeCambio(string iDivisa)
        {
            Record rec = new Record("Divisa", iDivisa);
            OpenConnection();
            string tipocambio = dkDataBase.GetStr("Select TCambio from divisa where Sys_PK=@Divisa", rec);
            if (!string.IsNullOrWhiteSpace(tipocambio))
                return tipocambio.Replace(",", ".");
            else return "No se encontró el tipo de cambio";

        }
        /// <summary>
        /// Zeroes every initial balance and then rebuilds the chart. Accounts with children are
        /// first demoted to accumulative, so the rebuild sums them from their children instead of
        /// recomputing them from their own movements. Any exception becomes an Error: message;
        /// success returns a fixed text.
        /// </summary>
        public string SaldosInicialesACero()
        {
            OpenConnection();
            try
            {
                CuentasDet_a_AcumSiTieneHijos();
                string base_query = "Update ccontable set SInicial=0.00;";
                dkDataBase.Execute(base_query);
                // The S columns are stored values, not derived on read, so without this rebuild
                // they would still include the old initial balances.
                ReestructurarSaldos();
            }
            catch (Exception e)
            {
                return "Error: " + e.Message;
            }
            return "Success saldos en 0";
        }
        /// <summary>
        /// Marks as accumulative (Detalle = 0) every detail-flagged account that has at least one
        /// child, a child being any row whose ICuenta equals its sys_pk. The statement uses
        /// MySQL-style multi-table UPDATE syntax and matches rows by Codigo. It runs on the
        /// connection the caller already opened. Errors are swallowed, so callers carry on with the
        /// old flags.
        /// </summary>
        public void CuentasDet_a_AcumSiTieneHijos()
        {
            try
            {
                string qry = @"UPDATE ccontable m,(SELECT x.codigo FROM  (SELECT c.codigo, c.descripcion, ifnull(c.detalle, 0) detalle, (SELECT COUNT(h.sys_pk) FROM ccontable h WHERE h.ICuenta = c.sys_pk) hijos FROM ccontable c) x WHERE IFNULL(x.hijos, 0) > 0 AND x.detalle) z SET m.Detalle = 0 WHERE m.Codigo = z.codigo; ";
                
                dkDataBase.Execute(qry);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Connectivity probe that returns a fixed text without opening the connection.
        /// </summary>
        public string test()
        {
            return "Success metodo test";
        }
        /// <summary>
        /// Maps the internal codes used by establecerSaldoIniciales to user messages; an unknown
        /// code yields an empty message.
        /// </summary>
        private string posibleErrores(string code)
        {
            string msg = "";
            switch (code)
            {
                case "error01":
                    msg = "No existe en el destino";
                    break;
                case "error02":
                    msg = "No es una cuenta de detalle";
                    break;
                case "error03":
                    msg = "Valor de saldo no numérico";
                    break;
            }
            return msg;
        }
        /// <summary>
        /// Sets initial balances from a JSON array of objects with a cuenta and an optional saldo,
        /// such as one object with cuenta 1101 and saldo 500. With cerosOmitidos, every initial
        /// balance is zeroed first, so accounts missing from the array end at zero. The returned
        /// text has one line per rejected account; an empty string means every entry was written.
        /// </summary>
        public string EstablecerSaldosIniciales(string jsonArr, bool cerosOmitidos = false)
        {
            // The parsed value must be a JSON array at the top level whose elements are objects.
            // Anything else fails this cast, or the one in establecerSaldoIniciales, with an
            // exception that reaches the caller.
            IList<object> cuentas = (IList<object>)JSON.From(jsonArr);
            // Zeroing runs before OpenConnection here; that works because SaldosInicialesACero
            // opens the connection itself.
            if (cerosOmitidos)
                SaldosInicialesACero();
            OpenConnection();
            return establecerSaldoIniciales(cuentas);
        }
        /// <summary>
        /// Writes each entry's balance into SInicial when the code exists and belongs to a detail
        /// account. Otherwise it appends an error line such as " 1101 : No es una cuenta de
        /// detalle" followed by a newline. Balances are stored one at a time, and the whole chart
        /// is rebuilt once at the end, so parents reflect all the changes together.
        /// </summary>
        private string establecerSaldoIniciales(IList<object> cuentas)
        {
            string errormsg = "";
            for (var i = 0; i < cuentas.Count; i++)
            {
                IDictionary<string, object> el = (IDictionary<string, object>)cuentas[i];
                // The same parameter bag carries code for both the lookup and the update, and
                // later also receives saldo and tipo.
                Record rec = new Record("code", el["cuenta"]);
                Record detalleRec = dkDataBase.GetRecord("Select sys_pk,detalle,ifnull(icuenta,0)icuenta,tipo from ccontable where codigo=@code", rec);
                if (detalleRec == null)
                {
                    errormsg += " " + el["cuenta"].ToString() + " : " + posibleErrores("error01") + "\n";
                    continue;
                }
                else
                {
                    decimal saldo = 0;
                    // An entry without saldo keeps the default of 0, so its account is set to zero
                    // rather than skipped.
                    if (el.ContainsKey("saldo"))
                        if (!decimal.TryParse(el["saldo"].ToString(), out saldo))
                        {
                            errormsg += " " + el["cuenta"].ToString() + " : " + posibleErrores("error03") + "\n";
                            continue;
                        }
                    rec.Add("saldo", Convert.ToDecimal(saldo));
                    rec.Add("tipo", Convert.ToInt32(detalleRec["tipo"]));
                    // Only detail accounts take a direct initial balance; accumulative ones get
                    // theirs as the sum of their children during the rebuild.
                    if (Convert.ToInt32(detalleRec["detalle"]) == 0)
                    {
                        errormsg += " " + el["cuenta"].ToString() + " : " + posibleErrores("error02") + "\n";
                    }
                    else
                        dkDataBase.Execute("update ccontable set SInicial=@saldo where codigo=@code", rec);
                }
            }

            // The rebuild runs even when every entry was rejected, recomputing the whole chart
            // from the stored values.
            ReestructurarSaldos();
            return errormsg;
        }
        /// <summary>
        /// Copies initial balances from another database into this one, matching accounts by
        /// codigo. The source rows are read with the aliases saldo and cuenta so they can pass
        /// through establecerSaldoIniciales, which applies the same existence, numeric and detail
        /// checks as the JSON path.
        /// </summary>
        public string EstablecerSaldosInicialesBD(string bdid, bool cerosOmitidos = false)
        {
            //establecer connection string
            string cnn = fullQName(bdid, "");
            // Separate Base connection for the source database, closed right after the read; the
            // target keeps using dkDataBase.
            Base copydb = new Base();
            copydb.Open(cnn);
            // Zeroing affects the target database, before the source's values replace its own.
            if (cerosOmitidos)
                SaldosInicialesACero();
            OpenConnection();
            string query = "select SInicial as saldo,codigo as cuenta from ccontable";
            //read from destiation db the data for update the saldos
            IList<object> cuentas = (List<object>)(object)copydb.GetList(query, null);
            copydb.Close();

            return establecerSaldoIniciales(cuentas);
        }
        /// <summary>
        /// Method that recalculates the accounts ONLY from the top, implement recursion in a loop so
        /// the update is slightly faster, saves a significant number of queries
        /// </summary>
        public void ReestructurarSaldos()
        {
            // Passing 0 removes the sys_pk filter, so every accumulative account is zeroed and
            // every detail account and parent chain is recomputed.
            ReestructurarSaldos(0);
        }
        /// <summary>
        /// Rebuilds one account and its ancestors; the private overload decides what happens for
        /// detail and accumulative ids.
        /// </summary>
        public string ReestructurarSaldosCuenta(int sys_pk)
        {
            return ReestructurarSaldos(sys_pk);
        }
        /// <summary>
        /// Core rebuild. It zeroes accumulative rows, recomputes each detail row's S columns from
        /// its own SInicial and movements, then hands each distinct parent id to actualizarpadre to
        /// sum children upward. With an id, both statements gain a sys_pk filter. A detail id is
        /// then recomputed and its chain rebuilt, with nothing zeroed. For example, detail 57 with
        /// parent 12 recomputes row 57, sums 12's children into 12, and climbs from there.
        /// </summary>
        private string ReestructurarSaldos(int sys_pk = 0)
        {
            OpenConnection();
            string query = "SELECT codigo,sys_pk,ifnull(icuenta,0)icuenta,ifnull(SInicial,0)SInicial FROM ccontable cc where detalle=1";
            // actualizarpadre overwrites accumulative rows with sums, so zeroing them first means
            // an accumulative row that no detail account reaches ends at zero rather than keeping
            // old figures.
            string updatequery = "Update ccontable set SInicial=0.00,S01=0.00,S02=0.00,S03=0.00,S04=0.00,S05=0.00,S06=0.00,S07=0.00,S08=0.00,S09=0.00,S10=0.00,S11=0.00,S12=0.00,SFinal=0.00,H01=0.00,H02=0.00,H03=0.00,H04=0.00,H05=0.00,H06=0.00,H07=0.00,H08=0.00,H09=0.00,H10=0.00,H11=0.00,H12=0.00,HFinal=0.00,D01=0.00,D02=0.00,D03=0.00,D04=0.00,D05=0.00,D06=0.00,D07=0.00,D08=0.00,D09=0.00,D10=0.00,D11=0.00,D12=0.00,DFinal=0.00 where detalle=0 ";
            if (sys_pk != 0)
            {
                query += " and sys_pk=" + sys_pk.ToString();
                updatequery += " and sys_pk=" + sys_pk.ToString();
            }

            dkDataBase.Execute(updatequery);
            DataTable tabla = dkDataBase.GetTable(query, null);
            // A null result is treated as an empty table, so nothing is recomputed and no parent
            // is visited.
            if (tabla == null)
                tabla = new DataTable();
            HashSet<int> padres = new HashSet<int>();
            for (var i = 0; i < tabla.Rows.Count; i++)
            {
                DataRow r = tabla.Rows[i];
                restructurasaldocta(r["codigo"].ToString(), Convert.ToDecimal(r["SInicial"].ToString()));
                // Root accounts report icuenta 0 through the ifnull, so 0 may enter the set.
                // actualizarpadre(0) then writes only to a row whose sys_pk is 0, if one exists,
                // and its recursion stops there.
                int icuenta = Convert.ToInt32(r["icuenta"]);
                if (!padres.Contains(icuenta))
                    padres.Add(icuenta);
            }

            // Each distinct parent climbs to the root separately, so a shared ancestor is
            // recomputed once per distinct parent below it. The result is the same; only the
            // number of statements grows.
            foreach (var idp in padres)
            {
                actualizarpadre(idp);
            }
            return "Completado";
        }
        /// <summary>
        /// Rebuilds one accumulative account and then its ancestors. The children's sums are
        /// written into the row. The row's S columns are then recomputed from its summed SInicial,
        /// D and H using its own tipo, which replaces the summed S values. For example, children
        /// with SInicial 100 and 20, D01 50 and H01 10 give the parent SInicial 120, D01 50 and H01
        /// 10; a tipo 0 parent then gets S01 = 120 + 50 - 10 = 160.
        /// </summary>
        private void actualizarpadre(int sys_pk)
        {

            Record pivot = sumarDeHijos(sys_pk);

            // pivot is null only when the sum query throws; the row then keeps its values but is
            // still recomputed.
            if (pivot != null)
                updatepadre(sys_pk, pivot);
            DataTable padrets = GeTDataFather(sys_pk);
            HashSet<int> padres = new HashSet<int>();
            for (var i = 0; i < padrets.Rows.Count; i++)
            {
                restructurasaldocta(padrets.Rows[i]["codigo"].ToString(), Convert.ToDecimal(padrets.Rows[i]["SInicial"]));
                padres.Add(Convert.ToInt32(padrets.Rows[i]["icuenta"]));
            }
            // The row read back has a single icuenta, so this set holds one id and the climb
            // continues along one chain until that id is 0.
            foreach (var paidre in padres)
                if (paidre != 0)
                    actualizarpadre(paidre);
        }
        /// <summary>
        /// Writes a summed record into one row by sys_pk. The record must hold every named
        /// parameter, which the SELECT in sumarDeHijos provides under the same aliases.
        /// </summary>
        private void updatepadre(int sys_pk, Record rec)
        {
            string updatequery = "Update ccontable set SInicial=@SInicial,S01=@S01,S02=@S02,S03=@S03,S04=@S04,S05=@S05,S06=@S06,S07=@S07,S08=@S08,S09=@S09,S10=@S10,S11=@S11,S12=@S12,SFinal=@SFinal,H01=@H01,H02=@H02,H03=@H03,H04=@H04,H05=@H05,H06=@H06,H07=@H07,H08=@H08,H09=@H09,H10=@H10,H11=@H11,H12=@H12,HFinal=@HFinal,D01=@D01,D02=@D02,D03=@D03,D04=@D04,D05=@D05,D06=@D06,D07=@D07,D08=@D08,D09=@D09,D10=@D10,D11=@D11,D12=@D12,DFinal=@DFinal where sys_pk=" + sys_pk.ToString();
            dkDataBase.Execute(updatequery, rec);

        }
        /// <summary>
        /// Reads one account's codigo, SInicial and icuenta, with nulls turned into 0; query errors
        /// are swallowed and leave the initial empty table.
        /// </summary>
        private DataTable GeTDataFather(int sys_pk)
        {
            DataTable ret = new DataTable();
            Record rec = new Record("sys_pk", sys_pk);
            string query = "select codigo,sys_pk,ifnull(SInicial,0)SInicial,ifnull(icuenta,0)icuenta from ccontable where sys_pk=@sys_pk";
            try
            {
                ret = dkDataBase.GetTable(query, rec);

            }
            catch (Exception)
            {

            }
            return ret;
        }
        /// <summary>
        /// Single-row sum of every balance, movement and P column over the direct children of
        /// sys_pk, counting each null as 0. Grandchildren are not read here; they reach this level
        /// because actualizarpadre processes the tree from the bottom up. Errors yield null.
        /// </summary>
        private Record sumarDeHijos(int sys_pk)
        {
            try
            {
                Record rec = new Record("icuenta", sys_pk);
                string query = @"SELECT sum(ifnull(cc.SInicial,0)) SInicial,sum(ifnull(cc.SFinal,0)) SFinal,sum(ifnull(cc.HFinal,0)) HFinal,sum(ifnull(cc.DFinal,0)) DFinal,sum(ifnull(D01, 0)) D01 , sum(ifnull(D02, 0)) D02 , sum(ifnull(D03, 0)) D03, sum(ifnull(D04, 0)) D04, sum(ifnull(D05, 0)) D05,sum(ifnull(D06, 0)) D06, sum(ifnull(D07, 0)) D07 ,sum(ifnull(D08, 0)) D08, sum(ifnull(D09, 0)) D09, sum(ifnull(D10, 0)) D10, sum(ifnull(D11, 0)) D11 , sum(ifnull(D12, 0)) D12,sum(ifnull(H01, 0)) H01,sum(ifnull(H02, 0)) H02,sum(ifnull(H03, 0)) H03,sum(ifnull(H04, 0)) H04, sum(ifnull(H05, 0)) H05,sum(ifnull(H06, 0)) H06, sum(ifnull(H07, 0)) H07,sum(ifnull(H08, 0)) H08,sum(ifnull(H09, 0)) H09, sum(ifnull(H10, 0)) H10, sum(ifnull(H11, 0)) H11, sum(ifnull(H12, 0)) H12, sum(ifnull(S01, 0)) S01 ,sum(ifnull(S02, 0)) S02,sum(ifnull(S03, 0)) S03,sum(ifnull(S04, 0)) S04,sum(ifnull(S05, 0)) S05,sum(ifnull(S06, 0))S06 ,sum(ifnull(S07, 0)) S07,sum(ifnull(S08, 0)) S08,sum(ifnull(S09, 0))S09 ,sum(ifnull(S10, 0))S10, sum(ifnull(S11, 0)) S11,sum(ifnull(S12, 0)) S12, sum(ifnull(P01, 0)) P01,sum(ifnull(P02, 0)) P02, sum(ifnull(P03, 0)) P03,sum(ifnull(P04, 0)) P04,sum(ifnull(P05, 0)) P05,sum(ifnull(P06, 0)) P06,sum(ifnull(P07, 0)) P07,sum(ifnull(P08, 0)) P08 ,sum(ifnull(P09, 0)) P09,sum(ifnull(P10, 0)) P10,sum(ifnull(P11, 0)) P11,sum(ifnull(P12, 0)) P12 FROM ccontable cc where cc.ICuenta = @icuenta";

                return dkDataBase.GetRecord(query, rec);

            }
            catch (Exception)
            {
                return null;
            }
        }
        private void restructurasaldocta(string codigo = "", decimal sinicial = 0)
        {
            Record rec = new Record();
            // The initial balance comes from the caller rather than from the row's SInicial
            // column, so callers pass the value they just read.
            rec.Add("si", sinicial);
            if (codigo != "")
                rec.Add("code", codigo);
            string query = @"UPDATE ccontable SET
                      s01 = @si + if (tipo = 0, (d01) - (h01), (h01) - (d01)), 
                      s02 = @si + if (tipo = 0, (d01 + d02) - (h01 + h02),(h01 + h02) - (d01 + d02)), 
                      s03 = @si + if (tipo = 0, 
                        (d01 + d02 + d03) - (h01 + h02 + h03), (h01 + h02 + h03) - (d01 + d02 + d03)), 
                      s04 = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04) - (h01 + h02 + h03 + h04), 
                        (h01 + h02 + h03 + h04) - (d01 + d02 + d03 + d04)), 
                      s05 = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04 + d05) - (h01 + h02 + h03 + h04 + h05), 
                        (h01 + h02 + h03 + h04 + h05) - (d01 + d02 + d03 + d04 + d05)), 
                      s06 = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04 + d05 + d06) - (h01 + h02 + h03 + h04 + h05 + h06), 
                        (h01 + h02 + h03 + h04 + h05 + h06) - (d01 + d02 + d03 + d04 + d05 + d06)), 
                      s07 = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07) - (h01 + h02 + h03 + h04 + h05 + h06 + h07), 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07) - (d01 + d02 + d03 + d04 + d05 + d06 + d07)), 
                      s08 = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08) - 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08), 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08) - 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08)), 
                      s09 = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09) - 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09), 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09) - 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09)), 
                      s10 = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09 + d10) - 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09 + h10), 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09 + h10) - 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09 + d10)), 
                      s11 = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09 + d10 + d11) - 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09 + h10 + h11), 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09 + h10 + h11) - 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09 + d10 + d11)), 
                      s12 = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09 + d10 + d11 + d12) - 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09 + h10 + h11 + h12), 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09 + h10 + h11 + h12) - 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09 + d10 + d11 + d12)), 
                      sfinal = @si + if (tipo = 0, 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09 + d10 + d11 + d12 + dfinal) - 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09 + h10 + h11 + h12 + hfinal), 
                        (h01 + h02 + h03 + h04 + h05 + h06 + h07 + h08 + h09 + h10 + h11 + h12 + hfinal) - 
                        (d01 + d02 + d03 + d04 + d05 + d06 + d07 + d08 + d09 + d10 + d11 + d12 + dfinal))
                        ";
            // Without a code there is no WHERE clause, and every row gets the same @si.
            if (codigo != "")
                query += " where codigo=@code";
            dkDataBase.Execute(query, rec);
        }
        private void establecerSaldosInicialesPadres(Record rec, int firstsyspk)
        {

            rec.Add("sys_pk", firstsyspk);
            Record icuentarec = dkDataBase.GetRecord("Select ifnull(icuenta,0)icuenta,codigo from ccontable where sys_pk=@sys_pk", rec);
            if (icuentarec == null)
                return;
            if (rec.ContainsKey("code"))
                rec.Remove("code");
            rec.Add("code", icuentarec["codigo"].ToString());

            firstsyspk = Convert.ToInt32(icuentarec["icuenta"]);
            dkDataBase.Execute("update ccontable set SInicial=@saldo where sys_pk=@sys_pk", rec);
            ReestructurarSaldos(firstsyspk);
            if (firstsyspk == 0)
                return;
            // sys_pk is removed so the recursive call can add it again for the next account.
            rec.Remove("sys_pk");
            if (firstsyspk != 0)
                establecerSaldosInicialesPadres(rec, firstsyspk);
        }
        /// <summary>
        /// Clears SInicial and every S, H and D column in every row and leaves the P columns
        /// untouched. No rebuild follows, so the whole chart simply reads zero afterwards.
        /// </summary>
        public void SaldosEnCeros()
        {
            OpenConnection();
            string query = "Update ccontable set SInicial=0.00,S01=0.00,S02=0.00,S03=0.00,S04=0.00,S05=0.00,S06=0.00,S07=0.00,S08=0.00,S09=0.00,S10=0.00,S11=0.00,S12=0.00,SFinal=0.00,H01=0.00,H02=0.00,H03=0.00,H04=0.00,H05=0.00,H06=0.00,H07=0.00,H08=0.00,H09=0.00,H10=0.00,H11=0.00,H12=0.00,HFinal=0.00,D01=0.00,D02=0.00,D03=0.00,D04=0.00,D05=0.00,D06=0.00,D07=0.00,D08=0.00,D09=0.00,D10=0.00,D11=0.00,D12=0.00,DFinal=0.00;";
            dkDataBase.Execute(query);
        }

        /// <summary>
        /// Maps 1 to 12 onto S01 to S12; any other number, including 13, gives an empty string.
        /// </summary>
        private string getKeySaldo(int periodo)
        {
            string key = "";
            switch (periodo)
            {
                case 1:
                    key = "S01";
                    break;
                case 2:
                    key = "S02";
                    break;
                case 3:
                    key = "S03";
                    break;
                case 4:
                    key = "S04";
                    break;
                case 5:
                    key = "S05";
                    break;
                case 6:
                    key = "S06";
                    break;
                case 7:
                    key = "S07";
                    break;
                case 8:
                    key = "S08";
                    break;
                case 9:
                    key = "S09";
                    break;
                case 10:
                    key = "S10";
                    break;
                case 11:
                    key = "S11";
                    break;
                case 12:
                    key = "S12";
                    break;
            }

            return key;
        }
        /// <summary>
        /// Reads a poliza with all its lines for a key kind:value, where kind is guid, ref or
        /// sys_pk, e.g. sys_pk:42. With Encoded, the key arrives and the result leaves as Base64 of
        /// UTF-8 text. Each line row carries its account code, its description and a DetalleSAT
        /// column from GetDetalleSAT. A blank key, an unknown kind, a key without a value or any
        /// exception returns an empty string.
        /// </summary>
        public string ObtenerPoliza(string Key, bool Encoded)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Key))
                {
                    if (Encoded)
                        Key = Encoding.UTF8.GetString(Convert.FromBase64String(Key));
                    DataTable Poliza = new DataTable();
                    dkl.DataTable tPoliza = new dkl.DataTable();
                    Record rec = new Record();
                    // A key without ':' yields a single element, so reading the value below throws
                    // and the catch returns an empty string.
                    string[] guid = Key.Split(':');
                    OpenConnection();
                    switch (guid[0])
                    {
                        case "guid":
                            rec.Add("guid", guid[1]);
                            // Header amounts are aliased DebeP and HaberP so the line's own Debe
                            // and Haber from cd.* keep their names. The constant NULL column named
                            // Departamento is the column TableToRecord reads when rows come back
                            // to ActualizarPoliza. GetDetalleSAT expects the line's GUID from cd.*
                            // under the name Sys_GUID1, next to cp.Sys_GUID.
                            Poliza = dkDataBase.GetTable(@"SELECT cp.Sys_GUID, cp.Concepto,
cp.Debe as DebeP,
cp.Haber as HaberP,
cp.Fecha, cp.Notas,
cp.Periodo, cp.Referencia,
cp.Tipo, cp.Aplicada,
cp.Auditada, cd.*,
cc.Descripcion,
cc.Codigo AS NumeroCuenta,
NULL
'Departamento'
FROM cpoliza cp
INNER JOIN cdpoliza cd
ON cp.sys_pk = cd.Fk_CPoliza_Detalle
LEFT JOIN foliospolizas fp
ON cd.sys_pk = fp.fk_poliza
INNER JOIN ccontable cc
ON cd.iCuenta = cc.Sys_PK
WHERE cp.Sys_GUID = @guid;", rec);
                            Poliza = GetDetalleSAT(Poliza);
                            // The connection is closed once the lines and documents are read; the
                            // serialization below does not need it.
                            dkDataBase.Close();
                            if (Poliza == null) return "";
                            break;
                        case "ref":
                            rec.Add("ref", guid[1]);
                            Poliza = dkDataBase.GetTable(@"SELECT cp.Sys_GUID, cp.Concepto,
cp.Debe as DebeP,
cp.Haber as HaberP,
cp.Fecha, cp.Notas,
cp.Periodo, cp.Referencia,
cp.Tipo, cp.Aplicada,
cp.Auditada, cd.*,
cc.Descripcion,
cc.Codigo AS NumeroCuenta,
NULL
'Departamento'
FROM cpoliza cp
INNER JOIN cdpoliza cd
ON cp.sys_pk = cd.Fk_CPoliza_Detalle
LEFT JOIN foliospolizas fp
ON cd.sys_pk = fp.fk_poliza
INNER JOIN ccontable cc
ON cd.iCuenta = cc.Sys_PK
WHERE cp.Referencia = @ref;", rec);
                            Poliza = GetDetalleSAT(Poliza);
                            dkDataBase.Close();
                            if (Poliza == null) return "";
                            break;
                        case "sys_pk":
                            rec.Add("sys_pk", guid[1]);
                            Poliza = dkDataBase.GetTable(@"SELECT cp.Sys_GUID, cp.Concepto,
cp.Debe as DebeP,
cp.Haber as HaberP,
cp.Fecha, cp.Notas,
cp.Periodo, cp.Referencia,
cp.Tipo, cp.Aplicada,
cp.Auditada, cd.*,
cc.Descripcion,
cc.Codigo AS NumeroCuenta,
NULL
'Departamento'
FROM cpoliza cp
INNER JOIN cdpoliza cd
ON cp.sys_pk = cd.Fk_CPoliza_Detalle 
LEFT JOIN foliospolizas fp
ON cd.sys_pk = fp.fk_poliza
INNER JOIN ccontable cc
ON cd.iCuenta = cc.Sys_PK 
WHERE cp.Sys_PK = @sys_pk;", rec);
                            Poliza = GetDetalleSAT(Poliza);
                            dkDataBase.Close();
                            if (Poliza == null) return "";
                            break;
                        // Unknown kinds close the connection and return an empty string without
                        // querying.
                        default:
                            dkDataBase.Close();
                            return "";
                    }
                    // Round-trips the result through the dkl serializer, so the returned text
                    // comes from the same serializer whose FromString ActualizarPoliza uses.
                    tPoliza.FromString(dkl.DataTable.ToString(Poliza));
                    if (Encoded)
                        return Convert.ToBase64String(Encoding.UTF8.GetBytes(tPoliza.ToString()));
                    else return tPoliza.ToString();
                }
                // Reached only for a blank key.
                dkDataBase.Close();
                return "";
            }
            catch (Exception)
            {
                dkDataBase.Close();
                return "";
            }
        }
        /// <summary>
        /// Saves a poliza sent as dkl.DataTable text. Its Properties carry the header (GUID,
        /// Referencia, Concepto, Fecha, Tipo, Debe, Haber, Periodo, Notas, flags and folio fields)
        /// and its rows carry the lines. CheckState decides the action: 0 inserts, 1 deletes the
        /// stored poliza and inserts the new one, and 2 or 3 refuse because the poliza is applied
        /// or audited. Blank data returns ?, and any exception returns its message.
        /// </summary>
        public string ActualizarPoliza(string Data, bool Encoded)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Data))
                {
                    string Poliza_Sys_pk = "";
                    if (Encoded)
                        Data = Encoding.UTF8.GetString(Convert.FromBase64String(Data));
                    Record rec = new Record();
                    DataTable Poliza = new DataTable();
                    dkl.DataTable dkTable = new dkl.DataTable();
                    dkTable.FromString(Data);
                    rec = PropertyToRecordCPoliza(rec, dkTable);
                    Record Plcs = new Record();
                    OpenConnection();
                    // The chart must be loaded before InsertDetalles, because TableToRecord
                    // resolves each line's NumeroCuenta through CuentaByCodigo against this copy.
                    Ccontable = dkDataBase.GetTable("Select * from ccontable");
                    int currentState = CheckState(rec);
                    switch (currentState)
                    {
                        case 0:
                            // The header goes first because its new sys_pk links the folio row and
                            // every line.
                            Poliza_Sys_pk = InsertCpoliza(rec);
                            InsertFolios(dkTable, Poliza_Sys_pk);
                            InsertDetalles(dkTable, Poliza_Sys_pk);
                            return "Se guardó la póliza exitosamente";
                        case 1:
                            // The header keeps its Sys_GUID, so guid keys still find it. It does
                            // get a new sys_pk and its lines get new GUIDs, so sys_pk keys and
                            // line GUIDs held by callers no longer match.
                            DeletePoliza(rec["Sys_GUID"].ToString());
                            Poliza_Sys_pk = InsertCpoliza(rec);
                            InsertFolios(dkTable, Poliza_Sys_pk);
                            InsertDetalles(dkTable, Poliza_Sys_pk);
                            return "Se actualizó la póliza exitosamente";
                        case 2:
                            return "No se puede actualizar una póliza que ya ha sido aplicada previamente, debe desaplicarla antes.";
                        case 3:
                            return "No se puede actualizar una póliza que ya ha sido auditada previamente, debe desauditarla antes.";
                    }
                }
            }
            catch (Exception e)
            {
                return "Ocurrió un error: " + e.Message;
            }
            // Returned for blank data and for any state code without a case.
            return "?";
        }
        /// <summary>
        /// Deletes a poliza found by a kind:value key, refusing audited or applied polizas with
        /// false. Each line is deleted in its own transaction, followed by its SAT documents; only
        /// then are the folio row and the header removed together. A failure partway returns false,
        /// with the earlier lines already gone.
        /// </summary>
        public bool EliminarPoliza(string Key, bool Encoded)
        {
            bool retorno = false;
            bool aplicada = false;
            bool auditada = false;
            if (!string.IsNullOrWhiteSpace(Key))
            {
                if (Encoded)
                    Key = Encoding.UTF8.GetString(Convert.FromBase64String(Key));
                Record rec = new Record();
                DataTable Poliza_Detalles = new DataTable();
                OpenConnection();
                // PolizaExist returns a record whose Poliza_Sys_PK parameter feeds the checks and
                // deletes below.
                rec = PolizaExist(Key);
                if (rec != null)
                {
                    auditada = dkDataBase.GetBool("Select Auditada from cpoliza where sys_pk=@Poliza_Sys_PK", rec);
                    if (auditada)
                        return false;//no se puede eliminar la póliza por que ya está auditada, para poderla eliminar habría que desauditarla primero.
                    aplicada = dkDataBase.GetBool("Select Aplicada from cpoliza where sys_pk=@Poliza_Sys_PK", rec);
                    if (aplicada)
                        return false;//no se puede eliminar la póliza por que ya está aplicada, para poderla eliminar habría que desaplicarla primero.
                    Poliza_Detalles = dkDataBase.GetTable("Select * from cdpoliza where FK_CPoliza_Detalle=@Poliza_Sys_PK", rec);
                }
                else
                    return false;
                if (Poliza_Detalles != null)
                {
                    foreach (DataRow dr in Poliza_Detalles.Rows)
                    {
                        // The line GUID is rebuilt in its stored form, without dashes and in upper
                        // case, before being used as a guid key.
                        retorno = EliminarDetallePoliza("guid:" + dr["Sys_GUID"].ToString().Replace("-", "").ToUpper());
                        if (!retorno)
                            return false;
                        // SAT rows are removed by the line's sys_pk, which was read before the
                        // line was deleted.
                        bool SAT = EliminarDetallesSAT(dr["Sys_PK"].ToString());
                    }
                }
                try
                {
                    // The folio row and the header are deleted in one transaction, so both
                    // disappear or neither does.
                    dkDataBase.BeginTrans();
                    dkDataBase.Delete("foliospolizas", "fk_poliza=@Poliza_Sys_PK", rec);
                    dkDataBase.Delete("cpoliza", "Sys_PK=@Poliza_Sys_PK", rec);
                    dkDataBase.Commit();
                    dkDataBase.Close();
                    return true;
                }
                catch
                {
                    dkDataBase.RollBack();
                    dkDataBase.Close();
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Applies one poliza. It refreshes the parent snapshot, resolves the key to the header's
        /// Sys_GUID through Existe, and delegates to Aplicar, which closes the connection on its
        /// refusal and failure paths.
        /// </summary>
        public string AplicarPoliza(string Key)
        {
            OpenConnection();
            // PadresT is reloaded on every call, so parent lookups see the chart as it is now.
            PadresT = dkDataBase.GetTable(@"Select sys_pk, icuenta, tipo from ccontable order by sys_pk asc;");
            string idpoliza = Existe(Key);
            if (!string.IsNullOrWhiteSpace(idpoliza) && idpoliza != "No existe")
            {
                string retorno = Aplicar(idpoliza, false);
                return retorno;
            }
            else
            {
                dkDataBase.Close();
                return "La póliza no existe";
            }
        }
        /// <summary>
        /// Reverses an applied poliza the same way, through Existe and Desaplicar, after refreshing
        /// PadresT.
        /// </summary>
        public string DesaplicarPoliza(string Key)
        {
            Record rec = new Record();
            OpenConnection();
            PadresT = dkDataBase.GetTable(@"Select sys_pk, icuenta, tipo from ccontable order by sys_pk asc;");
            string idpoliza = Existe(Key);
            if (!string.IsNullOrWhiteSpace(idpoliza) && idpoliza != "No existe")
            {
                string retorno = Desaplicar(idpoliza);
                return retorno;
            }
            else
            {
                dkDataBase.Close();
                return "La póliza no existe";
            }
        }
        /// <summary>
        /// Marks a poliza as audited through Auditar. Only the Auditada flag changes; no account
        /// figure does.
        /// </summary>
        public string AuditarPoliza(string Key)
        {
            Record rec = new Record();
            OpenConnection();
            string idpoliza = Existe(Key);
            if (!string.IsNullOrWhiteSpace(idpoliza) && idpoliza != "No existe")
            {
                string retorno = Auditar(idpoliza, rec);
                return retorno;
            }
            else
            {
                dkDataBase.Close();
                return "La póliza no existe";
            }
        }
        /// <summary>
        /// Clears the Auditada flag through Desauditar; balances are untouched.
        /// </summary>
        public string DesauditarPoliza(string Key)
        {
            Record rec = new Record();
            OpenConnection();
            string idpoliza = Existe(Key);
            if (!string.IsNullOrWhiteSpace(idpoliza) && idpoliza != "No existe")
            {
                string retorno = Desauditar(idpoliza, rec);
                return retorno;
            }
            else
            {
                dkDataBase.Close();
                return "La póliza no existe";
            }
        }
        /// <summary>
        /// Resets the whole ledger to unapplied. It demotes parent accounts to accumulative, clears
        /// every movement, rebuilds balances from the initial ones, and marks every poliza as
        /// neither applied nor audited. The poliza list is read only to confirm the table can be
        /// read. The result is the text true, an error description, or false when the connection is
        /// closed or the list is null.
        /// </summary>
        public string DesaplicarTodo()
        {
            Record rec = new Record();
            OpenConnection();
            if (dkDataBase.IsOpen)
            {
                CuentasDet_a_AcumSiTieneHijos();
                DataTable AllPolizas = GetAllPolizas();
                if (AllPolizas != null)
                {
                    string desaplicarTodo;
                    try
                    {
                        ClearAccounts();
                        desaplicarTodo = "true";
                    }
                    catch (Exception e)
                    {
                        desaplicarTodo = "Message: " + e.Message + "\nTarget: " + e.TargetSite;
                    }
                    return desaplicarTodo;
                }
            }
            dkDataBase.Close();
            return "false";
        }
        /// <summary>
        /// Applies a comma-separated list of poliza sys_pk values, such as 12,15,20, one at a time.
        /// Aplicar runs with noclose so the shared connection survives the loop. Any outcome other
        /// than Ninguno marks the batch as partial; an exception stops the loop at once and leaves
        /// the later ids unapplied.
        /// </summary>
        public string AplicarPendientes(string Pks)
        {
            string[] PkP = Pks.Split(',');
            string retorno = "";
            bool contains = false;
            OpenConnection();
            // Accounts with children are demoted first. A line posted to such an account is then
            // refused by Aplicar's accumulative check, instead of being applied and later
            // overwritten by the parent sums.
            CuentasDet_a_AcumSiTieneHijos();

            PadresT = dkDataBase.GetTable(@"Select sys_pk, icuenta, tipo from ccontable order by sys_pk asc;");
            if (PkP.Length != 0)
            {
                foreach (string pk in PkP)
                {

                    try
                    {
                        // Only the error flag is kept between iterations; each message overwrites
                        // the previous one.
                        retorno = Aplicar(pk, true);
                        if (UltimoErrorAlAplicarPoliza != ErroresAplicacionPoliza.Ninguno)
                            contains = true;
                    }
                    catch (Exception ex)
                    {
                        return "Mensaje: " + ex.Message + " Target: " + ex.TargetSite;
                    }
                }
                dkDataBase.Close();
                if (contains)
                    return "Algunas pólizas no pudieron aplicarse, revíselas manualmente";
                else return "Se aplicaron las pólizas correctamente.";
            }
            else return "Error";
        }
        /// <summary>
        /// Runs a stored report. It loads the definition from se_repconta and lets Reporte build
        /// the result for the given period, where 0 keeps the definition's own period. It returns
        /// dkl.DataTable text with titulo and alineados properties, or an empty string when no
        /// table is produced.
        /// </summary>
        public string GenerarReporte(int ReportPk, int periodo)
        {
            OpenConnection();

            Record rec = dkDataBase.GetRecord("Select nombre, contenido, permiso, anual, debe, haber, saldoinicial, saldo, filtrodepto, saldosalineados, quitarsigno, presupuesto from se_repconta where sys_pk = @sys_pk", new Record("sys_pk", ReportPk));
            Reporte r = new Reporte(dkDataBase);
            r.AddFrom(rec);
            if (periodo != 0) r.periodo = periodo;
            DataTable query = r.BuildReportQuery();
            if (query == null)
                return "";
            else
            {
                // The ADO.NET result is re-created as a dkl table so the titulo and alineados
                // properties can travel with the rows.
                dkl.DataTable retorno = (dkl.DataTable)dkl.DataTable.CreateFromString(dkl.DataTable.ToString(query));
                retorno.Properties.Add("titulo", r.nombre ?? "");
                retorno.Properties.Add("alineados", r.saldosalineados);
                dkDataBase.Close();
                return retorno.ToString();
            }
        }
        /// <summary>
        /// Saves a report definition sent as Base64 of UTF-8 dkl.DataTable text, whose first row
        /// holds the columns. Update true rewrites the row whose sys_pk equals the record's sys_pk,
        /// so the row must carry it; false inserts a new row. Empty input returns an empty string.
        /// </summary>
        public string GuardarReporte(string Data, bool Update)
        {
            if (!string.IsNullOrEmpty(Data))
            {
                byte[] bytes = Convert.FromBase64String(Data);
                string dataDT = System.Text.Encoding.UTF8.GetString(bytes);
                dkl.DataTable DTR = new dkl.DataTable();
                DTR.FromString(dataDT);
                Record rec = Utils.RowToRecord(DTR.Rows[0]);
                OpenConnection();
                try
                {
                    if (Update)
                    {
                        dkDataBase.Update("se_repconta", rec, "sys_pk=@sys_pk", rec);
                    }
                    else
                    {
                        dkDataBase.Insert("se_repconta", rec);
                    }
                    return "Se ha guardado el reporte exitosamente.";
                }
                catch (Exception e)
                {
                    return "Ocurrió un error al guardar el reporte " + e.Message;
                }
            }
            return "";
        }
        /// <summary>
        /// Deletes a report definition by sys_pk; an id of 0 returns an empty string without
        /// deleting anything.
        /// </summary>
        public string EliminarReporte(int Sys_pk)
        {
            OpenConnection();
            if (Sys_pk != 0)
            {
                try
                {
                    dkDataBase.Delete("se_repconta", "sys_pk=@pk", new Record("pk", Sys_pk));
                    return "Se elimínó el reporte exitosamente.";
                }
                catch
                {
                    return "Ocurrió un error al intentar elimnar el reporte.";
                }
            }
            return "";
        }
        /// <summary>
        /// Checks each UUID in a comma-separated list against ut_sat_comprobante and returns
        /// dkl.DataTable text of uuid and asociada pairs. The stored uuid keeps the caller's
        /// spacing, while the lookup trims it. An empty input string returns an empty string.
        /// </summary>
        public string isPolizaAsoc(string uuids)
        {
            string[] uuidsArray = uuids.Split(',');
            OpenConnection();
            if (uuids.Length > 0)
            {
                dkl.DataTable retornarTabla = new dkl.DataTable();
                retornarTabla.Columns.Add("uuid", typeof(string));
                retornarTabla.Columns.Add("asociada", typeof(bool));
                foreach (string uuid in uuidsArray)
                {
                    bool isAsociada = false;
                    isAsociada = isAsoc(uuid);
                    retornarTabla.Rows.Add(uuid, isAsociada);
                }
                return retornarTabla.ToString();
            }
            return "";
        }
        /// <summary>
        /// Same lookup and output as ObtenerPoliza, with the same key kinds and the same Encoded
        /// handling.
        /// </summary>
        public string ObtenerPolizaReport(string Key, bool Encoded)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Key))
                {
                    if (Encoded)
                        Key = Encoding.UTF8.GetString(Convert.FromBase64String(Key));
                    DataTable Poliza = new DataTable();
                    dkl.DataTable tPoliza = new dkl.DataTable();
                    Record rec = new Record();
                    string[] guid = Key.Split(':');
                    OpenConnection();
                    switch (guid[0])
                    {
                        case "guid":
                            rec.Add("guid", guid[1]);
                            // For guid keys, Descripcion becomes the account description, RFC,
                            // UUID and amount of the line's comprobante, joined by ' | ', with the
                            // amount prefixed by $ and a space for each missing part. The LEFT
                            // JOIN gives one row per comprobante, so a line with two comprobantes
                            // appears twice and a line with none appears once.
                            Poliza = dkDataBase.GetTable(@"SELECT cp.Sys_GUID, cp.Concepto,
cp.Debe as DebeP,
cp.Haber as HaberP,
cp.Fecha, cp.Notas,
cp.Periodo, cp.Referencia,
cp.Tipo, cp.Aplicada,
cp.Auditada, cd.*,
CONCAT(cc.Descripcion , ' | ' ,
ifnull(sat.uf_RFC, ' ') , ' | ' ,
ifnull(sat.uf_uuid, ' ') , ' | $' ,
ifnull(sat.uf_monto, ' ')) 
as Descripcion ,
cc.Codigo AS NumeroCuenta,
NULL
'Departamento'
FROM cpoliza cp
INNER JOIN cdpoliza cd
ON cp.sys_pk = cd.Fk_CPoliza_Detalle
LEFT JOIN foliospolizas fp
ON cd.sys_pk = fp.fk_poliza
INNER JOIN ccontable cc
ON cd.iCuenta = cc.Sys_PK 
LEFT JOIN ut_sat_comprobante sat on sat.FK_DPoliza = cd.sys_pk
WHERE cp.Sys_GUID =  @guid;", rec);
                            Poliza = GetDetalleSAT(Poliza);
                            dkDataBase.Close();
                            if (Poliza == null) return "";
                            break;
                        case "ref":
                            rec.Add("ref", guid[1]);
                            // The ref and sys_pk branches keep the plain account description, as
                            // in ObtenerPoliza.
                            Poliza = dkDataBase.GetTable(@"SELECT cp.Sys_GUID, cp.Concepto,
cp.Debe as DebeP,
cp.Haber as HaberP,
cp.Fecha, cp.Notas,
cp.Periodo, cp.Referencia,
cp.Tipo, cp.Aplicada,
cp.Auditada, cd.*,
cc.Descripcion,
cc.Codigo AS NumeroCuenta,
NULL
'Departamento'
FROM cpoliza cp
INNER JOIN cdpoliza cd
ON cp.sys_pk = cd.Fk_CPoliza_Detalle
LEFT JOIN foliospolizas fp
ON cd.sys_pk = fp.fk_poliza
INNER JOIN ccontable cc
ON cd.iCuenta = cc.Sys_PK 
WHERE cp.Referencia = @ref;", rec);
                            Poliza = GetDetalleSAT(Poliza);
                            dkDataBase.Close();
                            if (Poliza == null) return "";
                            break;
                        case "sys_pk":
                            rec.Add("sys_pk", guid[1]);
                            Poliza = dkDataBase.GetTable(@"SELECT cp.Sys_GUID, cp.Concepto,
cp.Debe as DebeP,
cp.Haber as HaberP,
cp.Fecha, cp.Notas,
cp.Periodo, cp.Referencia,
cp.Tipo, cp.Aplicada,
cp.Auditada, cd.*,
cc.Descripcion,
cc.Codigo AS NumeroCuenta,
NULL
'Departamento'
FROM cpoliza cp
INNER JOIN cdpoliza cd
ON cp.sys_pk = cd.Fk_CPoliza_Detalle 
LEFT JOIN foliospolizas fp
ON cd.sys_pk = fp.fk_poliza
INNER JOIN ccontable cc
ON cd.iCuenta = cc.Sys_PK 
WHERE cp.Sys_PK = @sys_pk;", rec);
                            Poliza = GetDetalleSAT(Poliza);
                            dkDataBase.Close();
                            if (Poliza == null) return "";
                            break;
                        default:
                            dkDataBase.Close();
                            return "";
                    }
                    tPoliza.FromString(dkl.DataTable.ToString(Poliza));
                    if (Encoded)
                        return Convert.ToBase64String(Encoding.UTF8.GetBytes(tPoliza.ToString()));
                    else return tPoliza.ToString();
                }
                dkDataBase.Close();
                return "";
            }
            catch (Exception)
            {
                dkDataBase.Close();
                return "";
            }
        }
        /// <summary>
        /// Returns true when a comprobante row carries this UUID after trimming. It does not open a
        /// connection: with no connection object, or a closed one, it answers false.
        /// </summary>
        private bool isAsoc(string uuid)
        {
            if (dkDataBase != null)
            {
                if (dkDataBase.IsOpen)
                {
                    int sys_pk = 0;
                    sys_pk = dkDataBase.GetInt("Select sys_pk from ut_sat_comprobante where uf_uuid = @uuid;", new Record("uuid", uuid.Trim()));
                    if (sys_pk != 0)
                        return true;
                    else return false; ;
                }
            }
            return false;
        }
        /// <summary>
        /// Assigns the account code codigo to one or more rh_concepto_nomina rows. With commas in
        /// pkConcepto, such as 3,7,9, every id is updated in one transaction, so a failure rolls
        /// all of them back and returns the error message. A single id is updated without a
        /// transaction and returns true or false as text.
        /// </summary>
        public string AsignarCuentaConcepto(string codigo, string pkConcepto, bool sinAsignar)
        {
            string[] pkConceptoMuchos = { "" };
            OpenConnection();
            Record recValorAnterior = new Record("cuenta_contable", codigo);

            if (pkConcepto.Contains(','))
            {
                pkConceptoMuchos = pkConcepto.Split(',');
                try
                {
                    dkDataBase.BeginTrans();
                    if (pkConcepto == string.Empty)
                    {
                        recValorAnterior["cuenta_contable"] = DBNull.Value;
                        dkDataBase.Update("rh_concepto_nomina", recValorAnterior, "sys_pk=@pk", new Record("pk", pkConcepto));
                    }
                    else
                    {
                        foreach (string pkC in pkConceptoMuchos)
                        {
                            dkDataBase.Update("rh_concepto_nomina", recValorAnterior, "sys_pk=@pk", new Record("pk", pkC));
                        }
                    }
                    dkDataBase.Commit();
                    dkDataBase.Close();
                    return "true";
                }
                catch (Exception e)
                {
                    dkDataBase.RollBack();
                    dkDataBase.Close();
                    return e.Message;
                }
            }
            else
            {
                try
                {
                    // An empty id sets the account code to NULL, with the WHERE clause comparing
                    // sys_pk to an empty string.
                    if (pkConcepto == string.Empty)
                    {
                        recValorAnterior["cuenta_contable"] = DBNull.Value;
                        dkDataBase.Update("rh_concepto_nomina", recValorAnterior, "sys_pk=@pk", new Record("pk", pkConcepto));
                        return "true";
                    }
                    else
                    {
                        dkDataBase.Update("rh_concepto_nomina", recValorAnterior, "sys_pk=@pk", new Record("pk", pkConcepto));
                        dkDataBase.Close();
                        return "true";
                    }
                }
                catch
                {
                    dkDataBase.Close();
                    return "false";
                }
            }
        }
        #endregion

        #region Métodos Privados
        /// <summary>
        /// In one transaction, clears every monthly S, D and H value and the finals, sets SFinal to
        /// SInicial, and rebuilds balances from the initial ones. It then marks every poliza as
        /// unapplied and unaudited. A failure rolls back if a transaction is still open and is not
        /// reported to the caller.
        /// </summary>
        private void ClearAccounts()
        {
            try
            {
                dkDataBase.BeginTrans();
                string Update = "Update ccontable set S01=0.00,S02=0.00,S03=0.00,S04=0.00,S05=0.00,S06=0.00,S07=0.00,S08=0.00,S09=0.00,S10=0.00,S11=0.00,S12=0.00,SFinal=SInicial,H01=0.00,H02=0.00,H03=0.00,H04=0.00,H05=0.00,H06=0.00,H07=0.00,H08=0.00,H09=0.00,H10=0.00,H11=0.00,H12=0.00,HFinal=0.00,D01=0.00,D02=0.00,D03=0.00,D04=0.00,D05=0.00,D06=0.00,D07=0.00,D08=0.00,D09=0.00,D10=0.00,D11=0.00,D12=0.00,DFinal=0.00;";
                dkDataBase.Execute(Update);
                Update = "Update cpoliza set Aplicada=false, Auditada=false;";
                // The rebuild runs between the two updates, inside the transaction, so parents are
                // summed from the cleared children before the flags change.
                ReestructurarSaldos();
                dkDataBase.Execute(Update);
                dkDataBase.Commit();
            }
            catch
            {
                if (dkDataBase.IsTransactionInProgress)
                {
                    dkDataBase.RollBack();
                }
            }
        }
        private DataTable GetAllPolizas()
        {
            string query = "Select * from cpoliza";
            return dkDataBase.GetTable(query);
        }
        /// <summary>
        /// Removes the cheque, comprobante and transfer rows of one line inside a transaction. On
        /// failure it rolls back and closes the connection; both paths return true.
        /// </summary>
        private bool EliminarDetallesSAT(string FK_DPoliza)
        {
            Record IDDPoliza = new Record();
            IDDPoliza["FK_DPoliza"] = FK_DPoliza;
            try
            {
                dkDataBase.BeginTrans();
                dkDataBase.Delete("ut_sat_cheque", "FK_DPoliza=@FK_DPoliza", IDDPoliza);
                dkDataBase.Delete("ut_sat_comprobante", "FK_DPoliza=@FK_DPoliza", IDDPoliza);
                dkDataBase.Delete("ut_sat_spei", "FK_DPoliza=@FK_DPoliza", IDDPoliza);
                dkDataBase.Commit();
                return true;
            }
            catch
            {
                dkDataBase.RollBack();
                dkDataBase.Close();
                return true;
            }
        }
        /// <summary>
        /// Adds to each line row a DetalleSAT column holding Base64 of UTF-8 dkl.DataTable text.
        /// That table lists the line's cheques, comprobantes and transfers in the shared
        /// ReturnTableDetalles layout. Documents are found through the line's sys_pk, looked up
        /// from its Sys_GUID1 value. The collector table is replaced after each row so documents
        /// never carry over to the next line. The same table is returned.
        /// </summary>
        private DataTable GetDetalleSAT(DataTable t)
        {
            t.Columns.Add("DetalleSAT", typeof(string));
            DataTable tb = new DataTable();
            dkl.DataTable tbToReturn = new dkl.DataTable();
            tbToReturn = ReturnTableDetalles(tbToReturn);
            Record qryRec = new Record();
            string sys_pkcdpoliza = "";
            foreach (DataRow dr in t.Rows)
            {
                dr.BeginEdit();
                qryRec["Sys_GUID"] = dr["Sys_GUID1"].ToString();
                sys_pkcdpoliza = dkDataBase.GetStr("Select Sys_PK from cdpoliza where Sys_GUID = @Sys_GUID", qryRec);
                qryRec["Sys_Pkcdpoliza"] = sys_pkcdpoliza;
                #region Cheques
                // Cheques and transfers alias their own Sys_GUID as UUID, while comprobantes alias
                // theirs as uf_guid and expose uf_UUID as UUID. ImportRow brings the values into
                // the layout's same-named columns, and columns the layout lacks are not copied.
                try
                {
                    tb = dkDataBase.GetTable(@"SELECT DISTINCT 'Cheque' as tipodocumento 
, ut_sat_cheque.Sys_GUID UUID
, uf_Num Numero
, uf_Banco ClaveBanco
, b.uf_nombre Banco
, uf_CtaOri CuentaOrigen
, uf_Fecha Fecha
, uf_Monto Monto
, uf_Benef Beneficiario
, uf_RFC RFC
FROM ut_sat_cheque
INNER JOIN
ut_sat_banco b
ON ut_sat_cheque.uf_Banco = b.uf_cve
Where FK_DPoliza = @Sys_Pkcdpoliza;", qryRec);
                }
                catch
                {

                }
                if (tb != null)
                {
                    foreach (DataRow dr1 in tb.Rows)
                    {
                        tbToReturn.ImportRow(dr1);
                    }
                }
                #endregion
                #region Comprobantes
                try
                {
                    tb = dkDataBase.GetTable(@"SELECT DISTINCT 'Comprobante' as tipodocumento 
, Sys_GUID uf_guid
,uf_Monto Monto
, uf_RFC RFC
, uf_UUID UUID
FROM ut_sat_comprobante
Where FK_DPoliza = @Sys_Pkcdpoliza;", qryRec);
                }
                catch
                {

                }
                if (tb != null)
                {
                    foreach (DataRow dr2 in tb.Rows)
                    {
                        tbToReturn.ImportRow(dr2);
                    }
                }
                #endregion
                #region SPEI
                try
                {
                    tb = dkDataBase.GetTable(@"SELECT DISTINCT 
 'Transferencia' as tipodocumento 
, ut_sat_spei.Sys_GUID UUID
, uf_CtaOri CuentaOrigen
, uf_BancoOri ClaveBancoOrigen
, b.uf_nombre BancoOrigen
, uf_Fecha Fecha
, uf_Monto Monto
, uf_CtaDest CuentaDestino
, uf_BancoDest ClaveBancoDestino
, bb.uf_nombre BancoDestino
, uf_Benef Beneficiario
, uf_RFC RFC
FROM ut_sat_spei 
INNER JOIN ut_sat_banco b 
ON (ut_sat_spei.uf_BancoOri = b.uf_cve) 
INNER JOIN ut_sat_banco bb 
ON (ut_sat_spei.uf_BancoDest = bb.uf_cve)
WHERE FK_DPoliza = @Sys_Pkcdpoliza;", qryRec);
                }
                catch {

                }
                if (tb != null)
                {
                    foreach (DataRow dr3 in tb.Rows)
                    {
                        tbToReturn.ImportRow(dr3);
                    }
                }
                #endregion
                // TableDetallesToRecord decodes this same Base64-over-dkl text when the poliza is
                // saved back.
                dr["DetalleSAT"] = Convert.ToBase64String(Encoding.UTF8.GetBytes(tbToReturn.ToString()));
                tbToReturn = new dkl.DataTable();
                tbToReturn = ReturnTableDetalles(tbToReturn);
                dr.EndEdit();
            }
            return t;
        }
        /// <summary>
        /// Copies document fields between rows. UUID, RFC, Monto and Fecha are always copied, plus
        /// the cheque fields for Tipo 0 and the transfer fields for Tipo 2; any other Tipo copies
        /// only the shared four.
        /// </summary>
        private DataRow AddDetalleToRow(DataRow RowT, DataRow RowDet, int Tipo)
        {
            RowT["UUID"] = RowDet["UUID"];
            RowT["RFC"] = RowDet["RFC"];
            RowT["Monto"] = RowDet["Monto"];
            RowT["Fecha"] = RowDet["Fecha"];
            if (Tipo == 0)
            {
                RowT["tipodocumento"] = "Cheque";
                RowT["Numero"] = RowDet["Numero"];
                RowT["CuentaOrigen"] = RowDet["CuentaOrigen"];
                RowT["ClaveBanco"] = RowDet["ClaveBanco"];
                RowT["Banco"] = RowDet["Banco"];
                RowT["Beneficiario"] = RowDet["Beneficiario"];
            }
            else if (Tipo == 2)
            {
                RowT["CuentaOrigen"] = RowDet["CuentaOrigen"];
                RowT["Beneficiario"] = RowDet["Beneficiario"];
                RowT["ClaveBancoOrigen"] = RowDet["ClaveBancoOrigen"];
                RowT["BancoOrigen"] = RowDet["BancoOrigen"];
                RowT["CuentaDestino"] = RowDet["CuentaDestino"];
                RowT["ClaveBancoDestino"] = RowDet["ClaveBancoDestino"];
                RowT["BancoDestino"] = RowDet["BancoDestino"];
            }
            return RowT;
        }
        /// <summary>
        /// Adds the DetalleSAT column layout to the given table and returns that same instance.
        /// GetDetalleSAT applies it to a fresh table for every line row.
        /// </summary>
        private dkl.DataTable ReturnTableDetalles(dkl.DataTable DetallesTable)
        {
            DetallesTable.Columns.Add("uuid", typeof(string));
            DetallesTable.Columns.Add("rfc", typeof(string));
            DetallesTable.Columns.Add("monto", typeof(decimal));
            DetallesTable.Columns.Add("fecha", typeof(string));
            DetallesTable.Columns.Add("tipodocumento", typeof(string));
            DetallesTable.Columns.Add("Numero", typeof(string));
            DetallesTable.Columns.Add("CuentaOrigen", typeof(string));
            DetallesTable.Columns.Add("ClaveBanco", typeof(string));
            DetallesTable.Columns.Add("Banco", typeof(string));
            DetallesTable.Columns.Add("Beneficiario", typeof(string));
            DetallesTable.Columns.Add("ClaveBancoOrigen", typeof(string));
            DetallesTable.Columns.Add("BancoOrigen", typeof(string));
            DetallesTable.Columns.Add("CuentaDestino", typeof(string));
            DetallesTable.Columns.Add("ClaveBancoDestino", typeof(string));
            DetallesTable.Columns.Add("BancoDestino", typeof(string));
            DetallesTable.Columns.Add("uf_guid", typeof(string));
            return DetallesTable;
        }
        /// <summary>
        /// Upsert for one SAT document keyed by its Sys_GUID: it tries an insert and, if that
        /// throws, updates the row with the same Sys_GUID. It returns false only when both fail or
        /// when Tipo is not Cheque, Transferencia or Comprobante.
        /// </summary>
        private bool UpdateDetalleByTipo(Record RecDetalle, string Tipo, string UUID)
        {
            Record recUpdate = new Record();
            recUpdate.Add("UUID", RecDetalle["Sys_GUID"].ToString());
            switch (Tipo)
            {
                case "Cheque":
                    try
                    {
                        dkDataBase.Insert("ut_sat_cheque", RecDetalle);
                    }
                    catch
                    {
                        try
                        {
                            dkDataBase.Update("ut_sat_cheque", RecDetalle, "Sys_GUID=@UUID", recUpdate);
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    return true;
                case "Transferencia":
                    try
                    {
                        dkDataBase.Insert("ut_sat_spei", RecDetalle);
                    }
                    catch
                    {
                        try
                        {

                            dkDataBase.Update("ut_sat_spei", RecDetalle, "Sys_GUID=@UUID", recUpdate);
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    return true;

                case "Comprobante":
                    try
                    {
                        dkDataBase.Insert("ut_sat_comprobante", RecDetalle);
                    }
                    catch
                    {
                        try
                        {
                            dkDataBase.Update("ut_sat_comprobante", RecDetalle, "Sys_GUID=@UUID", recUpdate);
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Replaces each line's Debe and Haber with the text after the last dot; for example,
        /// 1500.25 becomes 25. A value without a dot is kept whole, because LastIndexOf returns -1
        /// and the substring starts at 0. A null table is returned as is.
        /// </summary>
        private DataTable PuntosDecimales(DataTable tPoliza)
        {
            //ESTO ES UN O TRAMPA PARA QUE SE VEAN LOS DECIMALES...
            if (tPoliza != null)
            {
                foreach (DataRow dr in tPoliza.Rows)
                {
                    string Debe = dr["Debe"].ToString();
                    string Haber = dr["Haber"].ToString();
                    dr["Debe"] = Debe.Substring(Debe.LastIndexOf('.') + 1);
                    dr["Haber"] = Haber.Substring(Haber.LastIndexOf('.') + 1);
                }
            }
            return tPoliza;
        }
        /// <summary>
        /// Maps a poliza type name to its code: Ingreso 0, Egreso 1, Diario 2. Any other text also
        /// gives 0, so it cannot be told apart from Ingreso.
        /// </summary>
        private int GetTipo(string tipo)
        {
            switch (tipo)
            {
                case "Ingreso":
                    return 0;
                case "Egreso":
                    return 1;
                case "Diario":
                    return 2;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Maps a Spanish month name to 1 through 12. The case must match exactly; anything else
        /// gives 1, so an unknown name posts to January.
        /// </summary>
        private int GetPeriodo(string periodo)
        {
            switch (periodo)
            {
                case "Enero":
                    return 1;
                case "Febrero":
                    return 2;
                case "Marzo":
                    return 3;
                case "Abril":
                    return 4;
                case "Mayo":
                    return 5;
                case "Junio":
                    return 6;
                case "Julio":
                    return 7;
                case "Agosto":
                    return 8;
                case "Septiembre":
                    return 9;
                case "Octubre":
                    return 10;
                case "Noviembre":
                    return 11;
                case "Diciembre":
                    return 12;
                default:
                    return 1;
            }
        }
        /// <summary>
        /// Deletes line rows by a kind:value key, using its own transaction for each kind. A
        /// failure rolls back, closes the connection and returns false. An unknown kind returns
        /// false without touching the database.
        /// </summary>
        private bool EliminarDetallePoliza(string key)
        {
            string[] pk = key.Split(':');
            Record rec = new Record();
            switch (pk[0])
            {
                case "guid":
                    rec.Add("guid", pk[1]);
                    try
                    {
                        dkDataBase.BeginTrans();
                        dkDataBase.Delete("cdpoliza", "Sys_GUID=@guid", rec);
                        dkDataBase.Commit();
                    }
                    catch (Exception)
                    {
                        dkDataBase.RollBack();
                        dkDataBase.Close();
                        return false;
                    }
                    return true;
                case "ref":
                    rec.Add("ref", pk[1]);
                    try
                    {
                        dkDataBase.BeginTrans();
                        dkDataBase.Delete("cdpoliza", "Referencia=@ref", rec);
                        dkDataBase.Commit();
                    }
                    catch (Exception)
                    {
                        dkDataBase.RollBack();
                        dkDataBase.Close();
                        return false;
                    }
                    return true;
                case "sys_pk":
                    rec.Add("sys_pk", pk[1]);
                    try
                    {
                        dkDataBase.BeginTrans();
                        dkDataBase.Delete("cdpoliza", "Sys_PK=@sys_pk", rec);
                        dkDataBase.Commit();
                    }
                    catch (Exception)
                    {
                        dkDataBase.RollBack();
                        dkDataBase.Close();
                        return false;
                    }
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Resolves a kind:value key to the header's Sys_GUID. It returns the text No existe when
        /// the kind is unknown, nothing matches or the query throws, and the public callers test
        /// for that text. A lookup error also closes the connection.
        /// </summary>
        private string Existe(string key)
        {
            string guidcpoliza = "";
            string[] pk = key.Split(':');
            Record rec = new Record();
            switch (pk[0])
            {
                case "guid":
                    rec.Add("guid", pk[1]);
                    try
                    {
                        guidcpoliza = dkDataBase.GetStr("Select Sys_GUID from cpoliza where Sys_GUID=@guid", rec);
                        if (string.IsNullOrWhiteSpace(guidcpoliza))
                            return "No existe";
                    }
                    catch (Exception)
                    {
                        dkDataBase.Close();
                        return "No existe";
                    }
                    break;
                case "ref":
                    rec.Add("ref", pk[1]);
                    try
                    {
                        guidcpoliza = dkDataBase.GetStr("Select Sys_GUID from cpoliza where Referencia=@ref", rec);
                        if (string.IsNullOrWhiteSpace(guidcpoliza))
                            return "No existe";
                    }
                    catch (Exception)
                    {
                        dkDataBase.Close();
                        return "No existe";
                    }
                    break;
                case "sys_pk":
                    rec.Add("sys_pk", pk[1]);
                    try
                    {
                        guidcpoliza = dkDataBase.GetStr("Select Sys_GUID from cpoliza where Sys_PK=@sys_pk", rec);
                        if (string.IsNullOrWhiteSpace(guidcpoliza))
                            return "No existe";
                    }
                    catch (Exception)
                    {
                        dkDataBase.Close();
                        return "No existe";
                    }
                    break;
                default:
                    return "No existe";
            }
            return guidcpoliza;
        }

        /// <summary>
        /// Result of the latest Aplicar call; it is reset to Ninguno at the start of each call and
        /// read by AplicarPendientes.
        /// </summary>
        public ErroresAplicacionPoliza UltimoErrorAlAplicarPoliza { get; set; }
        /// <summary>
        /// Applies one poliza given its sys_pk or Sys_GUID. Checks run in this order: a line on an
        /// accumulative account, already audited, already applied. Each refusal sets
        /// UltimoErrorAlAplicarPoliza and returns a message. Otherwise AplicarMontos builds one
        /// statement per line, and a single transaction runs them, sets Aplicada and rebuilds every
        /// affected account with its parents. noclose keeps the connection open on failure so
        /// AplicarPendientes can continue.
        /// </summary>
        private string Aplicar(string GUID, bool noclose = false)
        {
            int intGuid;
            Record rec = new Record();
            string verificador = "";
            string verificador2 = "";
            string query = "";
            string childCounter = "";
            UltimoErrorAlAplicarPoliza = ErroresAplicacionPoliza.Ninguno;
            // A Sys_GUID of 32 hex characters, the form this class generates, never parses as an
            // int, since it either holds a letter or overflows. Only numeric keys take the sys_pk
            // branch.
            if (int.TryParse(GUID, out intGuid))
            {
                rec.Add("Pk", GUID);
            }
            else
            {
                rec.Add("GUID", GUID);
            }

            if (rec.ContainsKey("GUID"))
            {
                verificador = "Select Auditada from cpoliza where Sys_GUID=@GUID";
                verificador2 = "Select Aplicada from cpoliza where Sys_GUID=@GUID";
                query = "Update cpoliza set Aplicada=@Aplicar where Sys_GUID=@GUID";
                // Finds one line of this poliza whose account is not a detail account. LIMIT 1 is
                // enough, because a single such line refuses the whole poliza.
                childCounter = "SELECT cd.sys_pk FROM cdpoliza cd INNER JOIN ccontable cc ON cd.ICuenta=cc.sys_pk INNER JOIN cpoliza p ON cd.FK_Cpoliza_Detalle = p.sys_pk WHERE p.sys_guid = @GUID AND not ifnull(cc.detalle, 0) LIMIT 1; ";
            }
            else if (rec.ContainsKey("Pk"))
            {
                verificador = "Select Auditada from cpoliza where sys_pk=@Pk";
                verificador2 = "Select Aplicada from cpoliza where sys_pk=@Pk";
                query = "Update cpoliza set Aplicada=@Aplicar where sys_pk=@Pk";
                childCounter = "SELECT cd.sys_pk FROM cdpoliza cd INNER JOIN ccontable cc ON cd.ICuenta=cc.sys_pk INNER JOIN cpoliza p ON cd.FK_Cpoliza_Detalle = p.sys_pk WHERE p.sys_pk = @Pk AND not ifnull(cc.detalle, 0) LIMIT 1; ";
            }


            // A positive id means such a line exists; a query with no row is read as 0.
            if (dkDataBase.GetInt(childCounter, rec) > 0)
            {
                if (!noclose)
                    dkDataBase.Close();
                UltimoErrorAlAplicarPoliza = ErroresAplicacionPoliza.AfectaAcumulativas;
                return "La póliza afecta a cuentas acumulativas.";
            }
            // Audited is checked before applied, so an audited poliza reports that state even
            // though it is also applied.
            if (!dkDataBase.GetBool(verificador, rec))
            {
                if (!dkDataBase.GetBool(verificador2, rec))
                {
                    rec.Add("Aplicar", true);
                    // Cleared on every call so only this poliza's accounts are rebuilt.
                    cuentas_afectadas.Clear();
                    // When it reads lines, AplicarMontos only builds statements and replaces the
                    // connection with a fresh one. The transaction below is opened on that new
                    // connection.
                    if (AplicarMontos(GUID))
                    {
                        try
                        {
                            dkDataBase.BeginTrans();
                            // notrans is true because this method owns the transaction. A failure
                            // throws, so the catch rolls back every statement together with the
                            // flag.
                            if (!(AffectAccounts(true)))
                                throw new Exception("Ocurrió un error al aplicar los montos");
                            dkDataBase.Execute(query, rec);
                            // Rebuilding inside the same transaction makes the movements, the
                            // Aplicada flag and the recomputed balances commit or roll back
                            // together.
                            foreach (int acc in cuentas_afectadas) ReestructurarSaldos(acc);
                            dkDataBase.Commit();
                            return "La póliza se aplicó correctamente.";
                        }
                        catch (Exception ex)
                        {
                            dkDataBase.RollBack();
                            if (!noclose)
                                dkDataBase.Close();
                            UltimoErrorAlAplicarPoliza = ErroresAplicacionPoliza.ErrorGeneral;
                            return "No se aplicó." + ex.Message;
                        }
                    }
                    else
                    {
                        UltimoErrorAlAplicarPoliza = ErroresAplicacionPoliza.ErrorAlAfectarSaldos;
                        return "Ocurrió un error al aplicar los montos.";
                    }
                }
                else
                {
                    if (!noclose)
                        dkDataBase.Close();
                    UltimoErrorAlAplicarPoliza = ErroresAplicacionPoliza.YaEstaAplicada;
                    return "La póliza ya está aplicada, para volvela a aplicar debe desaplicarla primero.";
                }
            }
            else
            {
                if (!noclose)
                    dkDataBase.Close();
                UltimoErrorAlAplicarPoliza = ErroresAplicacionPoliza.YaEstaAuditada;
                return "La póliza ya está auditada, para aplicarla debe desauditarla y desaplicarla primero.";
            }
        }
        /// <summary>
        /// Reverses an applied poliza. It refuses when the poliza is audited or not applied.
        /// Otherwise DesAplicarMontos builds subtracting statements, and one transaction runs them,
        /// clears Aplicada and rebuilds each affected account with its parents. Refusals and
        /// failures close the connection.
        /// </summary>
        private string Desaplicar(string GUID)
        {
            int intGuid;
            Record rec = new Record();
            string verificador = "";
            string verificador2 = "";
            string query = "";
            if (int.TryParse(GUID, out intGuid))
            {
                rec.Add("Pk", GUID);
            }
            else
            {
                rec.Add("GUID", GUID);
            }

            if (rec.ContainsKey("GUID"))
            {
                verificador = "Select Auditada from cpoliza where Sys_GUID=@GUID";
                verificador2 = "Select Aplicada from cpoliza where Sys_GUID=@GUID";
                query = "Update cpoliza set Aplicada=@Aplicar where Sys_GUID=@GUID";
            }
            else if (rec.ContainsKey("Pk"))
            {
                verificador = "Select Auditada from cpoliza where sys_pk=@Pk";
                verificador2 = "Select Aplicada from cpoliza where sys_pk=@Pk";
                query = "Update cpoliza set Aplicada=@Aplicar where sys_pk=@Pk";
            }
            if (!dkDataBase.GetBool(verificador, rec))
            {
                if (dkDataBase.GetBool(verificador2, rec))
                {
                    // The value false is passed as the Desaplicar parameter of the flag update
                    // below.
                    rec.Add("Desaplicar", false);
                    cuentas_afectadas.Clear();
                    if (DesAplicarMontos(GUID))
                    {
                        try
                        {
                            dkDataBase.BeginTrans();
                            if (!(AffectAccounts(true)))
                                throw new Exception("Ocurrió un error al aplicar los montos");
                            // This update matches by Sys_GUID; the public caller reaches it with
                            // the GUID that Existe returns.
                            dkDataBase.Execute("Update cpoliza set Aplicada=@Desaplicar where Sys_GUID=@GUID", rec);
                            foreach (var cuentaafectada1 in cuentas_afectadas)
                            {
                                ReestructurarSaldos(cuentaafectada1);
                            }

                            dkDataBase.Commit();

                            return "La póliza se desaplicó correctamente.";
                        }
                        catch
                        {
                            dkDataBase.RollBack();
                            dkDataBase.Close();
                            return "No se desaplicó correctamente";
                        }
                    }
                    else
                    {
                        return "Ocurrió un error al desaplicar los montos.";
                    }
                }
                else
                {
                    dkDataBase.Close();
                    return "La póliza ya está desaplicada.";
                }
            }
            else
            {
                dkDataBase.Close();
                return "La póliza ya está auditada, para desaplicarla debe desauditarla primero.";
            }
        }
        /// <summary>
        /// Marks an applied poliza as audited inside a transaction. Unapplied polizas are refused,
        /// and already audited ones get a message. The caller's rec receives GUID and Auditar.
        /// </summary>
        private string Auditar(string GUID, Record rec)
        {
            rec.Add("GUID", GUID);
            if (!dkDataBase.GetBool("Select Aplicada from cpoliza where Sys_GUID=@GUID", rec))
            {
                return "No se puede auditar una póliza que no haya sido aplicada previamente.";
            }
            if (!dkDataBase.GetBool("Select Auditada from cpoliza where Sys_GUID=@GUID", rec))
            {
                rec.Add("Auditar", true);
                try
                {
                    dkDataBase.BeginTrans();
                    dkDataBase.Execute("Update cpoliza set Auditada=@Auditar where Sys_GUID=@GUID", rec);
                    dkDataBase.Commit();
                    return "La póliza se auditó correctamente.";
                }
                catch
                {
                    dkDataBase.RollBack();
                    dkDataBase.Close();
                    return "No se auditó correctamente";
                }
            }
            else
            {
                dkDataBase.Close();
                return "La póliza ya está auditada.";
            }
        }
        /// <summary>
        /// Clears the audit flag of a poliza that is applied and audited; the checks mirror
        /// Auditar.
        /// </summary>
        private string Desauditar(string GUID, Record rec)
        {
            rec.Add("GUID", GUID);
            if (!dkDataBase.GetBool("Select Aplicada from cpoliza where Sys_GUID=@GUID", rec))
            {
                return "No se puede desauditar una póliza que no haya sido aplicada previamente.";
            }
            if (dkDataBase.GetBool("Select Auditada from cpoliza where Sys_GUID=@GUID", rec))
            {
                rec.Add("Desauditar", false);
                try
                {
                    dkDataBase.BeginTrans();
                    dkDataBase.Execute("Update cpoliza set Auditada=@Desauditar where Sys_GUID=@GUID", rec);
                    dkDataBase.Commit();
                    return "La póliza se desauditó correctamente.";
                }
                catch
                {
                    dkDataBase.RollBack();
                    dkDataBase.Close();
                    return "No se desauditó correctamente";
                }
            }
            else
            {
                dkDataBase.Close();
                return "La póliza ya está desauditada.";
            }
        }
        /// <summary>
        /// Looks up a header's sys_pk by a kind:value key. When found, it returns a new record
        /// holding only Poliza_Sys_PK. Otherwise it returns the record holding the lookup
        /// parameter, never null.
        /// </summary>
        private Record PolizaExist(string key)
        {
            string[] pk = key.Split(':');
            string Poliza_sys_pk = "";
            Record rec = new Record();
            switch (pk[0])
            {
                case "guid":
                    rec.Add("guid", pk[1]);
                    Poliza_sys_pk = dkDataBase.GetStr("Select sys_pk from cpoliza where Sys_Guid=@guid", rec);
                    if (!string.IsNullOrWhiteSpace(Poliza_sys_pk))
                    {
                        rec.Clear();
                        rec.Add("Poliza_Sys_PK", Poliza_sys_pk);
                        return rec;
                    }
                    break;
                case "ref":
                    rec.Add("ref", pk[1]);
                    Poliza_sys_pk = dkDataBase.GetStr("Select sys_pk from cpoliza where Referencia=@ref", rec);
                    if (!string.IsNullOrWhiteSpace(Poliza_sys_pk))
                    {
                        rec.Clear();
                        rec.Add("Poliza_Sys_PK", Poliza_sys_pk);
                        return rec;
                    }
                    break;
                case "sys_pk":
                    rec.Add("sys_pk", pk[1]);
                    Poliza_sys_pk = dkDataBase.GetStr("Select sys_pk from cpoliza where Sys_PK=@sys_pk", rec);
                    if (!string.IsNullOrWhiteSpace(Poliza_sys_pk))
                    {
                        rec.Clear();
                        rec.Add("Poliza_Sys_PK", Poliza_sys_pk);
                        return rec;
                    }
                    break;
            }
            return rec;
        }
        /// <summary>
        /// Returns the first Ccontable row with the given code as a Record. The code is quoted into
        /// a DataTable filter expression, so a code containing a quote makes the filter invalid.
        /// That error, no match (Select returns an empty array and indexing it throws) or a null
        /// Ccontable all yield an empty Record.
        /// </summary>
        private Record GetAccountData(string Codigo)
        {
            Record result = new Record();
            try
            {
                if (Ccontable != null)
                {
                    DataRow[] filas = Ccontable.Select("Codigo='" + Codigo + "'");
                    if (filas != null)
                    {
                        result = Utils.RowToRecord(filas[0]);
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Builds, without running them, the statements that undo a poliza's lines. A zero Debe
        /// subtracts the Haber from the H column of the period; otherwise the Debe is subtracted
        /// from the D column. For example, Haber 300 in period 3 on account 57 gives
        /// H03=(ifnull(H03,0.00)-300) for sys_pk 57. The period comes from the month of Fecha,
        /// whereas AplicarMontos uses the Periodo column, so both hit the same column when these
        /// agree.
        /// </summary>
        private bool DesAplicarMontos(string GUID)
        {
            if (!string.IsNullOrWhiteSpace(GUID))
            {
                int sys_pk;
                string where = "guid:" + GUID;
                string consulta = "Select cp.Sys_GUID, cp.Concepto, cp.Debe as DebeP, cp.Haber as HaberP, cp.Fecha, cp.Periodo, cp.Referencia, cp.Tipo, cp.Aplicada, cp.Auditada, cd.Debe, cd.Haber, cc.Codigo, cc.Descripcion, cc.Tipo as TipoN, cc.Detalle, cc.sys_pk, cc.ICuenta  from cpoliza cp inner join cdpoliza cd on cd.FK_Cpoliza_Detalle = cp.sys_pk inner join ccontable cc on cd.icuenta=cc.sys_pk WHERE cp.Sys_GUID = @guid order by sys_pk;";
                Record rec = new Record("guid", GUID);
                // A numeric key switches the filter and its parameter to cp.sys_pk.
                if (int.TryParse(GUID, out sys_pk))
                {
                    where = "sys_pk:" + GUID;
                    consulta = "Select cp.Sys_GUID, cp.Concepto, cp.Debe as DebeP, cp.Haber as HaberP, cp.Fecha, cp.Periodo, cp.Referencia, cp.Tipo, cp.Aplicada, cp.Auditada, cd.Debe, cd.Haber, cc.Codigo, cc.Descripcion, cc.Tipo as TipoN, cc.Detalle, cc.sys_pk, cc.ICuenta  from cpoliza cp inner join cdpoliza cd on cd.FK_Cpoliza_Detalle = cp.sys_pk inner join ccontable cc on cd.icuenta=cc.sys_pk WHERE cp.sys_pk = @sys_pk order by sys_pk;";
                    rec.Add("sys_pk", GUID);
                }

                dkPoliza = dkDataBase.GetTable(consulta, rec);

                decimal Debe, Haber;
                List<Record> ParentList = new List<Record>();
                if (dkPoliza != null)
                {
                    Afectaciones = new List<string>();
                    Record Account = new Record();
                   
                    int periodo = Convert.ToDateTime(dkPoliza.Rows[0]["Fecha"]).Month;
                    // The connection is replaced here: the field is set to null so OpenConnection
                    // creates a new object, and the caller's following transaction runs on it.
                    dkDataBase = null;
                    OpenConnection();
                    string bq = "";

                    string paq = "";

                    foreach (DataRow dr in dkPoliza.Rows)
                    {
                        Debe = Convert.ToDecimal(dr["Debe"]);
                        Haber = Convert.ToDecimal(dr["Haber"]);
                        int sys_pk1 = Convert.ToInt32(dr["sys_pk"] ?? 0);
                        // Accounts are collected for the rebuild that the caller runs after the
                        // statements execute.
                        if (!cuentas_afectadas.Contains(sys_pk1))
                            cuentas_afectadas.Add(sys_pk1);
                        Account = Utils.RowToRecord(dr);
                        if (Debe == decimal.Zero)
                        {
                            bq = BuildQueryDes(Debe, Haber, periodo, 1, Account);
                            Afectaciones.Add(bq);
                        }
                        else
                        {
                            bq = BuildQueryDes(Debe, Haber, periodo, 0, Account);
                            Afectaciones.Add(bq);
                        }

                        ParentList = new List<Record>();
                        ParentDebe = 0;
                        ParentHaber = 0;
                    }

                    return true;
                }
                else
                {
                    return false;
                }
            }
            else return false;
        }
        /// <summary>
        /// Counterpart of DesAplicarMontos that adds amounts. A zero Debe adds the Haber to the H
        /// column of the poliza's Periodo; otherwise the Debe is added to the D column. Only the
        /// movement column changes in SQL; the S columns are left to ReestructurarSaldos in
        /// Aplicar. A blank key or a null result returns false, and nothing is executed here.
        /// </summary>
        private bool AplicarMontos(string GUID)
        {
            if (!string.IsNullOrWhiteSpace(GUID))
            {
                int sys_pk;
                string where = "guid:" + GUID;
                string consulta = "Select cp.Sys_GUID, cp.Concepto, cp.Debe as DebeP, cp.Haber as HaberP, cp.Fecha, cp.Periodo, cp.Referencia, cp.Tipo, cp.Aplicada, cp.Auditada, cd.Debe, cd.Haber, cc.Codigo, cc.Descripcion, cc.Tipo as TipoN, cc.Detalle, cc.sys_pk, cc.ICuenta  from cpoliza cp inner join cdpoliza cd on cd.FK_Cpoliza_Detalle = cp.sys_pk inner join ccontable cc on cd.icuenta=cc.sys_pk WHERE cp.Sys_GUID = @guid order by sys_pk;";
                Record rec = new Record("guid", GUID);
                if (int.TryParse(GUID, out sys_pk))
                {
                    where = "sys_pk:" + GUID;
                    consulta = "Select cp.Sys_GUID, cp.Concepto, cp.Debe as DebeP, cp.Haber as HaberP, cp.Fecha, cp.Periodo, cp.Referencia, cp.Tipo, cp.Aplicada, cp.Auditada, cd.Debe, cd.Haber, cc.Codigo, cc.Descripcion, cc.Tipo as TipoN, cc.Detalle, cc.sys_pk, cc.ICuenta  from cpoliza cp inner join cdpoliza cd on cd.FK_Cpoliza_Detalle = cp.sys_pk inner join ccontable cc on cd.icuenta=cc.sys_pk WHERE cp.sys_pk = @sys_pk order by sys_pk;";
                    rec.Add("sys_pk", GUID);
                }
                dkPoliza = dkDataBase.GetTable(consulta, rec);
                decimal Debe, Haber;
                List<Record> ParentList = new List<Record>();
                if (dkPoliza != null)
                {
                    Afectaciones = new List<string>();
                    Record Account = new Record();
                    // Periodo must be 1 to 13 for the column names to exist. The first row's value
                    // applies to every line, since all rows come from the same header.
                    int periodo = Convert.ToInt32(dkPoliza.Rows[0]["Periodo"]);
                    dkDataBase = null;

                    OpenConnection();
                    string bq = "";

                    string paq = "";

                    foreach (DataRow dr in dkPoliza.Rows)
                    {
                        Debe = Convert.ToDecimal(dr["Debe"]);
                        Haber = Convert.ToDecimal(dr["Haber"]);
                        int sys_pk1 = Convert.ToInt32(dr["sys_pk"] ?? 0);
                        if (!cuentas_afectadas.Contains(sys_pk1)) cuentas_afectadas.Add(sys_pk1);
                        Account = Utils.RowToRecord(dr);
                        if (Debe == decimal.Zero)
                        {
                            bq = BuildQuery(Debe, Haber, periodo, 1, Account);
                            Afectaciones.Add(bq);
                        }
                        else
                        {
                            bq = BuildQuery(Debe, Haber, periodo, 0, Account);
                            Afectaciones.Add(bq);
                        }

                        ParentList = new List<Record>();

                        ParentDebe = 0;
                        ParentHaber = 0;
                    }



                    return true;
                }
                else
                {
                    return false;
                }
            }
            else return false;
        }
        /// <summary>
        /// Merges records into the in-memory Ccontable through LoadDataRow with OverwriteChanges.
        /// LoadDataRow is positional, so each record's key order must match Ccontable's column
        /// order. It replaces the row with the same primary key when the table has one, and appends
        /// otherwise. Only rows with Sys_pk above 0 are merged, and errors are swallowed.
        /// </summary>
        private void UpdateDataInCcontable(Record MainAccount, List<Record> ParentAccounts)
        {
            try
            {
                DataTable RecordList = new DataTable();
                List<Record> cList = new List<Record>();
                cList.Add(MainAccount);
                RecordList.BeginLoadData();
                RecordList = ToDataTable(cList);
                RecordList.EndLoadData();
                Ccontable.BeginLoadData();
                foreach (DataRow c in RecordList.Select("Sys_pk > 0"))
                {
                    Ccontable.LoadDataRow(c.ItemArray, LoadOption.OverwriteChanges);
                }
                RecordList.BeginLoadData();
                RecordList = ToDataTable(ParentAccounts);
                RecordList.EndLoadData();
                foreach (DataRow p in RecordList.Select("Sys_pk > 0"))
                {
                    Ccontable.LoadDataRow(p.ItemArray, LoadOption.OverwriteChanges);
                }
                Ccontable.EndLoadData();
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Turns records into a DataTable whose columns are the union of all keys, in first-seen
        /// order. A record that lacks a key leaves that cell as DBNull. For example, records with
        /// keys a and b give columns a and b and two rows. The columns are created without a type,
        /// so values are held as strings, and an empty list gives an empty table.
        /// </summary>
        private DataTable ToDataTable(List<Record> list)
        {
            DataTable result = new DataTable();
            if (list.Count == 0)
                return result;
            var columnNames = list.SelectMany(dict => dict.Keys).Distinct();
            result.Columns.AddRange(columnNames.Select(c => new DataColumn(c)).ToArray());
            foreach (Dictionary<string, object> item in list)
            {
                var row = result.NewRow();
                foreach (var key in item.Keys)
                {
                    row[key] = item[key];
                }
                result.Rows.Add(row);
            }
            return result;
        }
        /// <summary>
        /// Writes every field of the record into the ccontable row with the same Sys_PK, in its own
        /// transaction. Failures roll back when possible and return false.
        /// </summary>
        private bool UpdateAccount(Record Account)
        {
            try
            {
                dkDataBase.BeginTrans();
                // The record supplies both the SET values and the @Sys_PK parameter, so it must
                // contain Sys_PK.
                dkDataBase.Update("ccontable", Account, "Sys_PK = @Sys_PK", Account);
                dkDataBase.Commit();
                return true;
            }
            catch (Exception)
            {
                if (dkDataBase.IsOpen && dkDataBase.IsTransactionInProgress)
                {
                    dkDataBase.RollBack();
                }
                return false;
            }
        }

        /// <summary>
        /// Writes the main account, then adjusts each parent in memory with RCargoYAbonoDes and
        /// writes it. The first failed write returns false, and later parents stay as they were.
        /// RCargoYAbonoDes changes the record it receives, so each parent is written with its
        /// adjusted values.
        /// </summary>
        private bool AffectAccounts(Record MainAccount, List<Record> ParentList, int Periodo, decimal DebeDesc, decimal HaberDesc)
        {
            if (UpdateAccount(MainAccount))
            {
                foreach (var Account in ParentList)
                {
                    Record recparents = new Record();
                    recparents = RCargoYAbonoDes(Account, DebeDesc, HaberDesc, Periodo, true);
                    if (!UpdateAccount(Account))
                    {
                        return false;
                    }
                }
            }
            else return false;
            return true;
        }

        /// <summary>
        /// notrans true means the caller already opened the transaction, as Aplicar and Desaplicar
        /// do; a failure then only returns false and the caller rolls back. Statements run in list
        /// order, and the first failure stops the rest.
        /// </summary>
        private bool AffectAccounts(bool notrans = false) //cambió a un método para aplicar todo lo que hay en el string array de "Afectaciones"
        {
            try
            {
                if (!notrans)
                    dkDataBase.BeginTrans();
                foreach (string j in Afectaciones)
                {
                    dkDataBase.Execute(j);
                }
                if (!notrans)
                    dkDataBase.Commit();
                return true;
            }
            catch (Exception)
            {
                if (!notrans)
                    dkDataBase.RollBack();
                return false;
            }
        }

        /// <summary>
        /// Subtracts Debe and Haber from the period's D and H values in the record, then writes a
        /// balance into that period's S column and every later one via AfectarSaldo. For a
        /// debit-natured non-parent, a zero Debe gives minus the new H and a zero Haber gives the
        /// new D. Other natures reverse those signs, and parents use ParentDebe minus ParentHaber.
        /// Amounts are tested after Convert.ToInt32, so values that round to 0, such as 0.4 or 0.5,
        /// count as zero.
        /// </summary>
        private Record RCargoYAbonoDes(Record Account, decimal Debe, decimal Haber, int Periodo, bool Parent)
        {
            decimal DebeActual = Convert.ToDecimal(Account[Enum.GetName(typeof(DebePeriodo), Periodo)]);
            decimal HaberActual = Convert.ToDecimal(Account[Enum.GetName(typeof(HaberPeriodo), Periodo)]);
            // Example: D02 500 and H02 100 with Haber 100 leave D02 at 500 and H02 at 0. A
            // debit-natured non-parent then takes the zero-Debe branch and writes 0 into S02
            // through SFinal.
            DebeActual -= Debe;
            HaberActual -= Haber;
            if (!Parent)
            {
                ParentDebe += DebeActual;
                ParentHaber += HaberActual;
            }
            Account[Enum.GetName(typeof(DebePeriodo), Periodo)] = DebeActual;
            Account[Enum.GetName(typeof(HaberPeriodo), Periodo)] = HaberActual;
            // When neither amount rounds to zero, both branches are skipped and no S column
            // changes.
            if (Enum.GetName(typeof(Naturaleza), Convert.ToInt32(Account["Tipo"])) == "Deudora")
            {
                if (Convert.ToInt32(Debe) == 0)
                {
                    if (Parent)
                    {
                        AfectarSaldo(Account, Periodo, ParentDebe - ParentHaber);
                    }
                    else
                        AfectarSaldo(Account, Periodo, decimal.Negate(HaberActual));
                }
                else if (Convert.ToInt32(Haber) == 0)
                {
                    if (Parent)
                    {
                        AfectarSaldo(Account, Periodo, ParentDebe - ParentHaber);
                    }
                    else
                        AfectarSaldo(Account, Periodo, DebeActual);
                }
            }
            else
            {
                if (Convert.ToInt32(Debe) == 0)
                {
                    if (Parent)
                    {
                        AfectarSaldo(Account, Periodo, ParentDebe - ParentHaber);
                    }
                    else
                        AfectarSaldo(Account, Periodo, HaberActual);
                }
                else if (Convert.ToInt32(Haber) == 0)
                {
                    if (Parent)
                    {
                        AfectarSaldo(Account, Periodo, ParentDebe - ParentHaber);
                    }
                    else
                        AfectarSaldo(Account, Periodo, decimal.Negate(DebeActual));
                }
            }
            return Account;
        }
        /// <summary>
        /// Writes Value into the S column of Periodo and every later one through SFinal. For
        /// example, Periodo 11 sets S11, S12 and SFinal, and 13 sets only SFinal. A period outside
        /// 1 to 13 matches no name, so nothing is written.
        /// </summary>
        private void AfectarSaldo(Record Account, int Periodo, decimal Value)
        {
            bool passed = false;
            foreach (SaldoPeriodo sp in (SaldoPeriodo[])Enum.GetValues(typeof(SaldoPeriodo)))
            {
                if (Enum.GetName(typeof(SaldoPeriodo), Periodo) == sp.ToString())
                {
                    passed = true;
                }
                if (passed)
                    Account[sp.ToString()] = Value;
            }
        }

        /// <summary>
        /// Lists the S column names from Periodo to SFinal in order; for example, 10 gives S10,
        /// S11, S12 and SFinal. An out-of-range period gives an empty list.
        /// </summary>
        private List<string> ReturnSaldos(int Periodo)
        {
            List<string> temp = new List<string>();
            bool passed = false;
            foreach (SaldoPeriodo sp in (SaldoPeriodo[])Enum.GetValues(typeof(SaldoPeriodo)))
            {
                if (Enum.GetName(typeof(SaldoPeriodo), Periodo) == sp.ToString())
                {
                    passed = true;
                }
                if (passed)
                    temp.Add(sp.ToString());
            }
            return temp;
        }
        /// <summary>
        /// Appends the ancestors above Account from PadresT, nearest first, following iCuenta one
        /// level per recursive call until the value read is null.
        /// </summary>
        private List<Record> GetAccountParents(Record Account, List<Record> ListaParents)
        {
            Record Temp = new Record();
            if (Account["iCuenta"] != null)
            {
                string Codigo = Account["iCuenta"].ToString();
                Temp = GetParent(Codigo);
                ListaParents.Add(Temp);
                GetAccountParents(Temp, ListaParents);
            }
            return ListaParents;
        }
        /// <summary>
        /// Same climb as GetAccountParents, but each level is looked up in Ccontable, so the
        /// records carry every ccontable column.
        /// </summary>
        private List<Record> GetAccountParentsCcontable(Record Account, List<Record> ListaParents)
        {
            Record Temp = new Record();
            if (Account["iCuenta"] != null)
            {
                string Codigo = Account["iCuenta"].ToString();
                Temp = GetParentCcontable(Codigo);
                ListaParents.Add(Temp);
                GetAccountParentsCcontable(Temp, ListaParents);
            }
            return ListaParents;
        }
        /// <summary>
        /// Finds an account in PadresT by sys_pk through a DataTable filter and returns it as a
        /// Record, or an empty Record when it is absent.
        /// </summary>
        private Record GetParent(string iCuenta)
        {
            Record retorno = new Record();
            DataRow[] resultado = PadresT.Select("Sys_pk='" + iCuenta + "'");
            if (resultado.Length != 0)
            {
                retorno = Utils.RowToRecord(resultado[0]);
            }
            return retorno;
        }
        /// <summary>
        /// Ccontable version of GetParent; an absent id gives an empty Record.
        /// </summary>
        private Record GetParentCcontable(string iCuenta)
        {
            Record retorno = new Record();
            DataRow[] resultado = Ccontable.Select("Sys_PK='" + iCuenta + "'");
            if (resultado.Length != 0)
            {
                retorno = Utils.RowToRecord(resultado[0]);
            }
            return retorno;
        }
        /// <summary>
        /// Returns twelve month rows for one account: opening balance, debit, credit, balance, and
        /// the P column as Presupuesto, with nulls read as 0. An unknown account or a query error
        /// gives an empty table: OrderTable throws while reading the missing row, and the catch
        /// keeps the initial table.
        /// </summary>
        public DataTable GetSaldosYPresupuestos(int Sys_PK)
        {
            OpenConnection();
            Record rec = new Record("Sys_Pk", Sys_PK);
            DataTable Table = new DataTable();
            DataTable retorno = new DataTable();
            try
            {
                Table = dkDataBase.GetTable(@"SELECT ifnull(cc.SInicial,0) as 'Saldo Inicial', ifnull(D01,0) D01 , ifnull(D02,0) D02 , ifnull(D03,0) D03, ifnull(D04,0) D04, ifnull(D05,0) D05,ifnull(D06,0) D06, ifnull(D07,0) D07 , ifnull(D08,0) D08, ifnull(D09,0) D09, ifnull(D10,0) D10, ifnull(D11,0) D11 , ifnull(D12,0) D12,ifnull(H01,0) H01, ifnull(H02,0) H02,ifnull(H03,0) H03,ifnull(H04,0) H04, ifnull(H05,0) H05,ifnull(H06,0) H06, ifnull(H07,0) H07,ifnull(H08,0) H08,ifnull(H09,0) H09, ifnull(H10,0) H10, ifnull(H11,0) H11, ifnull(H12,0) H12, ifnull(S01,0) S01 ,ifnull(S02,0) S02,ifnull(S03,0) S03,ifnull(S04,0) S04,ifnull(S05,0) S05,ifnull(S06,0)S06 ,ifnull(S07,0) S07,ifnull(S08,0) S08,ifnull(S09,0)S09 ,ifnull(S10,0) S10,ifnull(S11,0) S11,ifnull(S12,0) S12, ifnull(P01,0) P01,ifnull(P02,0) P02, ifnull(P03,0) P03,ifnull(P04,0) P04,ifnull(P05,0) P05,ifnull(P06,0) P06,ifnull(P07,0) P07,ifnull(P08,0) P08 ,ifnull(P09,0) P09,ifnull(P10,0) P10,ifnull(P11,0) P11,ifnull(P12,0) P12 FROM ccontable cc WHERE cc.Sys_PK = @Sys_PK;", rec);
                retorno = OrderTable(Table);
            }
            catch (Exception)
            {

            }
            return retorno;
        }
        /// <summary>
        /// Reshapes the single source row into one row per month. Each month's opening balance is
        /// the previous month's S value, with January taking SInicial. For example, Marzo reads
        /// Saldo Inicial from S02, and Debe, Haber, Saldo and Presupuesto from D03, H03, S03 and
        /// P03. The value columns are added after the month rows exist and are then filled row by
        /// row.
        /// </summary>
        private DataTable OrderTable(DataTable TableSaldosYPresupuestos)
        {
            DataTable retorno = new DataTable();
            retorno.Columns.Add("periodo", typeof(string));
            for (int i = 1; i <= 12; i++)
            {
                switch (i)
                {
                    case 1:
                        retorno.Rows.Add("Enero");
                        break;
                    case 2:
                        retorno.Rows.Add("Febrero");
                        break;
                    case 3:
                        retorno.Rows.Add("Marzo");
                        break;
                    case 4:
                        retorno.Rows.Add("Abril");
                        break;
                    case 5:
                        retorno.Rows.Add("Mayo");
                        break;
                    case 6:
                        retorno.Rows.Add("Junio");
                        break;
                    case 7:
                        retorno.Rows.Add("Julio");
                        break;
                    case 8:
                        retorno.Rows.Add("Agosto");
                        break;
                    case 9:
                        retorno.Rows.Add("Septiembre");
                        break;
                    case 10:
                        retorno.Rows.Add("Octubre");
                        break;
                    case 11:
                        retorno.Rows.Add("Noviembre");
                        break;
                    case 12:
                        retorno.Rows.Add("Diciembre");
                        break;
                }
            }
            retorno.Columns.Add("Saldo Inicial", typeof(decimal));
            retorno.Columns.Add("Debe", typeof(decimal));
            retorno.Columns.Add("Haber", typeof(decimal));
            retorno.Columns.Add("Saldo", typeof(decimal));
            retorno.Columns.Add("Presupuesto", typeof(decimal));
            foreach (DataRow dr in retorno.Rows)
            {
                // The lookup by Periodo finds the column created as periodo, because ADO.NET
                // column lookup falls back to a case-insensitive match.
                switch (dr["Periodo"].ToString())
                {
                    case "Enero":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["Saldo Inicial"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D01"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H01"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S01"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P01"]);
                        break;
                    case "Febrero":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S01"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D02"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H02"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S02"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P02"]);
                        break;
                    case "Marzo":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S02"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D03"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H03"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S03"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P03"]);
                        break;
                    case "Abril":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S03"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D04"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H04"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S04"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P04"]);
                        break;
                    case "Mayo":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S04"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D05"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H05"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S05"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P05"]);
                        break;
                    case "Junio":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S05"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D06"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H06"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S06"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P06"]);
                        break;
                    case "Julio":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S06"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D07"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H07"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S07"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P07"]);
                        break;
                    case "Agosto":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S07"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D08"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H08"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S08"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P08"]);
                        break;
                    case "Septiembre":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S08"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D09"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H09"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S09"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P09"]);
                        break;
                    case "Octubre":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S09"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D10"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H10"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S10"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P10"]);
                        break;
                    case "Noviembre":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S10"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D11"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H11"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S11"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P11"]);
                        break;
                    case "Diciembre":
                        dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S11"]);
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D12"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H12"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S12"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P12"]);
                        break;
                }
            }
            return retorno;
        }
        /// <summary>
        /// Variant of OrderTable that gives every month the account's SInicial as its opening
        /// balance instead of the previous month's S. It also writes codigo, sys_pk and icuenta
        /// from the source row into each month row.
        /// </summary>
        private DataTable dataTable(DataTable TableSaldosYPresupuestos)
        {
            DataTable retorno = new DataTable();
            retorno.Columns.Add("periodo", typeof(string));
            for (int i = 1; i <= 12; i++)
            {
                switch (i)
                {
                    case 1:
                        retorno.Rows.Add("Enero");
                        break;
                    case 2:
                        retorno.Rows.Add("Febrero");
                        break;
                    case 3:
                        retorno.Rows.Add("Marzo");
                        break;
                    case 4:
                        retorno.Rows.Add("Abril");
                        break;
                    case 5:
                        retorno.Rows.Add("Mayo");
                        break;
                    case 6:
                        retorno.Rows.Add("Junio");
                        break;
                    case 7:
                        retorno.Rows.Add("Julio");
                        break;
                    case 8:
                        retorno.Rows.Add("Agosto");
                        break;
                    case 9:
                        retorno.Rows.Add("Septiembre");
                        break;
                    case 10:
                        retorno.Rows.Add("Octubre");
                        break;
                    case 11:
                        retorno.Rows.Add("Noviembre");
                        break;
                    case 12:
                        retorno.Rows.Add("Diciembre");
                        break;
                }
            }
            retorno.Columns.Add("Saldo Inicial", typeof(decimal));
            retorno.Columns.Add("Debe", typeof(decimal));
            retorno.Columns.Add("Haber", typeof(decimal));
            retorno.Columns.Add("Saldo", typeof(decimal));
            retorno.Columns.Add("Presupuesto", typeof(decimal));
            foreach (DataRow dr in retorno.Rows)
            {
                dr["Saldo Inicial"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["Saldo Inicial"]);
                dr["codigo"] = TableSaldosYPresupuestos.Rows[0]["codigo"];
                dr["sys_pk"] = TableSaldosYPresupuestos.Rows[0]["sys_pk"];
                dr["icuenta"] = TableSaldosYPresupuestos.Rows[0]["icuenta"];
                switch (dr["Periodo"].ToString())
                {
                    case "Enero":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D01"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H01"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S01"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P01"]);
                        break;
                    case "Febrero":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D02"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H02"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S02"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P02"]);
                        break;
                    case "Marzo":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D03"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H03"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S03"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P03"]);
                        break;
                    case "Abril":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D04"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H04"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S04"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P04"]);
                        break;
                    case "Mayo":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D05"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H05"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S05"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P05"]);
                        break;
                    case "Junio":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D06"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H06"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S06"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P06"]);
                        break;
                    case "Julio":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D07"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H07"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S07"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P07"]);
                        break;
                    case "Agosto":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D08"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H08"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S08"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P08"]);
                        break;
                    case "Septiembre":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D09"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H09"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S09"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P09"]);
                        break;
                    case "Octubre":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D10"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H10"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S10"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P10"]);
                        break;
                    case "Noviembre":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D11"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H11"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S11"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P11"]);
                        break;
                    case "Diciembre":
                        dr["Debe"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["D12"]);
                        dr["Haber"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["H12"]);
                        dr["Saldo"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["S12"]);
                        dr["Presupuesto"] = Convert.ToDecimal(TableSaldosYPresupuestos.Rows[0]["P12"]);
                        break;
                }
            }
            return retorno;
        }
        /// <summary>
        /// Maps the stored state of the header with rec's Sys_GUID to the codes ActualizarPoliza
        /// switches on. It gives 0 when the query returns null (no such poliza), 3 when audited, 2
        /// when applied and 1 otherwise. Audited is tested first, so a poliza that is both applied
        /// and audited gives 3.
        /// </summary>
        private int CheckState(Record rec)
        {
            DataTable Cheq = dkDataBase.GetTable("Select Sys_GUID, Auditada, Aplicada from cpoliza where Sys_GUID=@Sys_GUID", rec);
            if (Cheq == null)
            {
                return 0;
            }
            if (Convert.ToBoolean(Cheq.Rows[0]["Auditada"])) return 3;
            if (Convert.ToBoolean(Cheq.Rows[0]["Aplicada"])) return 2;

            return 1;
        }
        /// <summary>
        /// Copies the header Properties into rec and adds the current time as Sys_TimeStamp. The
        /// GUID is stored without dashes and in upper case; for example, ab-12cd becomes AB12CD.
        /// Debe and Haber are unboxed straight to decimal, so they must arrive as decimal values;
        /// an int or a string throws, and ActualizarPoliza reports the message. Missing properties
        /// are simply left out of the insert.
        /// </summary>
        private Record PropertyToRecordCPoliza(Record rec, dkl.DataTable dkTable)
        {
            rec.Add("Sys_TimeStamp", DateTime.Now);
            if (dkTable.Properties.ContainsKey("GUID"))
            {
                rec.Add("Sys_GUID", dkTable.Properties["GUID"].ToString().Replace("-", "").ToUpper());
            }
            if (dkTable.Properties.ContainsKey("Referencia"))
            {
                rec.Add("Referencia", dkTable.Properties["Referencia"].ToString());
            }
            if (dkTable.Properties.ContainsKey("Concepto"))
            {
                rec.Add("Concepto", dkTable.Properties["Concepto"].ToString());
            }
            if (dkTable.Properties.ContainsKey("Fecha"))
            {
                rec.Add("Fecha", Convert.ToDateTime(dkTable.Properties["Fecha"]));
            }
            if (dkTable.Properties.ContainsKey("Tipo"))
            {
                rec.Add("Tipo", dkTable.Properties["Tipo"].ToString());
            }
            if (dkTable.Properties.ContainsKey("Debe"))
            {
                decimal Debe = (decimal)dkTable.Properties["Debe"];
                rec["Debe"] = Debe;
            }
            if (dkTable.Properties.ContainsKey("Haber"))
            {
                decimal Haber = (decimal)dkTable.Properties["Haber"];
                rec["Haber"] = Haber;
            }
            if (dkTable.Properties.ContainsKey("Periodo"))
            {
                rec.Add("Periodo", dkTable.Properties["Periodo"].ToString());
            }
            if (dkTable.Properties.ContainsKey("Notas"))
            {
                try
                {
                    rec.Add("Notas", dkTable.Properties["Notas"].ToString());
                }
                catch
                {
                }
            }
            if (dkTable.Properties.ContainsKey("Aplicada"))
            {
                rec.Add("Aplicada", Convert.ToBoolean(dkTable.Properties["Aplicada"]));
            }
            if (dkTable.Properties.ContainsKey("Auditada"))
            {
                rec.Add("Auditada", Convert.ToBoolean(dkTable.Properties["Auditada"]));
            }
            return rec;
        }
        /// <summary>
        /// Inserts the header and reads back its sys_pk by Sys_GUID inside one transaction, so the
        /// new key is visible before the commit. On failure it rolls back, closes the connection
        /// and returns an empty string.
        /// </summary>
        private string InsertCpoliza(Record rec)
        {
            string sys_pk = "";
            try
            {
                dkDataBase.BeginTrans();
                dkDataBase.Insert("cpoliza", rec);
                sys_pk = dkDataBase.GetScalar("Select sys_pk from cpoliza where Sys_GUID = @Sys_GUID", rec).ToString().ToUpper();
                dkDataBase.Commit();
            }
            catch (Exception)
            {
                dkDataBase.RollBack();
                dkDataBase.Close();
            }
            return sys_pk;
        }
        /// <summary>
        /// Inserts the poliza's single foliospolizas row, linked by fk_poliza. Exceptions are
        /// caught, and the save continues without the folio row.
        /// </summary>
        private void InsertFolios(dkl.DataTable dkTable, string sys_pk)
        {
            try
            {
                dkDataBase.BeginTrans();
                Record rec = new Record();
                rec = PropertyToRecordFolios(dkTable);
                rec.Add("fk_poliza", sys_pk);
                dkDataBase.Insert("foliospolizas", rec);
                dkDataBase.Commit();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// For each line row, inserts the cdpoliza record in its own transaction and reads its
        /// sys_pk back through the new Sys_GUID. It then decodes the row's DetalleSAT documents and
        /// stores each one in the table named by its type. Errors in the document step are
        /// swallowed, and the next row follows.
        /// </summary>
        private void InsertDetalles(dkl.DataTable dkTable, string sys_pk)
        {
            foreach (DataRow row in dkTable.Rows)
            {
                string Tipo = "";
                Record rec = TableToRecord(row, sys_pk);
                dkDataBase.BeginTrans();
                try
                {
                    dkDataBase.Insert("cdpoliza", rec);
                    dkDataBase.Commit();
                }
                catch (Exception)
                {
                    dkDataBase.RollBack();
                }
                try
                {
                    List<Record> recDetalles = new List<Record>();
                    int Fk_CDPoliza_Detalle = dkDataBase.GetInt("Select Sys_PK from cdpoliza where Sys_GUID = @Sys_GUID", rec);
                    recDetalles = TableDetallesToRecord(row, sys_pk, Fk_CDPoliza_Detalle, false);
                    if (recDetalles.Count > 0)
                    {
                        foreach (Record Rd in recDetalles)
                        {
                            Tipo = Rd["Tipo"].ToString();
                            // Tipo only routes the record, so it is removed before the record is
                            // inserted as columns.
                            Rd.Remove("Tipo");
                            InsertarDetalleByTipo(Rd, Tipo);
                        }
                    }
                }
                catch (Exception)
                { }
            }
        }
        /// <summary>
        /// Builds the folio record with a fresh GUID and timestamps. fk_Tipo needs the Tipo
        /// property to convert to an int, whereas the header keeps Tipo as text.
        /// </summary>
        private Record PropertyToRecordFolios(dkl.DataTable dkTable)
        {
            Record rec = new Record();
            rec.Add("Sys_TimeStamp", DateTime.Now);
            rec.Add("Sys_GUID", Guid.NewGuid().ToString().Replace("-", "").ToUpper());
            rec.Add("Sys_DTCreated", DateTime.Now);
            rec.Add("fk_Tipo", Convert.ToInt32(dkTable.Properties["Tipo"]));
            if (dkTable.Properties.ContainsKey("ejercicio"))
            {
                rec.Add("ejercicio", dkTable.Properties["ejercicio"].ToString());
            }
            if (dkTable.Properties.ContainsKey("Periodo"))
            {
                rec.Add("periodo", Convert.ToInt32(dkTable.Properties["Periodo"]));
            }
            if (dkTable.Properties.ContainsKey("fe"))
            {
                rec.Add("fe", dkTable.Properties["fe"].ToString());
            }
            if (dkTable.Properties.ContainsKey("fet"))
            {
                rec.Add("fet", Convert.ToDecimal(dkTable.Properties["fet"]));
            }
            if (dkTable.Properties.ContainsKey("fp"))
            {
                rec.Add("fp", Convert.ToDecimal(dkTable.Properties["fp"]));
            }
            if (dkTable.Properties.ContainsKey("fpt"))
            {
                rec.Add("fpt", dkTable.Properties["fpt"].ToString());
            }
            return rec;
        }
        /// <summary>
        /// Builds one cdpoliza record from a line row. Every save gives the line a new GUID, so
        /// re-saved lines never keep earlier GUIDs. ConceptosMovimiento is optional, while the
        /// Debe, Haber, TipoCambio, NumeroCuenta and Departamento columns must exist. ICuenta comes
        /// from CuentaByCodigo and is an empty string for an unknown code; IDepto is added only
        /// when the department description resolves.
        /// </summary>
        private Record TableToRecord(DataRow row, string sys_pk)
        {
            Record rec = new Record();
            rec.Add("Sys_TimeStamp", DateTime.Now);
            rec.Add("Sys_GUID", Guid.NewGuid().ToString().Replace("-", "").ToUpper());
            try
            {
                rec.Add("Concepto", row["ConceptosMovimiento"].ToString());
            }
            catch (Exception)
            {
            }
            rec.Add("Debe", Convert.ToDecimal(row["Debe"]));
            rec.Add("Haber", Convert.ToDecimal(row["Haber"]));
            rec.Add("TCambio", Convert.ToDecimal(row["TipoCambio"]));
            rec.Add("FK_CPoliza_Detalle", sys_pk);
            rec.Add("ICuenta", CuentaByCodigo(row["NumeroCuenta"].ToString()));
            if (!string.IsNullOrWhiteSpace(DeptoByDescripcion(row["Departamento"].ToString())))
            {
                rec.Add("IDepto", DeptoByDescripcion(row["Departamento"].ToString()));
            }
            return rec;
        }
        /// <summary>
        /// Returns, as text, the first column of the first Ccontable row with this code, and that
        /// value becomes the line's ICuenta. It relies on that column being the account key in the
        /// Select * load. No match, a quote in the code or a null Ccontable give an empty string.
        /// </summary>
        private string CuentaByCodigo(string codigo)
        {
            string result = "";
            try
            {
                if (Ccontable != null)
                {
                    DataRow[] filas = Ccontable.Select("Codigo='" + codigo + "'");
                    if (filas != null)
                    {
                        result = filas[0][0].ToString();
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
        /// <summary>
        /// Looks up a department sys_pk by exact description; errors give an empty string.
        /// </summary>
        private string DeptoByDescripcion(string Departamento)
        {
            string result = "";
            try
            {
                Record rec = new Record("Descripcion", Departamento);
                result = dkDataBase.GetStr("Select sys_pk from cdepartamento where Descripcion = @Descripcion;", rec);
                return result;
            }
            catch (Exception)
            {
               
                return "";
            }
        }

        /// <summary>
        /// Decodes a line's DetalleSAT text into one insertable record per Cheque, Transferencia or
        /// Comprobante row. Other TipoDocumento values are skipped, and an empty payload gives an
        /// empty list. Update true keeps the payload's uuid as Sys_GUID, while false issues new
        /// GUIDs. uf_Fecha is set to the current time rather than taken from the payload. Monto is
        /// unboxed to decimal, matching the type ReturnTableDetalles declares.
        /// </summary>
        private List<Record> TableDetallesToRecord(DataRow row, string sys_pk, int cdpolizaSys_Pk, bool Update)
        {
            List<Record> Detalles = new List<Record>();
            Record RecDetalle;
            string tbString = row["DetalleSAT"].ToString();
            if (string.IsNullOrEmpty(tbString))
            {
                return Detalles;
            }
            string dataDT = Encoding.UTF8.GetString(Convert.FromBase64String(tbString));
            dkl.DataTable Detalle = new dkl.DataTable();
            Detalle.FromString(dataDT);
            foreach (DataRow row1 in Detalle.Rows)
            {
                if (row1["TipoDocumento"].ToString() == "Cheque")
                {
                    RecDetalle = new Record();
                    RecDetalle.Add("Sys_TimeStamp", DateTime.Now);
                    if (Update)
                    {
                        RecDetalle.Add("Sys_GUID", row1["uuid"].ToString());
                    }
                    else
                    {
                        RecDetalle.Add("Sys_GUID", Guid.NewGuid().ToString().Replace("-", "").ToUpper());
                    }
                    RecDetalle.Add("uf_Num", row1["Numero"].ToString());
                    RecDetalle.Add("uf_Banco", row1["ClaveBanco"].ToString());
                    RecDetalle.Add("uf_CtaOri", row1["CuentaOrigen"].ToString());
                    RecDetalle.Add("uf_Fecha", DateTime.Now);
                    RecDetalle.Add("uf_Monto", (decimal)row1["Monto"]);
                    RecDetalle.Add("uf_Benef", row1["Beneficiario"].ToString());
                    RecDetalle.Add("uf_RFC", row1["RFC"].ToString());
                    RecDetalle.Add("FK_DPoliza", cdpolizaSys_Pk);
                    RecDetalle.Add("Tipo", "Cheque");
                    Detalles.Add(RecDetalle);
                }
                else if (row1["TipoDocumento"].ToString() == "Transferencia")
                {
                    RecDetalle = new Record();
                    RecDetalle.Add("Sys_TimeStamp", DateTime.Now);
                    if (Update)
                    {
                        RecDetalle.Add("Sys_GUID", row1["uuid"].ToString());
                    }
                    else
                    {
                        RecDetalle.Add("Sys_GUID", Guid.NewGuid().ToString().Replace("-", "").ToUpper());
                    }
                    RecDetalle.Add("uf_CtaOri", row1["CuentaOrigen"].ToString());
                    RecDetalle.Add("uf_BancoOri", row1["ClaveBancoOrigen"].ToString());
                    RecDetalle.Add("uf_CtaDest", row1["CuentaDestino"].ToString());
                    RecDetalle.Add("uf_BancoDest", row1["ClaveBancoDestino"].ToString());
                    RecDetalle.Add("uf_Fecha", DateTime.Now);
                    RecDetalle.Add("uf_Monto", (decimal)row1["Monto"]);
                    RecDetalle.Add("uf_Benef", row1["Beneficiario"].ToString());
                    RecDetalle.Add("uf_RFC", row1["RFC"].ToString());
                    RecDetalle.Add("FK_DPoliza", cdpolizaSys_Pk);
                    RecDetalle.Add("Tipo", "Transferencia");
                    Detalles.Add(RecDetalle);
                }
                else if (row1["TipoDocumento"].ToString() == "Comprobante")
                {
                    RecDetalle = new Record();
                    RecDetalle.Add("Sys_TimeStamp", DateTime.Now);
                    if (Update)
                    {
                        RecDetalle.Add("Sys_GUID", row1["uuid"].ToString());
                    }
                    else
                    {
                        RecDetalle.Add("Sys_GUID", Guid.NewGuid().ToString().ToUpper().Replace("-", ""));
                    }
                    RecDetalle.Add("uf_Monto", (decimal)row1["Monto"]);
                    RecDetalle.Add("uf_RFC", row1["RFC"].ToString());
                    // For comprobantes, the payload's uuid is also stored as uf_uuid, the column
                    // isAsoc searches.
                    RecDetalle.Add("uf_uuid", row1["uuid"].ToString());
                    RecDetalle.Add("FK_DPoliza", cdpolizaSys_Pk);
                    RecDetalle.Add("Tipo", "Comprobante");
                    Detalles.Add(RecDetalle);
                }
            }
            return Detalles;
        }
        /// <summary>
        /// Fallback for when a plain document insert fails. It reads a sys_pk from
        /// ut_sat_comprobante by the record's Sys_GUID, deletes the row with that sys_pk from
        /// TableName, inserts the record, and commits the transaction InsertarDetalleByTipo opened.
        /// Failures roll back if a transaction is still open, and return false.
        /// </summary>
        private bool DeleteInsertDetalle(Record RecDetalle, string TableName)
        {
            try
            {
                int sys_pk = dkDataBase.GetInt("Select sys_pk from ut_sat_comprobante where sys_guid=@guid", new Record("guid", RecDetalle["Sys_GUID"]));
                dkDataBase.Delete(TableName, "sys_pk=@pk", new Record("pk", sys_pk));
                dkDataBase.Insert(TableName, RecDetalle);
                dkDataBase.Commit();
                return true;
            }
            catch (Exception)
            {
                if (dkDataBase.IsTransactionInProgress) dkDataBase.RollBack();
                return false;
            }
        }
        /// <summary>
        /// Opens a transaction and inserts the document into the table for its type. If the insert
        /// throws, DeleteInsertDetalle retries within the same transaction. Each of the three known
        /// types returns true whatever the outcome of the retry.
        /// </summary>
        private bool InsertarDetalleByTipo(Record RecDetalle, string Tipo)
        {
            dkDataBase.BeginTrans();
            switch (Tipo)
            {
                case "Cheque":
                    try
                    {
                        dkDataBase.Insert("ut_sat_cheque", RecDetalle);
                        dkDataBase.Commit();
                    }
                    catch (Exception)
                    {
                        DeleteInsertDetalle(RecDetalle, "ut_sat_cheque");
                    }
                    return true;
                case "Transferencia":
                    try
                    {
                        dkDataBase.Insert("ut_sat_spei", RecDetalle);
                        dkDataBase.Commit();
                    }
                    catch (Exception)
                    {
                        DeleteInsertDetalle(RecDetalle, "ut_sat_spei");
                    }
                    return true;

                case "Comprobante":
                    try
                    {
                        dkDataBase.Insert("ut_sat_comprobante", RecDetalle);
                        dkDataBase.Commit();
                    }
                    catch (Exception)
                    {
                        DeleteInsertDetalle(RecDetalle, "ut_sat_comprobante");
                    }
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Removes a stored poliza by Sys_GUID in one transaction before ActualizarPoliza inserts
        /// the new version. Errors roll back and are not reported.
        /// </summary>
        private void DeletePoliza(string sys_guid)
        {
            try
            {
                dkDataBase.BeginTrans();
                DeleteCPoliza(dkDataBase.GetInt("SELECT sys_pk FROM cpoliza WHERE sys_guid = @guid;", new Record("guid", sys_guid)));
                dkDataBase.Commit();
            }
            catch (Exception)
            {
                dkDataBase.RollBack();
            }
        }
        /// <summary>
        /// Folio and line rows go first, so the header is removed last.
        /// </summary>
        private void DeleteCPoliza(int sys_pk)
        {
            DeleteFolios(sys_pk);
            DeleteDetallesPoliza(sys_pk);
            dkDataBase.Delete("cpoliza", "sys_pk=@pk", new Record("pk", sys_pk));
        }
        private void DeleteDetallesPoliza(int sys_pk)
        {
            dkDataBase.Delete("cdpoliza", "FK_Cpoliza_Detalle=@pk", new Record("pk", sys_pk));
        }
        /// <summary>
        /// Deletes the cheque, comprobante and transfer rows of one line, found by its Sys_GUID.
        /// </summary>
        private void DeleteDetallesSAT(string Sys_GUID)
        {
            int FKDPoliza = dkDataBase.GetInt("Select Sys_PK from cdpoliza where Sys_GUID = @Sys_GUID", new Record("Sys_GUID", Sys_GUID));
            dkDataBase.Delete("ut_sat_cheque", "FK_Dpoliza=@FKDPoliza", new Record("FKDPoliza", FKDPoliza));
            dkDataBase.Delete("ut_sat_comprobante", "FK_Dpoliza=@FKDPoliza", new Record("FKDPoliza", FKDPoliza));
            dkDataBase.Delete("ut_sat_spei", "FK_Dpoliza=@FKDPoliza", new Record("FKDPoliza", FKDPoliza));
        }
        private void DeleteFolios(int sys_pk)
        {
            dkDataBase.Delete("foliospolizas", "fk_poliza=@fk_poliza", new Record("fk_poliza", sys_pk));
        }
        /// <summary>
        /// Returns one UPDATE that adds a line amount to its movement column: Tipo 0 adds Debe to
        /// the D column of Periodo, and otherwise Haber goes to the H column. For example, Debe
        /// 1500.25 in period 3 on sys_pk 57 gives UPDATE ccontable SET
        /// D03=(ifnull(D03,0.00)+1500.25) WHERE sys_pk=57. The amount is formatted with the current
        /// culture, so the text is valid SQL only where that culture uses a dot as the decimal
        /// separator.
        /// </summary>
        private string BuildQuery(decimal Debe, decimal Haber, int Periodo, int Tipo, Record Account)
        {
            decimal DebeP = 0;
            decimal HaberP = 0;
            decimal DebeActual = 0;

            decimal HaberActual = 0;

            DebeP = Debe;
            HaberP = Haber;

            decimal Valor = 0;

            StringBuilder sb = new StringBuilder();
            string Column = "";

            if (Tipo == 0)
            {
                Column = Enum.GetName(typeof(DebePeriodo), Periodo);
                Valor = Debe;
            }
            else
            {
                Column = Enum.GetName(typeof(HaberPeriodo), Periodo);
                Valor = Haber;
            }
            List<string> saldos = ReturnSaldos(Periodo);
            // ifnull makes a NULL column count as 0 before the addition.
            sb.AppendFormat("UPDATE ccontable SET {0}=(ifnull({0},0.00)+{1}) ", Column, Valor);
            sb.AppendFormat(" WHERE sys_pk={0}", Account["sys_pk"].ToString());

            return sb.ToString();
        }
        /// <summary>
        /// Like BuildQuery, but also shifts every S column from Periodo through SFinal by the
        /// line's net amount plus SInicial. The net is Debe minus Haber for accounts with tipo 0,
        /// and Haber minus Debe otherwise. For example, tipo 0 with Debe 100, Haber 0 and period 11
        /// yields D11=(ifnull(D11,0.00)+100), then sets S11, S12 and SFinal each to its old value
        /// plus 100 plus SInicial.
        /// </summary>
        private string BuildQueryParent(decimal Debe, decimal Haber, int Periodo, int Tipo, Record Account)
        {
            decimal DebeP = 0;
            decimal HaberP = 0;
            decimal DebeActual = 0;
            decimal HaberActual = 0;
            decimal multiplicador = 0;
            decimal Diferencia = 0;
            decimal Valor = 0;
            StringBuilder sb = new StringBuilder();
            string Column = "";

            if (Tipo == 0)
            {
                Column = Enum.GetName(typeof(DebePeriodo), Periodo);
                Valor = Debe;
            }
            else
            {
                Column = Enum.GetName(typeof(HaberPeriodo), Periodo);
                Valor = Haber;
            }
            List<string> saldos = ReturnSaldos(Periodo);
            sb.AppendFormat("UPDATE ccontable SET {0}=(ifnull({0},0.00)+{1}), ", Column, Valor);
            DebeP = Debe;
            HaberP = Haber;
            foreach (string j in saldos)
            {
                if (Convert.ToInt32(Account["tipo"]) == 0)
                {
                    multiplicador = decimal.One;
                    Diferencia = (DebeP - HaberP) * multiplicador;
                    // IndexOf finds the current item because the names in the list are distinct.
                    // The last name omits the trailing comma so the WHERE clause follows cleanly.
                    if (saldos.IndexOf(j) == saldos.Count - 1)
                    {
                        sb.AppendFormat("{0} = (ifnull({0},0.00) + {1}) + ifnull(SInicial, 0.00)", j, Diferencia);
                    }
                    else
                    {
                        sb.AppendFormat("{0} = (ifnull({0},0.00) + {1}) + ifnull(SInicial, 0.00),", j, Diferencia);
                    }
                }
                else
                {
                    multiplicador = decimal.MinusOne;
                    Diferencia = (DebeP - HaberP) * multiplicador;
                    if (saldos.IndexOf(j) == saldos.Count - 1)
                    {
                        sb.AppendFormat("{0} = (ifnull({0},0.00) + {1}) + ifnull(SInicial, 0.00)", j, Diferencia);
                    }
                    else
                    {
                        sb.AppendFormat("{0} = (ifnull({0},0.00) + {1}) + ifnull(SInicial, 0.00),", j, Diferencia);
                    }
                }
            }

            sb.AppendFormat(" WHERE sys_pk={0}", Account["sys_pk"].ToString());
            return sb.ToString();
        }
        /// <summary>
        /// Mirror of BuildQuery that subtracts the amount; for example, Haber 300 in period 3 on
        /// sys_pk 57 gives UPDATE ccontable SET H03=(ifnull(H03,0.00)-300) WHERE sys_pk=57. The
        /// same current-culture formatting of the amount applies.
        /// </summary>
        private string BuildQueryDes(decimal Debe, decimal Haber, int Periodo, int Tipo, Record Account)
        {
            decimal DebeP = 0;
            decimal HaberP = 0;
            decimal DebeActual = 0;
            decimal HaberActual = 0;

            DebeP = Debe;
            HaberP = Haber;

            decimal Valor = 0;

            StringBuilder sb = new StringBuilder();
            string Column = "";

            if (Tipo == 0)
            {
                Column = Enum.GetName(typeof(DebePeriodo), Periodo);
                Valor = Debe;
            }
            else
            {
                Column = Enum.GetName(typeof(HaberPeriodo), Periodo);
                Valor = Haber;
            }
            List<string> saldos = ReturnSaldos(Periodo);
            sb.AppendFormat("UPDATE ccontable SET {0}=(ifnull({0},0.00)-{1}) ", Column, Valor);
            sb.AppendFormat(" WHERE sys_pk={0}", Account["sys_pk"].ToString());

            return sb.ToString();
        }
        /// <summary>
        /// Mirror of BuildQueryParent that subtracts: the movement column loses the amount, and
        /// each S column from Periodo through SFinal loses the signed net amount and then gains
        /// SInicial.
        /// </summary>
        private string BuildQueryParentDes(decimal Debe, decimal Haber, int Periodo, int Tipo, Record Account)
        {
            decimal DebeP = 0;
            decimal HaberP = 0;
            decimal DebeActual = 0;
            decimal HaberActual = 0;
            decimal multiplicador = 0;
            decimal Diferencia = 0;
            decimal Valor = 0;
            StringBuilder sb = new StringBuilder();
            string Column = "";

            if (Tipo == 0)
            {
                Column = Enum.GetName(typeof(DebePeriodo), Periodo);
                Valor = Debe;
            }
            else
            {
                Column = Enum.GetName(typeof(HaberPeriodo), Periodo);
                Valor = Haber;
            }
            List<string> saldos = ReturnSaldos(Periodo);
            sb.AppendFormat("UPDATE ccontable SET {0}=(ifnull({0},0.00)-{1}), ", Column, Valor);
            DebeP = Debe;
            HaberP = Haber;
            foreach (string j in saldos)
            {
                if (Convert.ToInt32(Account["tipo"]) == 0)
                {
                    multiplicador = decimal.One;
                    Diferencia = (DebeP - HaberP) * multiplicador;
                    if (saldos.IndexOf(j) == saldos.Count - 1)
                    {
                        // ifnull(col,00) yields the number zero, the same as 0.00 in the adding
                        // builder.
                        sb.AppendFormat("{0} = (ifnull({0},00) - {1}) + ifnull(SInicial, 0.00)", j, Diferencia);
                    }
                    else
                    {
                        sb.AppendFormat("{0} = (ifnull({0},00) - {1}) + ifnull(SInicial, 0.00),", j, Diferencia);
                    }
                }
                else
                {
                    multiplicador = decimal.MinusOne;
                    Diferencia = (DebeP - HaberP) * multiplicador;
                    if (saldos.IndexOf(j) == saldos.Count - 1)
                    {
                        sb.AppendFormat("{0} = (ifnull({0},00) - {1}) + ifnull(SInicial, 0.00)", j, Diferencia);
                    }
                    else
                    {
                        sb.AppendFormat("{0} = (ifnull({0},00) - {1}) + ifnull(SInicial, 0.00),", j, Diferencia);
                    }
                }
            }

            sb.AppendFormat(" WHERE sys_pk={0}", Account["sys_pk"].ToString());
            return sb.ToString();
        }
        #endregion
    }
}
