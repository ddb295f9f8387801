/*
 * Builds an accounting report as a DataTable from a line-based template stored in contenido.
 * Boolean flags choose which columns appear (debe, haber, saldo, presupuesto, saldo inicial), and
 * anual chooses between all twelve months and the single periodo. BuildReportQuery first fetches
 * an empty skeleton whose columns match the data queries. It then walks the template lines and, by
 * each line's first character, adds header rows, summed rubros, single accounts or rubro detail
 * rows, each read through the Devkron handle with SQL text from BuildTableStructure. Set the flags
 * and periodo before calling, because every query is built from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using talnoza.API.DB;
using System.Data;

namespace talnoza.SE.ERP.ServiciosContabilidad
{
    public class Reporte : Record
    {
        /// <summary>
        /// Only the second constructor sets this handle, and every query in BuildReportQuery goes
        /// through it.
        /// </summary>
        private talnoza.API.DB.Devkron dkDataBase { get; set; }
        /// <summary>
        /// String settings live in the Record dictionary: the getter returns null when the key is
        /// absent and an empty string when the stored value is null.
        /// </summary>
        public string nombre { get { return this.ContainsKey("nombre") ? (this["nombre"] ?? "").ToString() : null; } set { this["nombre"] = value; } }
        public string contenido { get { return this.ContainsKey("contenido") ? (this["contenido"] ?? "").ToString() : null; } set { this["contenido"] = value; } }
        public string permiso { get { return this.ContainsKey("permiso") ? (this["permiso"] ?? "").ToString() : null; } set { this["permiso"] = value; } }
        /// <summary>
        /// Flag getters return false when the key is absent; a stored null is read as 0, which also
        /// gives false.
        /// </summary>
        public bool anual { get { return this.ContainsKey("anual") && Convert.ToBoolean(this["anual"] ?? 0); } set { this["anual"] = value; } }
        public bool debe { get { return this.ContainsKey("debe") && Convert.ToBoolean(this["debe"] ?? 0); } set { this["debe"] = value; } }
        public bool haber { get { return this.ContainsKey("haber") && Convert.ToBoolean(this["haber"] ?? 0); } set { this["haber"] = value; } }
        public bool saldoinicial { get { return this.ContainsKey("saldoinicial") && Convert.ToBoolean(this["saldoinicial"] ?? 0); } set { this["saldoinicial"] = value; } }
        public bool saldo { get { return this.ContainsKey("saldo") && Convert.ToBoolean(this["saldo"] ?? 0); } set { this["saldo"] = value; } }
        public bool filtrodepto { get { return this.ContainsKey("filtrodepto") && Convert.ToBoolean(this["filtrodepto"] ?? 0); } set { this["filtrodepto"] = value; } }
        public bool saldosalineados { get { return this.ContainsKey("saldosalineados") && Convert.ToBoolean(this["saldosalineados"] ?? 0); } set { this["saldosalineados"] = value; } }
        public bool quitarsigno { get { return this.ContainsKey("quitarsigno") && Convert.ToBoolean(this["quitarsigno"] ?? 0); } set { this["quitarsigno"] = value; } }
        public bool presupuesto { get { return this.ContainsKey("presupuesto") && Convert.ToBoolean(this["presupuesto"] ?? 0); } set { this["presupuesto"] = value; } }
        /// <summary>
        /// Unlike the flags, periodo is a plain property and is not stored in the dictionary, so
        /// ToDataTable does not export it. It becomes the two-digit column suffix, for example 3
        /// gives D03.
        /// </summary>
        public int periodo { get; set; }
        /// <summary>
        /// Plain field outside the dictionary; only Remove0Rows reads it.
        /// </summary>
        public bool remove0Rows = false;
        
        /// <summary>
        /// Leaves dkDataBase null, so an instance built this way cannot run BuildReportQuery.
        /// </summary>
        public Reporte() 
        {
            // Local time stamped when the object is created, in a sortable text form.
            this.Add("sys_timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // A GUID with its hyphens removed and upper-cased, which leaves 32 hex characters.
            this.Add("sys_guid", Guid.NewGuid().ToString().ToUpper().Replace("-", ""));
        }
        public Reporte(talnoza.API.DB.Devkron dkDataBase)
        {
            this.dkDataBase = dkDataBase;
            this.Add("sys_timestamp", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            this.Add("sys_guid", Guid.NewGuid().ToString().ToUpper().Replace("-", ""));
        }

        /// <summary>
        /// Produces the report table. Every row added here must fit the skeleton's column order and
        /// names, because header and description rows are added positionally and data rows are
        /// imported by name.
        /// </summary>
        public DataTable BuildReportQuery()
        {
            string title = "";
            string AccountCode = "";
            Dictionary<string, string> titles = new Dictionary<string, string>();
            string RubroCode = "";
            string Descripcion = "";
            string SaldoFinal = "";

            // The parameterless query selects only literals, so its single row holds dummy values;
            // it is dropped at once and only the column layout is kept.
            var table = this.dkDataBase.GetTable(BuildTableStructure(), null);
            table.Rows.RemoveAt(0);

            // Splitting on "\n" alone leaves a trailing "\r" on CRLF text. That is why several
            // branches strip "\r", and why a blank CRLF line ("\r") reaches the default branch as
            // an empty code.
            string[] lines = contenido.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            // Loosened so that header rows, description rows and summed rows, which fill only some
            // cells, can be added without constraint errors.
            foreach (DataColumn column in table.Columns)
            {
                column.AllowDBNull = true;
                if (column.DataType == typeof(string))
                    column.MaxLength = 1000;
                if (column.ColumnName == "sys_pk")
                    column.DefaultValue = 0;
            }
            for (int _LNo = 0; _LNo < lines.Length; _LNo++)
            {
                var Line = lines[_LNo];
                // The first character picks the line kind: '+' for a summed rubro, '-' for a
                // grouped rubro, '"' for a header, '#' for a single account, and anything else for
                // a rubro detail line.
                switch (Line.ToCharArray()[0])
                {
                    // Example line +A+B-C|"R1": the text before '|' minus its leading '+' is
                    // "A+B-C", and the text after it, with quotes removed, becomes the new row's
                    // Codigo.
                    case '+':
                        #region Sumatoria de rubros                        
                        var lsCodigos = new List<string>();
                        var lsMenos = new string[] { " " };
                        var SDatos = Line.Split('|');
                        var Sumatoria = SDatos[0];
                        var codigoSuma = SDatos[1];
                        Sumatoria = Sumatoria.Substring(1, Sumatoria.Length - 1);
                        lsCodigos.AddRange(Sumatoria.Trim().Split('+'));
                                                
                        // Trace with "A+B-C": splitting on '-' gives ["A+B", "C"]. The head before
                        // the first '-' is "A+B" and is removed from that list, so lsMenos is
                        // ["C"]. lsCodigos is rebuilt as [A, B, C]. Without any '-', lsMenos keeps
                        // its placeholder " " and every code is added.
                        if (Sumatoria.Contains('-'))
                        {
                            lsMenos = Sumatoria.Trim().Split('-');
                            Sumatoria = Sumatoria.Substring(0, Sumatoria.IndexOf('-'));
                            if (lsMenos.Contains(Sumatoria))
                                lsMenos = lsMenos.Where(val => val != Sumatoria).ToArray();

                            lsCodigos.Clear();
                            if (Sumatoria.Contains('+'))
                                lsCodigos.AddRange(Sumatoria.Trim().Split('+'));
                            else
                                lsCodigos.Add(Sumatoria);

                            lsCodigos.AddRange(lsMenos);
                        }

                        RubroCode = codigoSuma.Replace("\"", "");
                        Dictionary<string, decimal> sumatorias = new Dictionary<string, decimal>();
                        // The summary row starts with every value cell DBNull, which the
                        // accumulation below treats as 0.
                        table.Rows.Add();
                        var rowSumatoria = table.Rows[table.Rows.Count - 1];
                        rowSumatoria["sys_pk"] = string.Empty;
                        rowSumatoria["Codigo"] = RubroCode;
                        // Each code runs its own rubro query; the reversed order does not change
                        // the totals.
                        foreach (string s in Enumerable.Reverse(lsCodigos.ToArray()))
                        {
                            var q2 = BuildTableStructure(s);
                            var t2 = this.dkDataBase.GetTable(q2, new Record("Codigo", s));
                            if (t2 != null)                            
                                foreach (DataColumn f in t2.Columns)
                                    if (f.DataType == typeof(decimal))
                                    {
                                        var columnName = f.ColumnName;
                                        // DataTable expressions need brackets around column names
                                        // that contain spaces.
                                        if (f.ColumnName.Contains(" "))
                                        {
                                            columnName = "[" + f.ColumnName + "]";
                                        }
                                        var compute = "SUM(" + columnName + ")";
                                        var where = columnName + " is not null";
                                        // Sums the column over all accounts of that rubro,
                                        // skipping null cells.
                                        var resultCV = t2.Compute(compute, where);                                        
                                        // Codes in lsMenos are subtracted, so with A=100, B=50 and
                                        // C=30 the row gets 100+50-30=120.
                                        if (lsMenos.Contains(s))
                                            rowSumatoria[f.ColumnName] = Convert.ToDecimal(rowSumatoria[f.ColumnName] == DBNull.Value ? 0 : rowSumatoria[f.ColumnName]) - Convert.ToDecimal(resultCV);
                                        else
                                            rowSumatoria[f.ColumnName] = Convert.ToDecimal(rowSumatoria[f.ColumnName] == DBNull.Value ? 0 : rowSumatoria[f.ColumnName]) + Convert.ToDecimal(resultCV);
                                    }
                        }
                        #endregion
                        break;
                    // Mirrors the '+' case with the two characters swapped. For -A-B+C|"R2", the
                    // codes split by '-' before the first '+' (A, B) are added and those after '+'
                    // (C) are subtracted into the new row.
                    case '-':
                        #region Agrupado de rubros
                        var _lsCodigos = new List<string>();
                        var _lsMenos = new string[] { " " };
                        var _SDatos = Line.Split('|');
                        var _Sumatoria = _SDatos[0];
                        var _codigoSuma = _SDatos[1];
                        _Sumatoria = _Sumatoria.Substring(1, _Sumatoria.Length - 1);
                        _lsCodigos.AddRange((_Sumatoria.Trim().Split('-')));
                        if (_Sumatoria.Contains('+'))
                        {
                            _lsMenos = _Sumatoria.Trim().Split('+');
                            _Sumatoria = _Sumatoria.Substring(0, _Sumatoria.IndexOf('+'));
                            if (_lsMenos.Contains(_Sumatoria))
                                _lsMenos = _lsMenos.Where(val => val != _Sumatoria).ToArray();

                            _lsCodigos.Clear();
                            if (_Sumatoria.Contains('-'))
                                _lsCodigos.AddRange(_Sumatoria.Trim().Split('-'));
                            else
                                _lsCodigos.Add(_Sumatoria);

                            _lsCodigos.AddRange(_lsMenos);

                        }
                        RubroCode = _codigoSuma.Replace("\"", "");
                        Dictionary<string, decimal> agrupadoras = new Dictionary<string, decimal>();
                        table.Rows.Add();
                        var rowAgrupadora = table.Rows[table.Rows.Count - 1];
                        rowAgrupadora["sys_pk"] = string.Empty;
                        rowAgrupadora["Codigo"] = RubroCode;
                        foreach (string s in Enumerable.Reverse(_lsCodigos.ToArray()))
                        {
                            var q2 = BuildTableStructure(s);
                            var t2 = this.dkDataBase.GetTable(q2, new Record("Codigo", s));
                            if (t2 != null)
                                foreach (DataColumn f in t2.Columns)
                                    if (f.DataType == typeof(decimal))
                                    {
                                        var columnName = f.ColumnName;
                                        if (f.ColumnName.Contains(" "))
                                        {
                                            columnName = "[" + f.ColumnName + "]";
                                        }
                                        var compute = "SUM(" + columnName + ")";
                                        var where = columnName + " is not null";
                                        var resultCV = t2.Compute(compute, where);
                                        if (_lsMenos.Contains(s))
                                            rowAgrupadora[f.ColumnName] = Convert.ToDecimal(rowAgrupadora[f.ColumnName] == DBNull.Value ? 0 : rowAgrupadora[f.ColumnName]) - Convert.ToDecimal(resultCV);
                                        else
                                            rowAgrupadora[f.ColumnName] = Convert.ToDecimal(rowAgrupadora[f.ColumnName] == DBNull.Value ? 0 : rowAgrupadora[f.ColumnName]) + Convert.ToDecimal(resultCV);
                                    }
                        }
                        #endregion
                        break;
                    // Header lines are quoted text split on '|'; '>' and '\r' are stripped in both
                    // forms.
                    case '"':
                        #region Armado de cabecera
                        // A '*' marks a caption line: it renames the existing columns instead of
                        // adding a row.
                        if (Line.Contains("*"))
                        {
                            string[] titulos = Line.Replace("\"", "").Replace("\r", "").Replace("*", "").Replace(">", "").Split('|');
                            if (table.Columns.Count >= titulos.Length)
                            {
                                for (int i = 0; i < titulos.Length; i++)
                                {
                                    try
                                    {
                                        if (titulos[i].Contains("#"))
                                            titulos[i] = Mark(titulos[i]);
                                        // The offset skips sys_pk, so the first title captions
                                        // Codigo. Only when there are no more titles than columns;
                                        // failures are silently skipped.
                                        table.Columns[i + 1].Caption = titulos[i];
                                    }
                                    catch { }
                                }
                            }
                        }
                        else
                        {
                            // Example "Balance|#date": titles1 becomes ["", "Balance", "#date"].
                            // The marked item is removed and its replacement, today's short date,
                            // is appended at the end, giving the row ("", "Balance", date) in
                            // sys_pk, Codigo and Descripcion.
                            var titles1 = new List<string>();
                            var marks = new Dictionary<string, int>();
                            title = Line.Replace("\"", "").Replace("\r", "").Replace(">", "");
                            titles1.Add("");
                            titles1.AddRange(Line.Replace("\"", "").Replace("\r", "").Replace(">", "").Split('|'));
                            foreach (var item in titles1)
                            {
                                if (item.Contains("#"))
                                {
                                    marks.Add(item, titles1.IndexOf(item));
                                }
                            }
                            // Each replacement value is appended at the end, so marked items move
                            // after the unmarked titles.
                            foreach (var item in marks)
                            {
                                titles1.RemoveAt(item.Value);
                                titles1.Add(Mark(item.Key));
                            }
                            // Only headers of up to two parts become a row; longer ones are
                            // dropped.
                            if (titles1.Count <= 3) { table.Rows.Add(titles1.ToArray()); }
                        }
                        #endregion                        
                        break;
                    // A '#' line names one account by code; at most one record is added for it.
                    case '#':
                        AccountCode = Line.Replace("#", "").Replace("\r", "");
                        // The account query selects by cc.codigo and matches the Cuenta parameter
                        // by name.
                        var row = this.dkDataBase.GetRecord(BuildTableStructure(null, AccountCode), new Record("Cuenta", AccountCode));
                        if (row != null)
                            table.Rows.Add(ReturnArray(row));
                        break;
                    // Any other line is a rubro code whose accounts are copied in as detail rows.
                    default:
                        SaldoFinal = Line.Trim();
                        // Form CODE+Description: the part before '+' is the rubro code, and after
                        // the detail rows a description-only row is appended, with '>' removed and
                        // a trailing space.
                        if (Line.Contains("+"))
                        {
                            var SFs = Line.Trim().Split('+');
                            SaldoFinal = SFs[0];
                            var t = this.dkDataBase.GetTable(BuildTableStructure(SaldoFinal), new Record("Codigo", SaldoFinal));
                            if (t != null)
                            {
                                table.BeginLoadData();
                                foreach (DataRow f in t.Rows)
                                {
                                    // A '>' anywhere in the line drops accounts whose numeric
                                    // cells are all zero (see Remove0Row).
                                    if (Line.Contains('>'))
                                    {
                                        if (Remove0Row(f))
                                            continue;                                        
                                    }
                                    table.ImportRow(f);
                                }
                                table.EndLoadData();
                                Descripcion = SFs[1].Replace(">", "");
                                // Fills only sys_pk, Codigo and Descripcion; every other column
                                // stays DBNull.
                                table.Rows.Add(new object[] { "", "", Descripcion + " " });
                            }
                        }
                        else
                        {
                            // Without '+', the whole trimmed line is the rubro code and no
                            // description row follows.
                            var resultsTable = this.dkDataBase.GetTable(BuildTableStructure(SaldoFinal), new Record("Codigo", SaldoFinal));
                            if (resultsTable != null)
                            {
                                table.BeginLoadData();
                                foreach (DataRow f in resultsTable.Rows)
                                {
                                    if (Line.Contains('>'))
                                    {
                                        if(Remove0Row(f))
                                            continue;
                                    }
                                    table.ImportRow(f);
                                }
                                table.EndLoadData();        
                            }
                        }
                        break;
                }
            }
            return table;
        }
        /// <summary>
        /// Replaces a '#' tag, matched case-insensitively, with a value from the current clock. An
        /// unknown tag becomes an empty string.
        /// </summary>
        private string Mark(string marca)
        {
            switch (marca.ToLower().Trim().Replace("#",""))
            {
                case "date":
                    return DateTime.Now.ToShortDateString();
                case "datetime":
                    return DateTime.Now.ToString();
                case "time":
                    return DateTime.Now.ToShortTimeString();
                case "periodo":
                    return PeriodoEnLetra();                                        
                case "ejercicio":
                    return DateTime.Now.Year.ToString();
                default:
                    return "";
            }
        }
        /// <summary>
        /// Gives the Spanish name of the current calendar month, not of the periodo property.
        /// </summary>
        string PeriodoEnLetra()
        {
            switch (DateTime.Now.Month)
            {
                case 1:
                    return "Enero";
                case 2:
                    return "Febrero";
                case 3:
                    return "Marzo";
                case 4:
                    return "Abril";
                case 5:
                    return "Mayo";
                case 6:
                    return "Junio";
                case 7:
                    return "Julio";
                case 8:
                    return "Agosto";
                case 9:
                    return "Septiembre";
                case 10:
                    return "Octubre";
                case 11:
                    return "Noviembre";
                case 12:
                    return "Diciembre";
                default:
                    return "Diciembre";
            }
        }
        /// <summary>
        /// Deletes zero rows from a result table when remove0Rows is set. For a single period it
        /// filters on the first long column; for the annual case it chains every long column with
        /// "and".
        /// </summary>
        private void Remove0Rows(DataTable resultsTable)
        {
            if (resultsTable.Rows.Count > 0 && !anual && remove0Rows)
            {
                // When no long column exists, the filter is "=0" with an empty column name.
                string pkType = string.Empty;
                foreach (DataColumn c in resultsTable.Columns)
                {
                    if (c.DataType == typeof(long))
                    {
                        pkType = c.ColumnName;
                        break;
                    }
                }
                var filteredRows = resultsTable.Select(pkType + "=0");
                foreach (var r in filteredRows)
                    resultsTable.Rows.Remove(r);
                return;
            }
            if (resultsTable.Rows.Count > 0 && anual && remove0Rows)
            {
                var sb = new StringBuilder();
                int count = 1;
                foreach (DataColumn c in resultsTable.Columns)
                {
                    if (c.DataType == typeof(long))
                        if (count == resultsTable.Columns.Count)
                            sb.AppendFormat(c.ColumnName + "=0");
                        else
                            sb.AppendFormat(c.ColumnName + "=0 and ");
                    count++;
                }
                var filteredRows = resultsTable.Select(sb.ToString());
                foreach (var r in filteredRows)
                    resultsTable.Rows.Remove(r);
                return;
            }
        }
        /// <summary>
        /// Checks the cells after the first three (sys_pk, Codigo, Descripcion). It returns true
        /// only when at least one of them parses as a decimal and all of those are zero: (0, 0.00)
        /// gives true, (0, 5) gives false, and all DBNull gives false.
        /// </summary>
        private bool Remove0Row(DataRow Row)
        {
            decimal parsedValue;
            bool flag = false;
            List<decimal> arrnum = new List<decimal>();
            for (int i = 3; i < Row.ItemArray.Length; i++)
            {
                if (Row[i] == null)
                    continue;
                // DBNull prints as an empty string, which fails the parse, so null cells are
                // ignored rather than counted as zero.
                if (decimal.TryParse(Row[i].ToString(), out parsedValue))
                    arrnum.Add(Convert.ToDecimal(Row[i]));
            }
            if (arrnum.Count == 0)
                return flag;
            if (arrnum.TrueForAll(x => x == decimal.Zero))
                flag = true;
            return flag;
        }
        /// <summary>
        /// Flattens a Record into its values in enumeration order, for a positional Rows.Add.
        /// </summary>
        private object[] ReturnArray(Record result)
        {
            List<object> array = new List<object>();
            foreach (var item in result.ToArray())
            {
                array.Add(item.Value);
            }
            return array.ToArray();
        }
        private object[] ReturnArray(DataTable result)
        {
            List<object> array = new List<object>();
            foreach (var item in result.Rows)
            {
                array.Add(((KeyValuePair<string, object>)item).Value);
            }
            return array.ToArray();
        }
        /// <summary>
        /// Skeleton query built only from literals, so it returns one row whose column names come
        /// from the aliases and line up with the data query below. With periodo 3 and debe, it adds
        /// ,0.00 as 'D03'.
        /// </summary>
        private string BuildTableStructure()
        {
            StringBuilder strbuilder = new StringBuilder();
            strbuilder.Append("Select 'sys_pk' , 'Codigo', 'Descripcion' ");
            if (!anual)
            {
                if(debe)
                    strbuilder.Append(",0.00 as 'D" + PeriodoToString("", true));
   
                if(haber)
                    strbuilder.Append(",0.00 as 'H" + PeriodoToString("", true));
      
                if(saldo)
                    strbuilder.Append(",0.00 as 'S" + PeriodoToString("", true));

                if (presupuesto)
                    strbuilder.Append(",0.00 as 'P" + PeriodoToString("", true));
            }
            else {
                // Annual mode adds twelve columns per flag, for example 0.00 as 'D01',...,0.00 as
                // 'D12', with CheckComas putting a comma between groups.
                if (debe)
                {
                    CheckComas(strbuilder);
                    strbuilder.Append(PeriodosToString("0.00 as 'D", "", true));
                }
                if (haber)
                {
                    CheckComas(strbuilder);
                    strbuilder.Append(PeriodosToString("0.00 as 'H", "", true));
                }
                if (saldo)
                {
                    CheckComas(strbuilder);
                    strbuilder.Append(PeriodosToString("0.00 as 'S", "", true));
                }
                if (presupuesto)
                {
                    CheckComas(strbuilder);
                    strbuilder.Append(PeriodosToString("0.00 as 'P", "", true));
                }

            }
            // The literal 'SaldoInicial' yields a column of that name to match the alias of the
            // data query.
            if(saldoinicial)
                strbuilder.Append(", 'SaldoInicial'");
            return strbuilder.ToString();
        }
        /// <summary>
        /// Data query joining accounts to rubros. When CodigoRubro is null or whitespace it filters
        /// by account code (Cuenta), otherwise by rubro code. The columns appear in the same order
        /// as in the skeleton.
        /// </summary>
        private string BuildTableStructure(string CodigoRubro = null, string Cuenta = null)
        {
            StringBuilder strbuilder = new StringBuilder();            
            
            strbuilder.Append("Select cr.sys_pk , cc.Codigo, cc.Descripcion ");
            if (!anual)
            {
                // With periodo 3 this appends ,ifnull(D03,0) as D03, so a null period value reads
                // as 0.
                if (debe)
                {
                    strbuilder.Append(",ifnull(D" + this.PeriodoToString("D"));                    
                }
                if (haber)
                {
                    strbuilder.Append(",ifnull(H" + this.PeriodoToString("H"));
                }
                if (saldo)
                {
                    strbuilder.Append(",ifnull(S" + this.PeriodoToString("S"));
                }
                if(presupuesto)
                    strbuilder.Append(",ifnull(P" + this.PeriodoToString("P"));
            }
            else
            {
                // Annual mode lists ifnull(D01,0) as D01 through ifnull(D12,0) as D12. CheckComas
                // adds the leading comma because the text ends in "Descripcion" or in the previous
                // group's last alias.
                if (debe)
                {
                    CheckComas(strbuilder);
                    strbuilder.Append(PeriodosToString("ifnull(D", "D"));
                }
                if (haber)
                {
                    CheckComas(strbuilder);
                    strbuilder.Append(PeriodosToString("ifnull(H", "H"));
                }
                if (saldo)
                {
                    CheckComas(strbuilder);
                    strbuilder.Append(PeriodosToString("ifnull(S", "S"));
                }
                if (presupuesto)
                {
                    CheckComas(strbuilder);
                    strbuilder.Append(PeriodosToString("ifnull(P", "P"));
                }
            }
            // The opening balance is the closing balance of the period before, from BuildSinicial.
            if (saldoinicial)
                strbuilder.Append(", " + BuildSinicial() + " as 'SaldoInicial'");
            // Both filters embed the code through EscapeSqlValue. A null Cuenta gives the text
            // where cc.codigo=''.
            if (string.IsNullOrWhiteSpace(CodigoRubro))
                strbuilder.AppendFormat(" from ccontable cc inner join ccontable_crubro_  cr on cr.cuentas = cc.sys_pk inner join crubro r on cr.rubros = r.sys_pk where cc.codigo='{0}'", EscapeSqlValue(Cuenta));
            else
                strbuilder.AppendFormat(" from ccontable cc inner join ccontable_crubro_  cr on cr.cuentas = cc.sys_pk inner join crubro r on cr.rubros = r.sys_pk where r.Codigo='{0}'", EscapeSqlValue(CodigoRubro));
            return strbuilder.ToString();
        }

        /// <summary>
        /// Doubles backslashes, then single quotes, so O'Neil becomes O''Neil inside the quoted
        /// literal. Null stays null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }

        /// <summary>
        /// Maps periodo to the column holding the balance before it: 1 uses Sinicial, 2 uses S01
        /// and so on up to 13, which uses S12. Any other value falls back to Sinicial.
        /// </summary>
        private string BuildSinicial()
        {
            switch (periodo)
            {
                case 1: return "Sinicial";
                case 2: return "S01";
                case 3: return "S02";
                case 4: return "S03";
                case 5: return "S04";
                case 6: return "S05";
                case 7: return "S06";
                case 8: return "S07";
                case 9: return "S08";
                case 10: return "S09";
                case 11: return "S10";
                case 12: return "S11";
                case 13: return "S12";
                default: return "Sinicial";
            }
        }
        /// <summary>
        /// Appends a comma unless the trimmed text already ends with one. The builder must not be
        /// empty after trimming, or the index lookup fails.
        /// </summary>
        void CheckComas(StringBuilder str)
        {
            if(str.ToString().Trim()[str.ToString().Trim().Length-1] != ',')
                str.Append(",");
        }
        /// <summary>
        /// Splits on the first Unicode symbol character found, such as '+', '|' or '&gt;'. '-' is
        /// punctuation, not a symbol, so "A-B" falls back to splitting on spaces.
        /// </summary>
        string[] SplitByOperand(string Line)
        {
            var tempLine = Line;
            for (int i = 0; i < tempLine.Length; i++)
            {
                char ch = tempLine[i];
                if (char.IsSymbol(ch))
                    return Line.Split(ch);
            }
            return Line.Split(' ');
        }
        #region Convert
        /// <summary>
        /// Builds the period suffix, zero-padding one-digit periods. With Quotes, 3 gives 03' to
        /// close a quoted alias. Otherwise 3 with "D" gives 03,0) as D03, and without As it gives
        /// 03,0).
        /// </summary>
        private string PeriodoToString(string As, bool Quotes = false)
        {
            if (periodo.ToString().Length == 1)
            {
                if (Quotes)
                    return 0 + periodo.ToString() + "'";
                else
                {
                    if (!string.IsNullOrEmpty(As))
                        return 0 + periodo.ToString() + ",0) as " + As + "0" + periodo.ToString();
                    else
                        return 0 + periodo.ToString() + ",0)";
                }
            }
            else
            {
                if (Quotes)
                    return periodo.ToString() + "'";
                else
                {
                    // Above 12 the source column is named final while the alias keeps the number:
                    // 13 with "D" gives final,0) as D13.
                    var p = periodo > 12 ? "final" : periodo.ToString();
                    if (!string.IsNullOrEmpty(As))
                    {
                            return p + ",0) as " + As + periodo.ToString();
                    }
                    else
                        return p + ",0)";
                }
            }
        }
        /// <summary>
        /// Repeats dato for months 01 to 12. With Quotes the entries are joined by a comma, as in
        /// D01',D02',…,D12'. Otherwise they are joined by ", ", each closing ifnull and adding an
        /// alias, as in D01,0) as D01. The last entry has no separator.
        /// </summary>
        private string PeriodosToString(string dato, string As, bool Quotes = false)
        {
            string newperiodos = "";
            for (int i = 1; i <= 12; i++)
            {
                // Month 12 is always two digits, so only its two-digit path runs; the special case
                // exists only to leave off the trailing separator.
                if (i == 12)
                {
                    if (i.ToString().Length == 1)
                    {
                        if (Quotes)
                            newperiodos += dato + 0 + i.ToString() + "'";
                        else
                            newperiodos += dato + 0 + i.ToString() + ",0) as " + As + 0 + i.ToString();
                    }
                    else
                    {
                        if (Quotes)
                            newperiodos += dato + i.ToString() + "'";
                        else
                            newperiodos += dato + i.ToString() + ",0) as " + As + i.ToString();
                    }
                }
                else
                {
                    if (i.ToString().Length == 1)
                    {
                        if (Quotes)
                       
                            newperiodos += dato + 0 + i.ToString() + "',";
                        else
                            newperiodos += dato + 0 + i.ToString() + ",0) as " + As + 0 + i.ToString() + ", ";
                    }
                    else
                    {
                        if (Quotes)
                            newperiodos += dato + i.ToString() + "',";
                        else
                            newperiodos += dato + i.ToString() + ",0) as " + As + i.ToString() + ", ";
                    }
                }
            }
            return newperiodos;
        }
        #endregion
        /// <summary>
        /// Exports the dictionary entries of this report as a single-row table with one column per
        /// key. Non-dictionary members such as periodo, remove0Rows and the database handle are not
        /// included.
        /// </summary>
        public DataTable ToDataTable()
        {
            List<Reporte> rows = new List<Reporte>();
            rows.Add(this);
            DataTable datatable = new DataTable();
            var columns = rows.SelectMany(dict => dict.Keys).Distinct();
            // Columns built from just a name default to string type, so every value is stored as
            // text.
            datatable.Columns.AddRange(columns.Select(c => new DataColumn(c)).ToArray());
            if (rows.Count == 0) return datatable;
            foreach (Reporte dict in rows)
            {
                DataRow drow = datatable.NewRow();
                foreach (var key in dict.Keys)
                {
                    drow[key] = dict[key];
                }
                datatable.Rows.Add(drow);
                // Boolean values stored as text are rewritten as 1 and 0; since the columns are
                // strings, they end up as "1" and "0".
                foreach (DataColumn col in datatable.Columns)
                {
                    foreach (DataRow dr in datatable.Rows)
                    {
                        if (dr[col].ToString() == "True")
                            dr[col] = 1;
                        else if (dr[col].ToString() == "False")
                            dr[col] = 0;
                    }
                }
            }            
            return datatable;
        }
    }
}
