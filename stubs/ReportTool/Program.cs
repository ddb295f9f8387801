// Stand-in for report.exe, the report renderer that 022 Provider.ExeReport starts for a .service
// report. It is called as
//   report.exe -q<qname> -c"<work dir>" -s"<status dir>" -i<id.ext> -r<render> -p<pdf> -o"<outbox>" [-x"<params.json>"]
// and runs the <query> statements of <work dir>/<id>.r2x (<r2x><query name="...">SQL</query></r2x>)
// with the @parameters of params.json on the connection qname (talnoza.Connections), then writes
// outbox/<id.ext>: .xml the rows (DataSet XML), .fo the rows passed through <work dir>/<id>.xsfo,
// .pdf a plain PDF listing the rows. status/<id.ext> holds its progress as a JSON object of
// strings (status, progress, file, message, dt_start, dt_current), read by get_file_in_progress.
// The paths file is paths.cfg beside this program, or the file named by TALNOZA_PATHS_CFG.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Xsl;
using Newtonsoft.Json;
using talnoza.Connections;
using talnoza.Data.DataAccess;

namespace ReportTool
{
    public static class Program
    {
        static Dictionary<string, string> status = new Dictionary<string, string>();
        static string statusFile;

        public static int Main(string[] args)
        {
            Dictionary<string, string> a = new Dictionary<string, string>();
            foreach (string s in args)
                if (s.Length > 1 && s[0] == '-') a[s.Substring(1, 1)] = s.Substring(2).Trim('"');
            string id = Get(a, "i");
            statusFile = Path.Combine(Get(a, "s"), id);
            status["file"] = id;
            status["dt_start"] = Now();
            Status("running", "0", "");
            try
            {
                string cfg = Environment.GetEnvironmentVariable("TALNOZA_PATHS_CFG");
                if (!string.IsNullOrEmpty(cfg)) talnoza.Machine.Paths.PathsConfigFile = cfg;
                string work = Get(a, "c");
                string baseName = Path.GetFileNameWithoutExtension(id);
                DataSet rows = Run(Get(a, "q"), Path.Combine(work, baseName + ".r2x"), a.ContainsKey("x") ? a["x"] : null);
                Status("running", "50", "");
                string output = Path.Combine(Get(a, "o"), id);
                switch (Path.GetExtension(id).ToLowerInvariant())
                {
                    case ".fo":
                        Transform(rows, Path.Combine(work, baseName + ".xsfo"), output);
                        break;
                    case ".pdf":
                        WritePdf(rows, output);
                        break;
                    default:
                        rows.WriteXml(output);
                        break;
                }
                Status("done", "100", "");
                return 0;
            }
            catch (Exception e)
            {
                Status("error", "100", e.Message);
                Console.Error.WriteLine(e);
                return 1;
            }
        }

        static string Get(Dictionary<string, string> a, string k)
        {
            if (!a.ContainsKey(k)) throw new ArgumentException("Falta el argumento -" + k);
            return a[k];
        }

        static string Now() { return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"); }

        static void Status(string state, string progress, string message)
        {
            status["status"] = state;
            status["progress"] = progress;
            status["message"] = message;
            status["dt_current"] = Now();
            File.WriteAllText(statusFile, JsonConvert.SerializeObject(status), new UTF8Encoding(false));
        }

        /// <summary>
        /// One table per query of the r2x document, named by its name attribute (else Table1, ...).
        /// </summary>
        static DataSet Run(string qname, string r2x, string paramsFile)
        {
            Parameters p = new Parameters();
            if (paramsFile != null && File.Exists(paramsFile))
                foreach (KeyValuePair<string, object> kv in JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(paramsFile)))
                    p.add(kv.Key, kv.Value);
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(r2x);
            Access acc = Manager.Storage.NewAccess(qname);
            if (acc == null) throw new Exception("No existe la conexión " + qname);
            if (acc.LastException.Exception != null) throw (Exception)acc.LastException.Exception;
            try
            {
                acc.setDB(acc.Engine.DefaultSchema);
                Query q = (Query)acc.getDataQuery();
                DataSet ds = new DataSet("report");
                foreach (XmlElement e in doc.GetElementsByTagName("query"))
                {
                    DataTable t = (DataTable)q.datatable(e.InnerText, p);
                    if (t == null) throw (Exception)acc.LastException.Exception;
                    t.TableName = e.HasAttribute("name") ? e.GetAttribute("name") : "Table" + (ds.Tables.Count + 1);
                    ds.Tables.Add(t);
                }
                return ds;
            }
            finally { acc.disconnect(); }
        }

        static void Transform(DataSet rows, string xslt, string output)
        {
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(rows.GetXml());
            XslCompiledTransform t = new XslCompiledTransform();
            using (XmlReader r = XmlReader.Create(xslt, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit }))
                t.Load(r);
            using (XmlWriter w = XmlWriter.Create(output, t.OutputSettings))
                t.Transform(xml, w);
        }

        /// <summary>
        /// A one-page PDF (Helvetica 9) with a line per row: the columns separated by " | ".
        /// </summary>
        static void WritePdf(DataSet rows, string output)
        {
            StringBuilder text = new StringBuilder("BT /F1 9 Tf 40 800 Td 12 TL\n");
            foreach (DataTable t in rows.Tables)
            {
                List<string> cols = new List<string>();
                foreach (DataColumn c in t.Columns) cols.Add(c.ColumnName);
                text.Append(PdfLine(string.Join(" | ", cols)));
                foreach (DataRow r in t.Rows) text.Append(PdfLine(string.Join(" | ", r.ItemArray)));
            }
            text.Append("ET");
            string content = text.ToString();
            string[] objs = {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 4 0 R >> >> /Contents 5 0 R >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
                "<< /Length " + Encoding.GetEncoding(1252).GetByteCount(content) + " >>\nstream\n" + content + "\nendstream" };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            Encoding enc = Encoding.GetEncoding(1252);
            for (int i = 0; i < objs.Length; i++)
            {
                offsets.Add(enc.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
            }
            int xref = enc.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objs.Length + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objs.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(output, enc.GetBytes(pdf.ToString()));
        }

        static string PdfLine(string s)
        {
            return "(" + s.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") '\n";
        }
    }
}
