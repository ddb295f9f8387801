/*
 * Holds one batch request as a table: header values live in the Properties bag under string keys,
 * and each row carries a receipt key with its reference, uuid, error text and xml. The constructor
 * seeds every key that a property reads, and each typed property reads and writes that same key,
 * so setting a property and writing Properties directly change the same value. Most getters go
 * through getStr, the two folio numbers through Convert.ToInt32 and the date through
 * Convert.ToDateTime.
 */
using System;
using System.Data;
using dkl;

namespace talnoza.SE.RH.Data
{
    public class SolicitudCFDINomina : dkl.DataTable
    {
        /// <summary>
        /// Strings start empty rather than null, folio counters start at 0, and FechaEmision starts
        /// at the local time the object is built, so a fresh instance reads without gaps.
        /// </summary>
        public SolicitudCFDINomina()
        {
            this.Properties["NumCertificado"] = "";
            this.Properties["CurpPatron"] = "";
            this.Properties["NombreEmisor"] = "";
            this.Properties["RfcEmisor"] = "";
            this.Properties["RegimenEmisor"] = "";
            this.Properties["NumRegPatronal"] = "";
            this.Properties["RfcPatronOrigen"] = "";
            this.Properties["Serie"] = "";
            this.Properties["FolioInicial"] = 0;
            this.Properties["UltimoFolio"] = 0;
            this.Properties["FechaEmision"] = DateTime.Now;
            this.Properties["CodPosExpedicion"] = "";
            this.Properties["Addenda"] = "";
            this.Properties["cti"] = "";
            this.Properties["ctipwd"] = "";
            this.Properties["slcode"] = "";
            // Row schema: sys_pk_recibo is the only integer column, and the four text columns are
            // left for each row to fill.
            this.Columns.Add("sys_pk_recibo", typeof(int));
            this.Columns.Add("referencia", typeof(string));
            this.Columns.Add("uuid", typeof(string));
            this.Columns.Add("error_info", typeof(string));
            this.Columns.Add("xml", typeof(string));
        }
        public string slcode
        {
            get { return getStr(this.Properties["slcode"]); }
            set { this.Properties["slcode"] = value; }
        }
        /// <summary>
        /// Returns null only for a null value; anything else comes back as its ToString text, so a
        /// number stored under a string key reads as, say, "15".
        /// </summary>
        string getStr(object v)
        {
            if (null == v)
                return null;
            return v.ToString();
        }
        public string cti
        {
            get { return getStr(this.Properties["cti"]); }
            set { this.Properties["cti"] = value; }
        }
        public string ctipwd
        {
            get { return getStr(this.Properties["ctipwd"]); }
            set { this.Properties["ctipwd"] = value; }
        }
        public string RegimenEmisor
        {
            get { return getStr(this.Properties["RegimenEmisor"]); }
            set { this.Properties["RegimenEmisor"] = value; }
        }
        public string NumCertificado
        {
            get { return getStr(this.Properties["NumCertificado"]); }
            set { this.Properties["NumCertificado"] = value; }
        }
        public string CurpPatron
        {
            get { return getStr(this.Properties["CurpPatron"]); }
            set { this.Properties["CurpPatron"] = value; }
        }
        public string NombreEmisor
        {
            get { return getStr(this.Properties["NombreEmisor"]); }
            set { this.Properties["NombreEmisor"] = value; }
        }
        public string RfcEmisor
        {
            get { return getStr(this.Properties["RfcEmisor"]); }
            set { this.Properties["RfcEmisor"] = value; }
        }
        public string NumRegPatronal
        {
            get { return getStr(this.Properties["NumRegPatronal"]); }
            set { this.Properties["NumRegPatronal"] = value; }
        }
        public string RfcPatronOrigen
        {
            get { return getStr(this.Properties["RfcPatronOrigen"]); }
            set { this.Properties["RfcPatronOrigen"] = value; }
        }
        public string Serie
        {
            get { return getStr(this.Properties["Serie"]); }
            set { this.Properties["Serie"] = value; }
        }
        public int FolioInicial
        {
            // The ?? 0 turns a null entry into 0; Convert.ToInt32 also accepts a numeric string
            // such as "15", while a non-numeric string throws FormatException.
            get { return Convert.ToInt32(this.Properties["FolioInicial"] ?? 0); }
            set { this.Properties["FolioInicial"] = value; }
        }
        public int UltimoFolio
        {
            get { return Convert.ToInt32(this.Properties["UltimoFolio"] ?? 0); }
            set { this.Properties["UltimoFolio"] = value; }
        }
        public DateTime FechaEmision
        {
            // There is no fallback here: a null entry converts to DateTime.MinValue, and an
            // unparseable string throws FormatException.
            get { return Convert.ToDateTime(this.Properties["FechaEmision"]); }
            set { this.Properties["FechaEmision"] = value; }
        }
        public string CodPosExpedicion
        {
            get { return getStr(this.Properties["CodPosExpedicion"]); }
            set { this.Properties["CodPosExpedicion"] = value; }
        }
        public string Addenda
        {
            get { return getStr(this.Properties["Addenda"]); }
            set { this.Properties["Addenda"] = value; }
        }
    }
}
