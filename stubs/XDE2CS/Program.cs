// Stand-in for the external tool talnoza.XDE2CS.exe, which 020 DBAmin.GenerateModel starts from the
// schema repository: it writes the C# model of a database from its .xde entity files.
// Arguments (as DBAmin passes them, value glued to the switch):
//   -nm<model name> -ns<namespace> -pi<folder of the .xde files> -po<output folder> -nl<log id>
// Output: <po>/<model>.cs (one Entity class per .xde, in the form of the login model classes) and
// <po>/<model>.AccessDriver.cs (Driver and StructInfo of the model). The log <log id>.log, beside
// this executable, holds "true" or "false" on its first line and messages on the next lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace talnoza.XDE2CS
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Dictionary<string, string> a = new Dictionary<string, string>();
            foreach (string s in args)
                if (s.Length > 3 && s[0] == '-') a[s.Substring(1, 2)] = s.Substring(3);
            string log = a.ContainsKey("nl") ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, a["nl"] + ".log") : null;
            try
            {
                foreach (string k in new[] { "nm", "ns", "pi", "po" })
                    if (!a.ContainsKey(k) || string.IsNullOrWhiteSpace(a[k])) throw new Exception("Falta el argumento -" + k);
                List<string> msgs = Generate(a["nm"], a["ns"], a["pi"], a["po"]);
                Log(log, true, msgs);
                return 0;
            }
            catch (Exception e)
            {
                Log(log, false, new List<string> { e.Message });
                return 1;
            }
        }

        private static void Log(string file, bool ok, List<string> msgs)
        {
            string text = (ok ? "true" : "false") + Environment.NewLine + string.Join(Environment.NewLine, msgs);
            if (file != null) File.WriteAllText(file, text);
            else Console.WriteLine(text);
        }

        private class Field { public string Name, Column, Type, Kind, Enum, Entity, Key; public bool Required, Unique, ReadOnly; public int Size, Precision, Scale; }
        private class Ent { public string Name, Table; public List<Field> Fields = new List<Field>(); public List<string[]> Indexes = new List<string[]>(); }

        private static readonly string[] Keywords = { "int", "binary", "date", "datetime", "time", "timestamp", "decimal", "int8", "boolean", "string", "memo" };

        public static List<string> Generate(string model, string ns, string dirIn, string dirOut)
        {
            List<Ent> ents = new List<Ent>();
            foreach (string f in Directory.GetFiles(dirIn, "*.xde"))
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(f);
                XmlElement e = (XmlElement)doc.SelectSingleNode("/lxmd/entity");
                if (e == null) continue;
                Ent en = new Ent { Name = e.GetAttribute("name"), Table = e.GetAttribute("table") };
                if (en.Table == "") en.Table = en.Name;
                foreach (XmlElement x in e.SelectNodes("field"))
                    en.Fields.Add(ReadField(x));
                foreach (XmlElement x in e.SelectNodes("index"))
                    en.Indexes.Add(new[] { x.GetAttribute("name"), x.GetAttribute("fields"), x.GetAttribute("unique") == "true" ? "true" : "false" });
                ents.Add(en);
            }
            if (ents.Count == 0) throw new Exception("No hay entidades (.xde) en " + dirIn);
            ents.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));
            Directory.CreateDirectory(dirOut);
            File.WriteAllText(Path.Combine(dirOut, model + ".cs"), ModelCode(ns, ents), new UTF8Encoding(false));
            File.WriteAllText(Path.Combine(dirOut, model + ".AccessDriver.cs"), DriverCode(ns, ents), new UTF8Encoding(false));
            List<string> msgs = new List<string>();
            foreach (Ent en in ents) msgs.Add(en.Name + ": " + en.Fields.Count + " campos");
            return msgs;
        }

        private static Field ReadField(XmlElement x)
        {
            Field f = new Field { Name = x.GetAttribute("name"), Type = x.GetAttribute("type").Trim() };
            f.Column = x.GetAttribute("tablefield");
            f.Required = x.GetAttribute("required") == "true";
            f.Unique = x.GetAttribute("unique") == "true";
            f.ReadOnly = x.GetAttribute("readonly") == "true";
            int.TryParse(x.GetAttribute("size"), out f.Size);
            int.TryParse(x.GetAttribute("precision"), out f.Precision);
            int.TryParse(x.GetAttribute("scale"), out f.Scale);
            string t = f.Type.ToLowerInvariant();
            if (t.StartsWith("@")) { f.Kind = "Int"; f.Enum = f.Type.Substring(1); }
            else if (Array.IndexOf(Keywords, t) < 0 && t != "")
            {
                f.Kind = "Entity"; f.Entity = f.Type;
                f.Key = string.IsNullOrWhiteSpace(x.GetAttribute("foreignkey")) ? "Sys_PK" : x.GetAttribute("foreignkey");
            }
            else
                switch (t)
                {
                    case "int": f.Kind = "Int"; break;
                    case "int8": f.Kind = "INT8"; break;
                    case "binary": f.Kind = "Binary"; break;
                    case "date": f.Kind = "Date"; break;
                    case "datetime": f.Kind = "DateTime"; break;
                    case "time": f.Kind = "Time"; break;
                    case "timestamp": f.Kind = "TIMESTAMP"; break;
                    case "decimal": f.Kind = "Decimal"; break;
                    case "boolean": f.Kind = "Bool"; break;
                    case "memo": f.Kind = "MEMO"; break;
                    default: f.Kind = "String"; break;
                }
            return f;
        }

        // field class and value type of each kind
        private static string FieldClass(string kind)
        {
            switch (kind)
            {
                case "Int": return "intField";
                case "INT8": return "longField";
                case "Binary": return "binaryField";
                case "Date": return "dateField";
                case "Time": return "timeField";
                case "DateTime": case "TIMESTAMP": return "datetimeField";
                case "Decimal": return "decimalField";
                case "Bool": return "boolField";
                case "Entity": return "entityField";
                default: return "stringField";
            }
        }

        private static string ValueType(string kind)
        {
            switch (kind)
            {
                case "Int": return "int?";
                case "INT8": return "long?";
                case "Binary": return "byte[]";
                case "Date": case "Time": case "DateTime": case "TIMESTAMP": return "DateTime?";
                case "Decimal": return "decimal?";
                case "Bool": return "bool?";
                case "Entity": return "object";
                default: return "string";
            }
        }

        private static string Str(string s) { return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""; }

        private static string ModelCode(string ns, List<Ent> ents)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("using System;").AppendLine("using talnoza.Data.DataModel;").AppendLine();
            sb.AppendLine("namespace " + ns).AppendLine("{");
            foreach (Ent e in ents)
            {
                sb.AppendLine("    public class " + e.Name + " : Entity").AppendLine("    {");
                sb.AppendLine("        public " + e.Name + "()").AppendLine("        {");
                sb.AppendLine("            this.name = " + Str(e.Name) + ";");
                if (e.Table != e.Name) sb.AppendLine("            this.table = " + Str(e.Table) + ";");
                foreach (Field f in e.Fields)
                {
                    string fc = "((" + FieldClass(f.Kind) + ")this[" + Str(f.Name) + "])";
                    sb.AppendLine("            addField(fieldTypes." + f.Kind + ", " + Str(f.Name) + ", " + B(f.Required) + ", " + B(f.Unique) + ", " + B(f.ReadOnly) + ");");
                    if (!string.IsNullOrWhiteSpace(f.Column) && f.Column != f.Name) sb.AppendLine("            " + fc + ".field = " + Str(f.Column) + ";");
                    if ((f.Kind == "String" || f.Kind == "Binary") && f.Size > 0) sb.AppendLine("            " + fc + ".size = " + f.Size + ";");
                    if (f.Kind == "Decimal") sb.AppendLine("            " + fc + ".precision = " + f.Precision + "; " + fc + ".scale = " + f.Scale + ";");
                    if (f.Enum != null) sb.AppendLine("            " + fc + ".enumeration = " + Str(f.Enum) + ";");
                    if (f.Kind == "Entity") sb.AppendLine("            " + fc + ".entity = " + Str(f.Entity) + "; " + fc + ".keyfield = " + Str(f.Key) + ";");
                }
                sb.AppendLine("        }").AppendLine();
                foreach (Field f in e.Fields)
                    sb.AppendLine("        public " + ValueType(f.Kind) + " " + f.Name + " { get { return ((" + FieldClass(f.Kind) + ")this[" + Str(f.Name) + "]).value; } set { ((" +
                        FieldClass(f.Kind) + ")this[" + Str(f.Name) + "]).value = value; } }");
                sb.AppendLine();
                sb.AppendLine("        public override object clone() { return base.clone(new " + e.Name + "()); }");
                sb.AppendLine("        public override object clone(object newobject) { return base.clone(newobject); }");
                sb.AppendLine("    }").AppendLine();
            }
            sb.AppendLine("}");
            return sb.ToString();
        }

        private static string B(bool b) { return b ? "true" : "false"; }

        private static string DriverCode(string ns, List<Ent> ents)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("using System;").AppendLine("using System.Collections.Generic;").AppendLine("using talnoza.Data.DataAccess;").AppendLine("using talnoza.Data.DataModel;").AppendLine();
            sb.AppendLine("namespace " + ns).AppendLine("{");
            sb.AppendLine(@"    public class Driver : IDataAccessDriver
    {
        public EntityFactory Factory { get; set; }
        private Access objAccess;
        private StructInfo objStruct;
        public Driver() { }
        public Driver(Access access) { Initialize(access); }
        public void Initialize(Access access)
        {
            objAccess = access;
            objStruct = new StructInfo(this);
            objStruct.Definition = access == null ? null : (Definition)access.getDataDefinition();");
            foreach (Ent e in ents)
            {
                sb.AppendLine("            objStruct.EntitiesInfo.Add(" + Str(e.Name) + ", new EntityInfo(" + Str(e.Name) + ", " + Str(e.Table) + "));");
                foreach (string[] i in e.Indexes)
                    sb.AppendLine("            objStruct.EntitiesInfo[" + Str(e.Name) + "].indexes.Add(new IndexInfo(" + Str(i[0]) + ", " + Str(i[1]) + ", " + i[2] + "));");
            }
            sb.AppendLine(@"        }
        public Access Access { get { return objAccess; } }
        public Manipulation Manipulation { get { return objAccess == null ? null : (Manipulation)objAccess.getDataManipulation(); } }
        public Query Query { get { return objAccess == null ? null : (Query)objAccess.getDataQuery(); } }
        public IStructInfo Struct { get { return objStruct; } }
        public object GetEntityObject(string EntityName)
        {
            Entity R;
            switch (EntityName)
            {");
            foreach (Ent e in ents)
                sb.AppendLine("                case " + Str(e.Name) + ": R = new " + e.Name + "(); break;");
            sb.AppendLine(@"                default: return null;
            }
            R.NewObjectbyType = GetEntityObject;
            return R;
        }
    }

    public class StructInfo : IStructInfo
    {
        public Definition Definition;
        private readonly IDataAccessDriver Drv;
        public Dictionary<string, EntityInfo> EntitiesInfo = new Dictionary<string, EntityInfo>();
        public StructInfo(IDataAccessDriver drv) { Drv = drv; }
        public Dictionary<string, EntityInfo> getEntitiesInfo() { return EntitiesInfo; }
        public bool CreateDatabase(string name) { return Definition.createDatabase(name); }
        public bool CreateAllTables()
        {
            foreach (KeyValuePair<string, EntityInfo> p in EntitiesInfo)
                if (!CreateTable(p.Key)) return false;
            return true;
        }
        public bool CreateEnum(Enum E) { return Definition.createEnumTable(E); }
        public bool CreateTable(Entity E)
        {
            List<object> fields = new List<object>();
            foreach (object c in E) fields.Add(c);
            if (!Definition.createTable(E.table) || !Definition.addFields(E.table, fields)) return false;
            foreach (IndexInfo i in EntitiesInfo[E.name].indexes)
                if (!Definition.addIndex(E.table, i.name, i.fields, i.unique)) return false;
            return true;
        }
        public bool CreateTable(string EntityName) { return CreateTable((Entity)Drv.GetEntityObject(EntityName)); }
        public bool UpdateTable(Entity E)
        {
            List<object> fields = new List<object>();
            foreach (object c in E) fields.Add(c);
            return Definition.update_table(E.table) && Definition.addFields(E.table, fields);
        }
        public bool UpdateTable(string EntityName) { return UpdateTable((Entity)Drv.GetEntityObject(EntityName)); }
        public bool logCommands { get { return Definition.logCommands; } set { Definition.logCommands = value; } }
        public List<string> Commands() { return Definition.Commands; }
    }
}");
            return sb.ToString();
        }
    }
}
