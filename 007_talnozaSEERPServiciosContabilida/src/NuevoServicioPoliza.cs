/*
 * Receives one accounting voucher as serialized text, optionally Base64 encoded, and writes it to
 * the database. The parsed table's properties supply the header and folio fields, and each of its
 * rows is one line, which may carry its own encoded table of bank and invoice attachments.
 * ActualizarPoliza is the entry point: it opens the shared connection, caches ccontable for
 * account lookups, and uses the stored flags to choose between insert, delete then reinsert, or
 * refusal. Each write runs in its own transaction on the shared dkDataBase connection, so the
 * header, folios and each line commit separately. Failures in header, folio and delete steps reach
 * the caller and come back as an error message, while failures on a line or attachment are
 * swallowed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using talnoza.Devkron;
using talnoza.API.DB;
using talnoza.SE.Admin.DB;

namespace talnoza.SE.ERP.ServiciosContabilidad
{
    /// <summary>
    /// Keeps one lazily opened connection and the cached account table as instance state, so each
    /// call of ActualizarPoliza reuses them.
    /// </summary>
    public class NuevoServicioPoliza : ServicePack
    {
        /// <summary>
        /// Stays null until OpenConnection runs. Every database helper below dereferences it, so
        /// they depend on ActualizarPoliza having opened it first.
        /// </summary>
        private talnoza.API.DB.Devkron dkDataBase { get; set; }
        /// <summary>
        /// Joins the trimmed repository setting, a slash only when that setting is not blank, the
        /// connection and the application. For example, repository "srv", Connection "c1" and
        /// Application "app" give "srv/c1@app", and a blank repository gives "c1@app".
        /// </summary>
        public string FullQName()
        {
            string cnn = Config.var_se_cnn_repo.Trim();
            if (!string.IsNullOrWhiteSpace(cnn)) cnn += "/";
            return cnn + Connection + "@" + Application;
        }
        public string Application { get; set; }
        public string Connection { get; set; }
        public string Session { get; set; }

        public string uriClient { get; set; }
        public string uriServer { get; set; }
        public bool Debug { get; set; }
        public string DebugUser { get; set; }
        public string DebugPWD { get; set; }
        public DataTable Ccontable { get; set; }
        public decimal ParentDebe;
        public decimal ParentHaber;

        /// <summary>
        /// Builds the connection only once. Debug mode signs in with DebugUser and DebugPWD, and
        /// otherwise the existing Session is passed.
        /// </summary>
        private void OpenConnection()
        {
            if (dkDataBase == null)
            {
                if (Debug)
                {
                    dkDataBase = new talnoza.API.DB.Devkron(FullQName(), DebugUser, DebugPWD);
                }
                else
                {
                    dkDataBase = new talnoza.API.DB.Devkron(FullQName(), Session);
                }
            }

        }
        /// <summary>
        /// Returns a user-facing message instead of throwing. A blank Data returns "?" without
        /// touching the database, and any exception that escapes becomes "Ocurrió un error: " plus
        /// its message.
        /// </summary>
        public string ActualizarPoliza(string Data, bool Encoded)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Data))
                {
                    string sys_pk = "";
                    // When Encoded is set, the text is Base64 decoded and read as UTF-8 before
                    // parsing. Invalid Base64 throws here and ends up in the error message.
                    if (Encoded) Data = Encoding.UTF8.GetString(Convert.FromBase64String(Data));
                    Record recCPoliza = new Record();
                    dkl.DataTable dkTable = new dkl.DataTable();
                    dkTable.FromString(Data);
                    // The record gets its values from the table's properties, and it also serves
                    // as the parameter set for the Sys_GUID lookups in CheckState and
                    // InsertCpoliza.
                    recCPoliza = PropertyToRecordCPoliza(recCPoliza, dkTable);

                    OpenConnection();
                    // The whole account table is loaded once per call, so CuentaByCodigo can
                    // resolve every line's account code in memory.
                    Ccontable = dkDataBase.GetTable("Select * from ccontable", (Record)null);
                    var estado = CheckState(recCPoliza);
                    // The state numbers come from CheckState: 0 means not found, 1 means editable,
                    // 2 means applied and 3 means audited.
                    switch (estado)
                    {
                        case 0: //No existe, se inserta en este caso
                            sys_pk = InsertCpoliza(recCPoliza);
                            InsertFolios(dkTable, sys_pk);
                            InsertDetalles(dkTable, sys_pk);
                            return "Se guardó la póliza exitosamente";
                        case 1: //Se puede actualizar, se actualiza en este caso
                            // An update replaces rather than edits. The old header, folios, lines
                            // and attachments are deleted in one transaction, then the header is
                            // inserted again under the same Sys_GUID, and its key is read back so
                            // the new folios and lines point to it.
                            DeletePoliza(recCPoliza["Sys_GUID"].ToString());
                            sys_pk = InsertCpoliza(recCPoliza);
                            InsertFolios(dkTable, sys_pk);
                            InsertDetalles(dkTable, sys_pk);
                            return "Se actualizó la póliza exitosamente";
                        case 2: //No se puede actualizar

                            return "No se puede actualizar una póliza que ya ha sido aplicada previamente, debe desaplicarla antes.";

                        case 3: //No se puede actualizar
                            return "No se puede actualizar una póliza que ya ha sido auditada previamente, debe desauditarla antes.";
                        default:
                            return "?";
                    }
                }
            }
            catch (Exception error)
            {
                return "Ocurrió un error: " + error.Message;
            }
            // Reached only when Data is blank.
            return "?";
        }
        /// <summary>
        /// Reads the stored flags of the voucher whose Sys_GUID matches rec. A null table counts as
        /// not found, and only the first returned row is examined.
        /// </summary>
        private int CheckState(Record rec)
        {
            DataTable tableRes = new DataTable();

            tableRes = dkDataBase.GetTable("Select Sys_GUID, Auditada, Aplicada from cpoliza where Sys_GUID=@Sys_GUID", rec);

            if (tableRes == null)
            {
                return 0;
            }

            // Auditada is tested before Aplicada, so a voucher that is both audited and applied
            // reports 3.
            if (Convert.ToBoolean(tableRes.Rows[0]["Auditada"]))
                return 3;
            if (Convert.ToBoolean(tableRes.Rows[0]["Aplicada"]))
                return 2;
            return 1;

        }
        /// <summary>
        /// Copies only the properties that are present. Apart from Sys_TimeStamp, a missing
        /// property leaves its column out of the record rather than setting it to null.
        /// </summary>
        private Record PropertyToRecordCPoliza(Record rec, dkl.DataTable dkTable)
        {
            rec.Add("Sys_TimeStamp", DateTime.Now);
            // Dashes are removed and letters upper-cased. This gives the same 32-character form as
            // the GUIDs generated elsewhere, so lookups by Sys_GUID match.
            if (dkTable.Properties.ContainsKey("GUID")) { rec.Add("Sys_GUID", dkTable.Properties["GUID"].ToString().Replace("-", "").ToUpper()); }
            if (dkTable.Properties.ContainsKey("Referencia")) { rec.Add("Referencia", dkTable.Properties["Referencia"].ToString()); }
            if (dkTable.Properties.ContainsKey("Concepto")) { rec.Add("Concepto", dkTable.Properties["Concepto"].ToString()); }
            if (dkTable.Properties.ContainsKey("Fecha")) { rec.Add("Fecha", Convert.ToDateTime(dkTable.Properties["Fecha"])); }
            if (dkTable.Properties.ContainsKey("Tipo")) { rec.Add("Tipo", dkTable.Properties["Tipo"].ToString()); }
            if (dkTable.Properties.ContainsKey("Debe"))
            {
                // This is an unboxing cast, so the stored value must already be a boxed decimal. A
                // double or string here throws InvalidCastException, and the whole call fails.
                decimal value = (decimal)dkTable.Properties["Debe"];
                rec["Debe"] = value;
            }
            if (dkTable.Properties.ContainsKey("Haber"))
            {
                decimal value = (decimal)dkTable.Properties["Haber"];
                rec["Haber"] = value;
            }
            if (dkTable.Properties.ContainsKey("Periodo")) { rec.Add("Periodo", dkTable.Properties["Periodo"].ToString()); }

            // Any failure while reading Notas is ignored, and the record is then saved without it.
            if (dkTable.Properties.ContainsKey("Notas")) { try { rec.Add("Notas", dkTable.Properties["Notas"].ToString()); } catch { } }
            if (dkTable.Properties.ContainsKey("Aplicada")) { rec.Add("Aplicada", Convert.ToBoolean(dkTable.Properties["Aplicada"])); }
            if (dkTable.Properties.ContainsKey("Auditada")) { rec.Add("Auditada", Convert.ToBoolean(dkTable.Properties["Auditada"])); }

            return rec;
        }
        private string InsertCpoliza(Record rec)
        {
            string sys_pk = "";
            try
            {
                dkDataBase.BeginTrans();
                dkDataBase.Insert("cpoliza", rec);
                // The key read back is the new row's sys_pk, upper-cased as a string. Callers pass
                // it on as the foreign key for folios and lines; a failed insert is rolled back and
                // its error goes on to the caller.
                sys_pk = dkDataBase.GetScalar("Select sys_pk from cpoliza where Sys_GUID = @Sys_GUID", rec).ToString().ToUpper();
                dkDataBase.Commit();
            }
            catch (Exception)
            {
                dkDataBase.RollBack();
                // Besides the rollback, the connection is closed before the error is rethrown.
                dkDataBase.Close();
                throw;
            }
            return sys_pk;
        }
        /// <summary>
        /// Writes one folio row for the header in its own transaction. Any failure is rolled back
        /// and rethrown, which leaves the already committed header in place.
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
                dkDataBase.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Each line is committed separately. A failed line insert is rolled back and skipped, so
        /// the voucher can be saved with fewer lines than it was sent with.
        /// </summary>
        private void InsertDetalles(dkl.DataTable dkTable, string sys_pk)
        {
            foreach (DataRow row in dkTable.Rows)
            {
                string tipoSAT = "";
                // This call sits outside any try block, so a conversion error on a line escapes to
                // ActualizarPoliza after the header, the folios and the earlier lines have already
                // been committed.
                Record recT = TableToRecord(row, sys_pk);
                dkDataBase.BeginTrans();
                try
                {
                    dkDataBase.Insert("cdpoliza", recT);
                    dkDataBase.Commit();
                }
                catch (Exception)
                {
                    dkDataBase.RollBack();
                }

                // Any exception while attaching the SAT documents is swallowed, so the remaining
                // attachments of this line are skipped and the loop moves on to the next line.
                try
                {
                    List<Record> recList = new List<Record>();
                    // The line's key is read back through the fresh GUID that TableToRecord
                    // generated, because the attachments reference the line by Sys_PK.
                    int cdpoliza_sys_pk = dkDataBase.GetInt("Select Sys_PK from cdpoliza where Sys_GUID = @Sys_GUID", recT);
                    recList = TableDetallesToRecord(row, sys_pk, cdpoliza_sys_pk, false);
                    if (recList.Count > 0)
                    {
                        foreach (Record rec in recList)
                        {
                            // Tipo only routes the record to its table and is not a column there,
                            // so it is read and then removed before the insert.
                            tipoSAT = rec["Tipo"].ToString();
                            rec.Remove("Tipo");
                            InsertarDetalleByTipo(rec, tipoSAT);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Every call generates a new Sys_GUID, so folios are never matched across updates.
        /// Replacement relies on DeleteFolios removing the old rows by fk_poliza.
        /// </summary>
        private Record PropertyToRecordFolios(dkl.DataTable dkTable)
        {
            Record rec = new Record();
            rec.Add("Sys_TimeStamp", DateTime.Now);
            rec.Add("Sys_GUID", System.Guid.NewGuid().ToString().Replace("-", "").ToUpper());
            rec.Add("Sys_DTCreated", DateTime.Now);
            // Tipo is required here with no ContainsKey check. When it is missing or not numeric,
            // InsertFolios rolls back and the error reaches the caller.
            rec.Add("fk_Tipo", Convert.ToInt32(dkTable.Properties["Tipo"]));
            if (dkTable.Properties.ContainsKey("ejercicio")) { rec.Add("ejercicio", dkTable.Properties["ejercicio"].ToString()); }
            // The input key is Periodo but the column written is lowercase periodo. Its value is
            // converted to an integer here, whereas the header stores it as a string.
            if (dkTable.Properties.ContainsKey("Periodo")) { rec.Add("periodo", Convert.ToInt32(dkTable.Properties["Periodo"])); }
            if (dkTable.Properties.ContainsKey("fe")) { rec.Add("fe", dkTable.Properties["fe"].ToString()); }
            if (dkTable.Properties.ContainsKey("fet")) { rec.Add("fet", Convert.ToDecimal(dkTable.Properties["fet"])); }
            if (dkTable.Properties.ContainsKey("fp")) { rec.Add("fp", Convert.ToDecimal(dkTable.Properties["fp"])); }
            if (dkTable.Properties.ContainsKey("fpt")) { rec.Add("fpt", dkTable.Properties["fpt"].ToString()); }
            return rec;
        }
        /// <summary>
        /// Builds one cdpoliza row from an input line, with a new GUID and a foreign key to the
        /// header. A Debe, Haber or TipoCambio value that Convert.ToDecimal cannot convert throws.
        /// </summary>
        private Record TableToRecord(DataRow row, string sys_pk)
        {
            Record rec = new Record();
            rec.Add("Sys_TimeStamp", DateTime.Now);
            rec.Add("Sys_GUID", System.Guid.NewGuid().ToString().Replace("-", "").ToUpper());
            try { rec.Add("Concepto", row["ConceptosMovimiento"].ToString()); } catch (Exception) { }
            rec.Add("Debe", Convert.ToDecimal(row["Debe"]));
            rec.Add("Haber", Convert.ToDecimal(row["Haber"]));
            rec.Add("TCambio", Convert.ToDecimal(row["TipoCambio"]));
            rec.Add("FK_CPoliza_Detalle", sys_pk);
            // An account code that is not in Ccontable yields an empty string, and that value is
            // stored as ICuenta.
            rec.Add("ICuenta", CuentaByCodigo(row["NumeroCuenta"].ToString()));
            // The department lookup runs twice, once to test and once to store. IDepto is left out
            // when the description does not resolve to a non-blank key.
            if (!string.IsNullOrWhiteSpace(DeptoByDescripcion(row["Departamento"].ToString())))
            {
                rec.Add("IDepto", DeptoByDescripcion(row["Departamento"].ToString()));
            }
            return rec;
        }
        /// <summary>
        /// Searches the cached account table in memory instead of querying the database. It returns
        /// the first column of the first row whose Codigo matches, or "" when there is no match or
        /// the table was never loaded.
        /// </summary>
        private string CuentaByCodigo(string codigo)
        {
            string cuentastr = "";
            try
            {
                if (Ccontable != null)
                {
                    // Single quotes are doubled for the DataTable filter syntax. For example, the
                    // code 10'1 becomes the filter Codigo='10''1', and a null code matches an
                    // empty Codigo.
                    var cuenta = Ccontable.Select("Codigo='" + (codigo ?? "").Replace("'", "''") + "'");
                    if (cuenta != null)
                    {
                        // When nothing matches, Select returns an empty array, so indexing it
                        // throws. The catch below then turns that into the "" result.
                        cuentastr = cuenta[0][0].ToString();
                    }
                }

            }
            catch (Exception)
            {

            }
            return cuentastr;
        }
        /// <summary>
        /// Resolves a department key by exact Descripcion with a parameterized query. Any failure
        /// returns "".
        /// </summary>
        private string DeptoByDescripcion(string Departamento)
        {
            string sys_pk = "";
            try
            {
                Record rec = new Record("Descripcion", Departamento);
                sys_pk = dkDataBase.GetStr("Select sys_pk from cdepartamento where Descripcion = @Descripcion;", rec);
                return sys_pk;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Decodes the line's DetalleSAT column, Base64 text holding a serialized table, into one
        /// record per Cheque, Transferencia or Comprobante row. Rows with any other TipoDocumento
        /// are ignored, and a missing or empty DetalleSAT yields an empty list.
        /// </summary>
        private List<Record> TableDetallesToRecord(DataRow row, string sys_pk, int cdpolizaSys_Pk, bool Update)
        {
            List<Record> recordlist = new List<Record>();
            Record rec;
            string detalles = row["DetalleSAT"].ToString();
            if (string.IsNullOrEmpty(detalles))
            {
                return recordlist;
            }
            // The attachment table is always Base64 encoded, regardless of the Encoded flag on the
            // outer document.
            var detallesDecoded = Encoding.UTF8.GetString(Convert.FromBase64String(detalles));
            dkl.DataTable dkTable = new dkl.DataTable();
            dkTable.FromString(detallesDecoded);
            foreach (DataRow dr in dkTable.Rows)
            {
                if (dr["TipoDocumento"].ToString() == "Cheque")
                {
                    rec = new Record();
                    rec.Add("Sys_TimeStamp", DateTime.Now);
                    // With Update set, the GUID sent in the input's uuid column is kept.
                    // InsertDetalles always passes false, so every cheque and transfer gets a new
                    // GUID.
                    if (Update)
                    {
                        rec.Add("Sys_GUID", dr["uuid"].ToString());
                    }
                    else
                    {
                        rec.Add("Sys_GUID", System.Guid.NewGuid().ToString().Replace("-", "").ToUpper());
                    }
                    rec.Add("uf_Num", dr["Numero"].ToString());
                    rec.Add("uf_Banco", dr["ClaveBanco"].ToString());
                    rec.Add("uf_CtaOri", dr["CuentaOrigen"].ToString());
                    // The date stored is the moment of saving, not a value from the input row.
                    rec.Add("uf_Fecha", DateTime.Now);
                    // Monto is unboxed directly, so it must arrive as a decimal. Any other type
                    // throws, and InsertDetalles then drops every attachment of this line.
                    rec.Add("uf_Monto", (decimal)dr["Monto"]);
                    rec.Add("uf_Benef", dr["Beneficiario"].ToString());
                    rec.Add("uf_RFC", dr["RFC"].ToString());
                    rec.Add("FK_DPoliza", cdpolizaSys_Pk);
                    rec.Add("Tipo", "Cheque");
                    recordlist.Add(rec);
                }
                else if (dr["TipoDocumento"].ToString() == "Transferencia")
                {
                    rec = new Record();
                    rec.Add("Sys_TimeStamp", DateTime.Now);
                    if (Update)
                    {
                        rec.Add("Sys_GUID", dr["uuid"].ToString());
                    }
                    else
                    {
                        rec.Add("Sys_GUID", System.Guid.NewGuid().ToString().Replace("-", "").ToUpper());
                    }
                    rec.Add("uf_CtaOri", dr["CuentaOrigen"].ToString());
                    rec.Add("uf_BancoOri", dr["ClaveBancoOrigen"].ToString());
                    rec.Add("uf_CtaDest", dr["CuentaDestino"].ToString());
                    rec.Add("uf_BancoDest", dr["ClaveBancoDestino"].ToString());
                    rec.Add("uf_Fecha", DateTime.Now);
                    rec.Add("uf_Monto", (decimal)dr["Monto"]);
                    rec.Add("uf_Benef", dr["Beneficiario"].ToString());
                    rec.Add("uf_RFC", dr["RFC"].ToString());
                    rec.Add("FK_DPoliza", cdpolizaSys_Pk);
                    rec.Add("Tipo", "Transferencia");
                    recordlist.Add(rec);
                }
                else if (dr["TipoDocumento"].ToString() == "Comprobante")
                {
                    // Comprobante rows always take their GUID from uf_guid, whatever Update is,
                    // and keep the invoice's own identifier separately in uf_uuid.
                    rec = new Record();
                    rec.Add("Sys_TimeStamp", DateTime.Now);
                    if (Update)
                    {
                        rec.Add("Sys_GUID", dr["uf_guid"].ToString());
                    }
                    else
                    {
                        rec.Add("Sys_GUID", dr["uf_guid"].ToString());
                    }
                    rec.Add("uf_Monto", (decimal)dr["Monto"]);
                    rec.Add("uf_RFC", dr["RFC"].ToString());
                    rec.Add("uf_uuid", dr["uuid"].ToString());
                    rec.Add("FK_DPoliza", cdpolizaSys_Pk);
                    rec.Add("Tipo", "Comprobante");
                    recordlist.Add(rec);
                }
            }
            return recordlist;
        }

        /// <summary>
        /// The transaction is opened before the switch. This returns true for the three known types
        /// even if the insert failed (it is rolled back), and false for any other type.
        /// </summary>
        private bool InsertarDetalleByTipo(Record RecDetalle, string Tipo)
        {
            // The Tipo values produced by TableDetallesToRecord are only these three, which map to
            // ut_sat_cheque, ut_sat_spei and ut_sat_comprobante.
            dkDataBase.BeginTrans();
            switch (Tipo)
            {
                case "Cheque":
                    try
                    {
                        dkDataBase.Insert("ut_sat_cheque", RecDetalle);
                        dkDataBase.Commit();
                    }
                    catch
                    {
                        dkDataBase.RollBack();
                    }
                    return true;
                case "Transferencia":
                    try
                    {
                        dkDataBase.Insert("ut_sat_spei", RecDetalle);
                        dkDataBase.Commit();
                    }
                    catch
                    {
                        dkDataBase.RollBack();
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
                        dkDataBase.RollBack();
                    }
                    return true;

            }
            return false;
        }

        private void DeletePoliza(string sys_guid)
        {
            try
            {
                dkDataBase.BeginTrans();
                // Children are deleted before the header inside one transaction: folios first,
                // then the lines' SAT attachments and the lines, then cpoliza. If any step fails,
                // the whole delete is rolled back and its error goes on to the caller.
                DeleteCPoliza(dkDataBase.GetInt("SELECT sys_pk FROM cpoliza WHERE sys_guid = @guid;", new Record("guid", sys_guid)));
                dkDataBase.Commit();
            }
            catch (Exception)
            {
                dkDataBase.RollBack();
                throw;
            }
        }
        /// <summary>
        /// Deletes children before parents. Attachments are removed line by line while the cdpoliza
        /// rows still exist, because DeleteDetallesSAT looks up each line's Sys_PK by its GUID.
        /// </summary>
        private void DeleteCPoliza(int sys_pk)
        {
            DeleteFolios(sys_pk);
            DataTable lineas = dkDataBase.GetTable("SELECT Sys_GUID FROM cdpoliza WHERE FK_Cpoliza_Detalle=@pk", new Record("pk", sys_pk));
            // A null table is treated as having no lines, and the attachment cleanup is skipped.
            if (lineas != null) foreach (DataRow linea in lineas.Rows) DeleteDetallesSAT(linea["Sys_GUID"].ToString());
            DeleteDetallesPoliza(sys_pk);
            dkDataBase.Delete("cpoliza", "sys_pk=@pk", new Record("pk", sys_pk));
        }

        private void DeleteDetallesPoliza(int sys_pk)
        {
            dkDataBase.Delete("cdpoliza", "FK_Cpoliza_Detalle=@pk", new Record("pk", sys_pk));
        }

        /// <summary>
        /// Clears a line's attachments from all three SAT tables, whatever their type, so the
        /// caller needs no record of which kinds the line had.
        /// </summary>
        private void DeleteDetallesSAT(string Sys_GUID)
        {
            var FKDPoliza = dkDataBase.GetInt("Select Sys_PK from cdpoliza where Sys_GUID = @Sys_GUID", new Record("Sys_GUID", Sys_GUID));
            dkDataBase.Delete("ut_sat_cheque", "FK_Dpoliza=@FKDPoliza", new Record("FKDPoliza", FKDPoliza));
            dkDataBase.Delete("ut_sat_comprobante", "FK_Dpoliza=@FKDPoliza", new Record("FKDPoliza", FKDPoliza));
            dkDataBase.Delete("ut_sat_spei", "FK_Dpoliza=@FKDPoliza", new Record("FKDPoliza", FKDPoliza));
        }

        private void DeleteFolios(int sys_pk)
        {
            dkDataBase.Delete("foliospolizas", "fk_poliza=@fk_poliza", new Record("fk_poliza", sys_pk));
        }
    }
}
