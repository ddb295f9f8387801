/*
 * Converts data-access objects to and from JSON or XML text: parameter collections, ActionResult,
 * DataTable, arbitrary objects and Entity graphs. Parameters and results go through fastJSON or
 * XmlSerializer and accept only a closed set of primitive value types. An Entity is flattened by
 * getFlatEntity into a t_entity tree of fields, references, child collections and removed
 * children, and getEntity rebuilds it in reverse. getEntity needs the static Driver to create
 * entities by type name, except for the top level when a target entity is passed. Dates travel as
 * seconds-precision text and numbers with a dot decimal separator, so both directions must agree
 * on these forms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml.Serialization;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using fastJSON;

namespace talnoza.Data.Serialization
{
    /// <summary>
    /// Chooses the text format that To produces.
    /// </summary>
    public enum SwapFormat { XML, JSON };
    /// <summary>
    /// Stateless apart from Driver: every member is static, so any value set here is shared by all
    /// callers in the process.
    /// </summary>
    public static class Swap
    {
        #region "Funciones publicas"
        /// <summary>
        /// Factory for entity objects. getEntity calls its GetEntityObject with the type name
        /// stored in the data. It is needed for every nested reference and child, even when the
        /// caller supplies the top-level entity.
        /// </summary>
        public static IDataAccessDriver Driver { get; set; }

        #region "Serializacion ADO.NET"
        /// <summary>
        /// Serializa la coleccion de parametros ADO.NET
        /// </summary>
        /// <param name="parameters">Coleccion de parametros ADO.NET a serializar</param>
        public static string Parameters2JSON(Parameters parameters)
        {
            // Any failure inside, including the null check and unsupported types, is rethrown as a
            // new Exception. Its message carries the inner message, source and stack trace.
            try
            {
                // A null collection is an error here, unlike SerializeParameters2XML, which
                // returns null.
                if (parameters == null) throw new Exception("No es posible la serialización de un objeto nulo");

                // A plain dictionary lets fastJSON write the parameters as one JSON object keyed
                // by parameter name.
                IDictionary<string, object> args = new Dictionary<string, object>();

                // Values are filtered by runtime type name. Null, Int16, Int32, Int64, String,
                // Decimal, DateTime and Boolean pass unchanged. Anything else, such as a double or
                // a byte array, stops the whole call.
                foreach (KeyValuePair<string, dynamic> item in parameters)
                {
                    if (item.Value == null) args.Add(item.Key, null);
                    else if (item.Value.GetType().Name == "Int16") args.Add(item.Key, item.Value);
                    else if (item.Value.GetType().Name == "Int32") args.Add(item.Key, item.Value);
                    else if (item.Value.GetType().Name == "Int64") args.Add(item.Key, item.Value);
                    else if (item.Value.GetType().Name == "String") args.Add(item.Key, item.Value);
                    else if (item.Value.GetType().Name == "Decimal") args.Add(item.Key, item.Value);
                    else if (item.Value.GetType().Name == "DateTime") args.Add(item.Key, item.Value);
                    else if (item.Value.GetType().Name == "Boolean") args.Add(item.Key, item.Value);

                    else throw new Exception("La lista de parametros que intenta serializar contiene tipos no soportados");
                }

                // The JSON carries no type tags, so JSON2Parameters has to guess types back from
                // the JSON value shapes.
                return fastJSON.JSON.ToJSON(args);
            }
            catch (Exception ex)
            {
                throw new Exception("Ha ocurrido un problema en la serialización de los parametros\n" + ex.Message + "\n" + ex.Source + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Des - Serializa una cadena JSON a una coleccion de parametros ADO.NET
        /// </summary>
        /// <param name="stJSONparameters">Cadena JSON a ser transformado en Parameters ADO.NET</param>
        public static Parameters JSON2Parameters(string stJSONparameters)
        {
            try
            {
                // Empty input means no parameters and yields null rather than an empty collection.
                if (String.IsNullOrEmpty(stJSONparameters)) return null;
                // The literal text null, in any letter case, is also treated as no parameters.
                if (stJSONparameters.ToLower() == "null") return null;
                // A cheap shape check only; text that contains a brace but is not valid JSON fails
                // later in fastJSON and is wrapped by the catch.
                if (stJSONparameters.Contains("{") == false) throw new Exception("La cadena no tiene la sintaxis basica de JSON");

                Parameters Params = new talnoza.Data.DataAccess.Parameters();
                IDictionary<string, object> _parameters = new Dictionary<string, object>();

                // The target type passed to fastJSON is Dictionary<string, object>, so each JSON
                // member becomes one entry.
                _parameters = (Dictionary<string, object>)fastJSON.JSON.ToObject(stJSONparameters, _parameters.GetType());

                // Entries are added in dictionary order. An empty key is dropped silently instead
                // of failing.
                foreach (KeyValuePair<string, dynamic> item in _parameters)
                {
                    if (String.IsNullOrEmpty(item.Key)) continue;
                    // A double value becomes decimal. Non-double numbers skip this branch and are
                    // added as the parser returned them.
                    if (item.Value is double)
                    {
                        Params.add(item.Key, Convert.ToDecimal(item.Value)); //Si es un numero convierte a Decimal
                        continue;
                    }
                    // Only strings in the exact yyyy-MM-ddTHH:mm:ss shape become DateTime. A
                    // string with fractional seconds or a time zone suffix fails the exact parse
                    // and stays a string.
                    if (IsDate(item.Value))
                    {
                        Params.add(item.Key, Convert.ToDateTime(item.Value));
                        continue;
                    }

                    // Strings that are not dates, booleans, null and anything else go in
                    // unchanged.
                    Params.add(item.Key, item.Value);
                }
                return Params;
            }
            catch (Exception ex)
            {
                // Unlike getEntity, the inner exception object is not attached; only its text is
                // copied into the message.
                throw new Exception("Error al realizar la des-serializacion del objecto.\n" + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Source);
            }
        }

        /// <summary>
        /// Decides whether a JSON value should become a DateTime. It returns false for null, for
        /// values whose text is empty, for non-string non-DateTime values, and when any exception
        /// is swallowed.
        /// </summary>
        private static bool IsDate(dynamic v)
        {
            try
            {
                if (v == null) return false;
                if (String.IsNullOrEmpty(v.ToString())) return false;
                if (v is DateTime) return true;
                if (v is String)
                {
                    DateTime fNumber;
                    // Parsing uses the invariant culture and one fixed pattern. For example,
                    // 2000-01-31T13:05:09 yields true, while 2000-01-31 alone yields false.
                    return DateTime.TryParseExact(v.ToString(), "yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out fNumber);

                };
            }
            catch (Exception ex) { }
            return false;
        }
        /// <summary>
        /// Metodo que transforma una La lista de parametros ADO.NET a XML
        /// </summary>
        [STAThread()]
        public static string SerializeParameters2XML(Parameters parameters)
        {
            // Null or empty parameters give null rather than XML for an empty list.
            // DesSerializeXML2Parameters turns empty input back into null.
            try
            {
                if (parameters == null) return null;
                if (parameters.count <= 0) return null;

                // Each parametrosXML row keeps key, value text and a type tag.
                // DesSerializeXML2Parameters reads exactly these tag strings, so the two lists
                // must change together.
                parametrosXML nuevo;
                List<parametrosXML> listaNueva = new List<parametrosXML>();

                //Debo de transformarla en un arreglo de parametros XML puesto que el tipo no esta explicito en el valor
                foreach (KeyValuePair<string, dynamic> item in parameters)
                {
                    // A null value is written with the string tag and a null value, so it comes
                    // back as a null string parameter.
                    if (item.Value == null)
                    {
                        nuevo = new parametrosXML();
                        nuevo.key = item.Key;
                        nuevo.value = null;
                        nuevo.type = "string";
                        listaNueva.Add(nuevo);
                        continue;
                    }

                    if (item.Value.GetType().Name == "Int16")
                    {
                        nuevo = new parametrosXML();
                        nuevo.key = item.Key;
                        // Numbers are written with ToString in the current culture. The reader
                        // uses Convert, which also parses with the current culture, so both ends
                        // need the same culture settings.
                        nuevo.value = item.Value.ToString();
                        nuevo.type = "short";
                        listaNueva.Add(nuevo);
                        continue;
                    }

                    if (item.Value.GetType().Name == "Int32")
                    {
                        nuevo = new parametrosXML();
                        nuevo.key = item.Key;
                        nuevo.value = item.Value.ToString();
                        nuevo.type = "int";
                        listaNueva.Add(nuevo);
                        continue;
                    }

                    if (item.Value.GetType().Name == "Int64")
                    {
                        nuevo = new parametrosXML();
                        nuevo.key = item.Key;
                        nuevo.value = item.Value.ToString();
                        nuevo.type = "long";
                        listaNueva.Add(nuevo);
                        continue;
                    }

                    if (item.Value.GetType().Name == "String")
                    {
                        nuevo = new parametrosXML();
                        nuevo.key = item.Key;
                        nuevo.value = item.Value.ToString();
                        nuevo.type = "string";
                        listaNueva.Add(nuevo);
                        continue;
                    }

                    if (item.Value.GetType().Name == "Decimal")
                    {
                        nuevo = new parametrosXML();
                        nuevo.key = item.Key;
                        nuevo.value = item.Value.ToString();
                        nuevo.type = "decimal";
                        listaNueva.Add(nuevo);
                        continue;
                    }

                    if (item.Value.GetType().Name == "DateTime")
                    {
                        nuevo = new parametrosXML();
                        nuevo.key = item.Key;
                        // Quoted separators keep the text culture-independent. Fractional seconds
                        // and the DateTimeKind are dropped, so 13:05:09.750 comes back as
                        // 13:05:09.
                        var cadena = Convert.ToDateTime(item.Value).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                        nuevo.value = cadena;
                        nuevo.type = "fecha";
                        listaNueva.Add(nuevo);
                        continue;
                    }

                    if (item.Value.GetType().Name == "Boolean")
                    {
                        nuevo = new parametrosXML();
                        nuevo.key = item.Key;
                        nuevo.value = item.Value.ToString();
                        nuevo.type = "bool";
                        listaNueva.Add(nuevo);
                        continue;
                    }
                    else throw new Exception("La lista de parametros que intenta serializar contiene tipos no soportados");

                }

                // XmlSerializer for List<parametrosXML> writes the whole list as one XML document
                // into memory.
                MemoryStream ms = new MemoryStream();
                XmlSerializerNamespaces xsn = new XmlSerializerNamespaces();
                XmlSerializer serializer = new XmlSerializer(listaNueva.GetType());
                serializer.Serialize(ms, listaNueva);

                if (ms is Stream == false)
                {
                    throw new Exception("Error al realizar la serialización.");
                }
                // The stream position sits at the end after writing, so it is rewound before the
                // text is read back.
                ms.Seek(0, SeekOrigin.Begin);
                StreamReader reader = new StreamReader(ms);
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                throw new Exception("Error al realizar la serializacion de los parametros.\n" + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Source);
            }
        }

        /// <summary>
        /// Des - Serializacion de XML a Parameters ADO.NET
        /// </summary>
        /// <param name="Data">Cadena XML que sera transformado a lista de parametros ADO.NET</param>
        public static Parameters DesSerializeXML2Parameters(string Data)
        {
            try
            {
                // Empty input gives null, matching what SerializeParameters2XML returns for an
                // empty collection.
                if (String.IsNullOrEmpty(Data)) return null;

                List<parametrosXML> listaNueva = new List<parametrosXML>();
                XmlSerializer serializer = new XmlSerializer(listaNueva.GetType());
                StringReader reader = new StringReader(Data);

                // Reading goes through XmlReader over the string. The XML must have the list shape
                // that SerializeParameters2XML writes.
                listaNueva = (List<parametrosXML>)serializer.Deserialize(System.Xml.XmlReader.Create(reader));
                Parameters args = new talnoza.Data.DataAccess.Parameters();

                foreach (parametrosXML p in listaNueva)
                {
                    // Each row is converted by its type tag. Any tag outside short, int, long,
                    // string, decimal, fecha and bool throws, and nothing is returned.
                    if (p.type == "short")
                    {
                        args.add(p.key, Convert.ToInt16(p.value));
                        continue;
                    }

                    if (p.type == "int")
                    {
                        args.add(p.key, Convert.ToInt32(p.value));
                        continue;
                    }
                    if (p.type == "long")
                    {
                        args.add(p.key, Convert.ToInt64(p.value));
                        continue;
                    }
                    if (p.type == "string")
                    {
                        args.add(p.key, Convert.ToString(p.value));
                        continue;
                    }
                    if (p.type == "decimal")
                    {
                        args.add(p.key, Convert.ToDecimal(p.value));
                        continue;
                    }
                    if (p.type == "fecha")
                    {
                        // The fecha text was written as yyyy-MM-ddTHH:mm:ss and is parsed back
                        // with Convert, in the current culture.
                        args.add(p.key, Convert.ToDateTime(p.value));
                        continue;
                    }
                    if (p.type == "bool")
                    {
                        args.add(p.key, Convert.ToBoolean(p.value));
                        continue;
                    }

                    else throw new Exception("La lista de parametros que intenta serializar contiene tipos no soportados");
                }

                return args;
            }
            catch (Exception ex)
            {
                throw new Exception("Error al realizar la des-serializacion del objecto.\n" + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Source);
            }
        }

        #endregion

        #region "Serializacion de ActionResult"
        /// <summary>
        /// Serializa un ActionResult a JSON
        /// </summary>
        /// <param name="AR">Objeto tipo ActionResult que sera transformado a JSON</param>
        public static string ActionResultToJSON(ActionResult AR)
        {
            // A null result or a fastJSON failure is rethrown as a new Exception with the details
            // in its text.
            try
            {
                if (AR == null) throw new Exception("No se puede realizar la serialización de un objeto nulo");

                // Four fixed keys are written. The ResponceCode spelling is what
                // JSONtoActionResult looks for, so the two keys must stay identical.
                IDictionary<string, object> args = new Dictionary<string, object>();
                args.Add("Data", AR.Data);
                args.Add("Message", AR.Message);
                args.Add("ResponceCode", AR.ResponseCode);
                args.Add("Success", AR.Success);

                return fastJSON.JSON.ToJSON(args);

            }
            catch (Exception ex)
            {
                throw new Exception("Ha ocurrido un problema con la serialización de ActionResult\n" + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Source);
            }
        }
        #endregion

        #region "Seriaización para Datatable, Objetos arbitrarios en JSON"
        /// <summary>
        /// A thin fastJSON wrapper that uses the global fastJSON settings. JSONtoDataTable changes
        /// those settings.
        /// </summary>
        public static string ObjToJSON(Object o)
        {
            try
            {
                return fastJSON.JSON.ToJSON(o);
            }
            catch (Exception ex)
            {
                throw new Exception("Ha ocurrido un problema con la serialización del Objeto\n" + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Source);
            }
        }

        /// <summary>
        /// Returns whatever fastJSON builds for the given type; the caller casts the result.
        /// </summary>
        public static Object JSONToObject(string Data, Type type)
        {
            try
            {
                return fastJSON.JSON.ToObject(Data, type);
            }
            catch (Exception ex)
            {
                throw new Exception("Ha ocurrido un problema con la des-serialización del Objeto\n" + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Source);
            }
        }
        #endregion

        #region Serializacion de ActionResult desde Json

        public static ActionResult JSONtoActionResult(string Data)
        {
            try
            {
                // Empty input is an error here, while the parameter readers return null for it.
                if (String.IsNullOrEmpty(Data)) throw new Exception("No es posible serializar una cadena vacia.");

                IDictionary<string, object> _ActionResult = new Dictionary<string, object>();
                // The JSON is read as a flat dictionary. Keys other than the four written by
                // ActionResultToJSON are ignored, and missing keys leave the ActionResult
                // defaults.
                _ActionResult = (IDictionary<string, object>)fastJSON.JSON.ToObject(Data, _ActionResult.GetType());

                ActionResult AR = new ActionResult();

                foreach (KeyValuePair<string, object> _paramaters in _ActionResult)
                {
                    // Data is always stored as text: a non-string JSON value comes back as its
                    // ToString() output, not as JSON.
                    if (_paramaters.Key == "Data") AR.Data = _paramaters.Value?.ToString();
                    if (_paramaters.Key == "Message") AR.Message = _paramaters.Value?.ToString();
                    // Convert.ToInt32 turns a missing-value null into 0, and fails on non-numeric
                    // text, which the catch wraps.
                    if (_paramaters.Key == "ResponceCode") AR.ResponseCode = Convert.ToInt32(_paramaters.Value);
                    if (_paramaters.Key == "Success") AR.Success = Convert.ToBoolean(_paramaters.Value);
                }
                return AR;
            }
            catch (Exception ex)
            {
                throw new Exception("Ocurrio un error en la des-serialización de ActionResult.\n" + ex.StackTrace + "\n" + ex.Source + "\n" + ex.Message);
            }
        }


        #endregion

        #region "Datatable to JSON"
        public static string DataTableToJSON(DataTable dt)
        {
            if (dt == null) throw new Exception("No se puede realizar la serialización de un objeto nulo");

            if (dt.Rows.Count < 0) throw new Exception("No se puede realizar la serialización de un DataTable sin registros");
            try
            {
                // A per-call JSONParameters is passed, so the global fastJSON.JSON.Parameters are
                // left untouched here.
                JSONParameters _jParams = new fastJSON.JSONParameters();
                _jParams.ShowReadOnlyProperties = true;
                _jParams.UsingGlobalTypes = false;

                return fastJSON.JSON.ToJSON(dt, _jParams);
            }
            catch (Exception ex)
            {
                throw new Exception("Error en la serializacion del DataTable" + ex.Message + "\n" + ex.Source + "\n" + ex.StackTrace);
            }
        }

        #endregion

        #region "JSON to Datatable"
        public static DataTable JSONtoDataTable(string Data)
        {
            try
            {
                if (String.IsNullOrEmpty(Data)) throw new Exception("No se puede des-serializar una cadena vacia");

                DataTable dt = new DataTable();
                //Es requerido el Nombre de la tabla y fijar los tablas sin nombre
                fastJSON.JSON.Parameters.DefaultTableName = "Table";
                fastJSON.JSON.Parameters.FixTablesWithoutName = true;
                // The target type comes from the empty DataTable created above; fastJSON returns a
                // new table, which replaces it.
                dt = (DataTable)fastJSON.JSON.ToObject(Data, dt.GetType());

                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception("Error al des-serializar Datatable.\n" + ex.Message + "\n" + ex.StackTrace + "\n" + ex.Source);
            }
        }
        #endregion

        /// <summary>
        /// Produces the text of a JavaScript literal for a value. Strings go through JSON so quotes
        /// are escaped, booleans become lowercase, and tables, entities and results become their
        /// JSON.
        /// </summary>
        public static string JSConstantExpr(object value)
        {
            if (value is string)
                return fastJSON.JSON.ToJSON(value);
            else
            if (value is bool)
                return Convert.ToBoolean(value) ? "true" : "false";
            else
            if (value is System.Data.DataTable)
            {
                return Swap.DataTableToJSON((System.Data.DataTable)value);
            }
            else
            if (value is talnoza.Data.DataModel.Entity)
            {
                // Entities use the DataContractJsonSerializer form from To, not fastJSON.
                return Swap.To((talnoza.Data.DataModel.Entity)value, SwapFormat.JSON);
            }
            else
            if (value is talnoza.Data.DataAccess.ActionResult)
            {
                return Swap.ActionResultToJSON((talnoza.Data.DataAccess.ActionResult)value);
            }
            else return value.ToString().Replace(',', '.');
        }
        #endregion

        #region "Funciones internas"

        #region Funciones de transformacion FROM

        /// <summary>
        /// Flattens a child collection into its metadata, its current children and its removed
        /// children.
        /// </summary>
        internal static t_collection getFlatCol(Childs c)
        {
            t_collection result = new t_collection();

            // The collection's name is read through its FieldDef view.
            result.name = ((FieldDef)c).name;
            result.count = c.count;
            result.isdirty = c.isdirty;
            result.itemsfk = c.childsEntityFKey;
            result.itemstype = c.childsEntityType;
            result.loadlevel = (int)c.LoadLevel;

            foreach (Entity e in c)
            {
                // Each child is flattened without its reference back to the parent, named by
                // childsEntityFKey. Otherwise the parent would be flattened again from inside its
                // own collection.
                result.Entity.Add(getFlatEntity(e, result.itemsfk));
            }

            // Removed children are kept separately so getEntity can rebuild the removed list, and
            // they get the same back-reference exclusion.
            foreach (Entity e in (List<Entity>)c.getRemovedList())
                result.Removed.Add(getFlatEntity(e, result.itemsfk));

            return result;
        }

        /// <summary>
        /// Builds the flat t_entity form of one entity: control fields first, then one entry per
        /// field, sorted by field type into Field, Reference or Collection. A field type with no
        /// case below is left out of the result.
        /// </summary>
        internal static t_entity getFlatEntity(Entity Entity, string ExcludeRefField = null)
        {
            t_entity result = new t_entity();

            result.type = Entity.name;
            result.sys_pk = Entity.sys_pk;
            result.sys_deleted = Entity.sys_deleted;
            result.sys_guid = Entity.sys_guid;
            // Control timestamps are written to the second with quoted separators; getEntity reads
            // them back with DateTime.Parse.
            result.sys_dtcreated = Entity.sys_dtcreated.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
            result.sys_lock = Entity.sys_lock;
            result.sys_recver = Entity.sys_recver;
            result.sys_timestamp = Entity.sys_timestamp.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
            result.loadlevel = (int)Entity.LoadLevel;
            result.isdirty = Entity.isdirty;

            foreach (IField f in Entity)
            {
                switch (f.type)
                {
                    case fieldTypes.Binary:
                        t_field fl = NewFlatField(f);
                        if (f.getValue() == null) fl.value = null;
                        else fl.value = Convert.ToBase64String(((binaryField)f).value);
                        fl.@readonly = f.onlyread;
                        result.Field.Add(fl);
                        break;
                    case fieldTypes.Bool:
                        t_field fb = NewFlatField(f);
                        // Booleans are written as lowercase true or false. A null value stays
                        // null, and getEntity later reads null as false.
                        fb.value = f.getValue() == null ? null : ((bool)f.getValue() ? "true" : "false");
                        fb.@readonly = f.onlyread;
                        result.Field.Add(fb);
                        break;

                    case fieldTypes.Collection:
                        // The collection field's object is a Childs, flattened recursively with
                        // its own children.
                        t_collection cl = getFlatCol((Childs)f.getObject());
                        result.Collection.Add(cl);
                        break;
                    case fieldTypes.Date:
                        t_field fd = NewFlatField(f);
                        // Date fields keep only the day part; Time fields below keep only the
                        // clock part.
                        fd.value = f.getValue() == null ? null : ((DateTime)f.getValue()).ToString("yyyy'-'MM'-'dd");
                        fd.@readonly = f.onlyread;
                        result.Field.Add(fd);
                        break;
                    case fieldTypes.DateTime:
                        t_field fdt = NewFlatField(f);
                        fdt.value = f.getValue() == null ? null : ((DateTime)f.getValue()).ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                        fdt.@readonly = f.onlyread;
                        result.Field.Add(fdt);
                        break;
                    case fieldTypes.Entity:
                        // The reference named by ExcludeRefField is skipped; null compares as
                        // empty text, so it then matches no field name.
                        if ((ExcludeRefField ?? string.Empty) != f.name)
                        {
                            t_ref_field fe = new t_ref_field();
                            entityField ef = (entityField)f.getObject();
                            fe.entity = ((entityFieldDef)ef).entity;
                            fe.key = ((entityFieldDef)ef).keyfield;
                            fe.isdirty = ef.isdirty;
                            fe.@readonly = ((FieldDef)ef).onlyread;
                            try
                            {
                                // If reading the load level throws, the reference is written with
                                // load level 1.
                                fe.loadlevel = (int)ef.loadLevel;
                            }
                            catch { fe.loadlevel = 1; }
                            // When the reference is empty, fe.Entity keeps these values: the
                            // referenced type, the current time and a fresh guid.
                            fe.Entity.type = ((entityFieldDef)ef).entity;
                            fe.Entity.sys_timestamp = DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                            fe.Entity.sys_dtcreated = DateTime.Now.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
                            // Without hyphens the default guid text is already 32 lowercase hex
                            // digits, so Substring(0, 32) keeps all of it.
                            fe.Entity.sys_guid = System.Guid.NewGuid().ToString().Replace("-", "").ToLower().Substring(0, 32);
                            fe.name = ((FieldDef)ef).name;
                            if (ef.value == null) fe.keyvalue = null;
                            else
                            {
                                // A set reference stores the target's sys_pk as text and a full
                                // flat copy of the target. That copy is flattened with no
                                // exclusion, so it may recurse further.
                                fe.keyvalue = ((Entity)ef.value).sys_pk.ToString();
                                fe.Entity = getFlatEntity((Entity)ef.value);
                            }

                            result.Reference.Add(fe);
                        }
                        break;
                    case fieldTypes.Int:
                    case fieldTypes.Long:
                    case fieldTypes.Decimal:
                    case fieldTypes.Short:
                        t_field fi = NewFlatField(f);
                        // All four numeric kinds share NumValue, which gives dot-decimal text.
                        fi.value = NumValue(f.getValue());
                        fi.@readonly = f.onlyread;
                        result.Field.Add(fi);
                        break;
                    case fieldTypes.String:
                        t_field ft = NewFlatField(f);
                        ft.value = f.getValue() == null ? null : f.getValue().ToString();
                        ft.@readonly = f.onlyread;
                        result.Field.Add(ft);
                        break;
                    case fieldTypes.Time:
                        t_field ftm = NewFlatField(f);
                        ftm.value = f.getValue() == null ? null : ((DateTime)f.getValue()).ToString("HH':'mm':'ss");
                        ftm.@readonly = f.onlyread;
                        result.Field.Add(ftm);
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Fills only the parts every flat field shares; callers set value and readonly afterwards.
        /// </summary>
        internal static t_field NewFlatField(IField f)
        {
            t_field result = new t_field();
            result.isdirty = f.isdirty;
            result.name = f.name;

            return result;
        }
        /// <summary>
        /// Turns a number into text with a dot separator. For example, a decimal shown as 12,50
        /// becomes 12.50, which getEntity's invariant-culture Decimal.Parse accepts.
        /// </summary>
        internal static string NumValue(object v)
        {
            if (v == null) return null;
            else return v.ToString().Replace(",", ".");

        }
        #endregion

        #region Funciones de transformacion To
        /// <summary>
        /// With no target entity, Driver must be set, because the entity is created from its type
        /// name.
        /// </summary>
        internal static Entity getEntity(t_entity e)
        {
            return getEntity(null, e);
        }
        /// <summary>
        /// Fills either the given entity E or a new one from Driver. It runs fields, references and
        /// collections in that order, then restores dirty flags and control fields last.
        /// </summary>
        internal static Entity getEntity(Entity E, t_entity e)
        {
            try
            {
                // Driver may be unset only when the caller supplies the top-level entity.
                if (Driver == null && E == null) throw new Exception("No se ha fíjado el driver. ");


                Entity result;
                // Reusing E keeps its field set. Data entries whose names are not fields of it are
                // skipped below, apart from references, which can add fields.
                if (E != null) result = E; else result = (Entity)Driver.GetEntityObject(e.type);

                foreach (t_field f in e.Field)
                {
                    // Unknown field names are ignored rather than treated as errors.
                    if (result[f.name] != null)
                    {
                        // A reference arriving as a plain field holds a primary key. A new entity
                        // of the referenced type is built with only its control fields set, with
                        // that key and the current time.
                        if (result[f.name] is talnoza.Data.DataModel.entityField)
                        {
                            entityField localDef = (entityField)result[f.name];

                            if (String.IsNullOrWhiteSpace(f.value)) localDef.value = null;
                            else
                            {
                                Entity a = new Entity(((entityFieldDef)localDef).entity);
                                a.setControlFields(Convert.ToInt32(f.value), "", DateTime.Now, DateTime.Now, 0, 0, false);
                                localDef.value = a;
                            }
                            ((IField)result[f.name]).setIsdirty(f.isdirty);
                        }

                        // For the typed fields below, only null means no value. Empty text reaches
                        // Parse and throws, and the catch at the end wraps the error.
                        if (result[f.name] is talnoza.Data.DataModel.shortField) ((talnoza.Data.DataModel.shortField)result[f.name]).value = f.value != null ? new System.Nullable<System.Int16>(System.Int16.Parse(f.value)) : (Int16?)null;
                        if (result[f.name] is talnoza.Data.DataModel.intField) ((talnoza.Data.DataModel.intField)result[f.name]).value = f.value != null ? new System.Nullable<System.Int32>(System.Int32.Parse(f.value)) : (Int32?)null;
                        if (result[f.name] is talnoza.Data.DataModel.longField) ((talnoza.Data.DataModel.longField)result[f.name]).value = f.value != null ? new System.Nullable<System.Int64>(System.Int64.Parse(f.value)) : (Int64?)null;
                        // Decimal text is parsed with the invariant culture, matching NumValue's
                        // dot separator. Integer and date parsing use the current culture.
                        if (result[f.name] is talnoza.Data.DataModel.decimalField) ((talnoza.Data.DataModel.decimalField)result[f.name]).value = f.value != null ? new System.Nullable<System.Decimal>(System.Decimal.Parse(f.value, CultureInfo.InvariantCulture)) : (Decimal?)null;
                        if (result[f.name] is talnoza.Data.DataModel.stringField) ((talnoza.Data.DataModel.stringField)result[f.name]).value = f.value == null ? null : f.value;
                        if (result[f.name] is talnoza.Data.DataModel.binaryField) ((talnoza.Data.DataModel.binaryField)result[f.name]).value = f.value == null ? null : Convert.FromBase64String(f.value);
                        if (result[f.name] is talnoza.Data.DataModel.datetimeField) ((talnoza.Data.DataModel.datetimeField)result[f.name]).value = f.value != null ? new System.Nullable<System.DateTime>(System.DateTime.Parse(f.value)) : (System.DateTime?)null;
                        if (result[f.name] is talnoza.Data.DataModel.timeField) ((talnoza.Data.DataModel.timeField)result[f.name]).value = f.value != null ? new System.Nullable<System.DateTime>(System.DateTime.Parse(f.value)) : (System.DateTime?)null;
                        if (result[f.name] is talnoza.Data.DataModel.dateField) ((talnoza.Data.DataModel.dateField)result[f.name]).value = f.value != null ? new System.Nullable<System.DateTime>(System.DateTime.Parse(f.value)) : (System.DateTime?)null;

                        // Boolean text is lenient: null or blank becomes false, 0 and 1 map to
                        // false and true, and case and spaces are ignored. For example, " TRUE "
                        // is parsed as true, while "yes" throws.
                        if (result[f.name] is talnoza.Data.DataModel.boolField)
                        {
                            string send = f.value;
                            if (String.IsNullOrWhiteSpace(send)) send = "false";
                            else
                            {
                                send = send.ToLower().Trim();
                                if (send == "0") send = "false";
                                else if (send == "1") send = "true";
                            }
                            ((talnoza.Data.DataModel.boolField)result[f.name]).value = Boolean.Parse(send);
                        }

                        ((IField)result[f.name]).setIsdirty(f.isdirty);
                    }
                }

                // References with an empty entity type are skipped.
                foreach (t_ref_field r in e.Reference)
                {
                    if (!String.IsNullOrEmpty(r.entity))
                    {
                        // If the entity has no field of that name, an Int field is added. It is
                        // filled from the flat copy's sys_pk, not from keyvalue.
                        if (!result.FieldExists(r.name))
                        {
                            result.addField(talnoza.Data.DataModel.fieldTypes.Int, r.name, false, false, false);
                            if (r.keyvalue == null) ((talnoza.Data.DataModel.intField)result[r.name]).value = null;
                            else ((talnoza.Data.DataModel.intField)result[r.name]).value = r.Entity.sys_pk;
                            ((talnoza.Data.DataModel.intField)result[r.name]).setIsdirty(r.isdirty);
                        }
                        else
                        {
                            IField f = (IField)result[r.name];
                            if (f.type == fieldTypes.Entity)
                            {
                                entityField localDef = (entityField)result[r.name];

                                // An Entity-typed field gets the referenced entity rebuilt
                                // recursively through the one-argument getEntity. That path always
                                // needs Driver.
                                localDef.value = r.keyvalue == null ? null : getEntity(r.Entity);

                                localDef.setIsdirty(r.isdirty);
                            }
                            else
                            {
                                switch (f.type)
                                {
                                    case fieldTypes.Int:
                                        ((talnoza.Data.DataModel.intField)result[r.name]).value = (r.keyvalue != null) ? r.Entity.sys_pk : (int?)null;
                                        break;
                                    case fieldTypes.Long:
                                        ((talnoza.Data.DataModel.longField)result[r.name]).value = (r.keyvalue != null) ? (long)r.Entity.sys_pk : (long?)null;
                                        break;
                                    case fieldTypes.String:
                                        ((talnoza.Data.DataModel.stringField)result[r.name]).value = (r.keyvalue != null) ? r.Entity.sys_guid : null;
                                        break;
                                    default:
                                        // Any other field type cannot hold a foreign key and stops
                                        // the conversion.
                                        throw new Exception("No se puede establecer un valor de referencia a clave foránea en el campo " + f.name + " porque es de tipo: " + f.type);
                                }
                            }
                        }
                    }


                }

                foreach (t_collection col in e.Collection)
                {
                    // The collection must exist on the entity under that name; otherwise the cast
                    // or the later access fails and is wrapped.
                    Childs local = (Childs)result[col.name];
                    foreach (t_entity entity in col.Entity)
                    {
                        // Each child is built through Driver. Its foreign-key field is then
                        // pointed at this entity before it is added.
                        Entity entityDef = getEntity(entity);
                        ((entityField)entityDef[local.childsEntityFKey]).value = result;
                        local.add(entityDef);
                        // add() points the foreign key at the parent again, which dirties the
                        // child: its flags are restored after it.
                        ((entityField)entityDef[local.childsEntityFKey]).setIsdirty(entity.isdirty);
                        setIsdirty(entityDef, entity);
                    }

                    // Removed children go straight into the removed list without add(), and their
                    // dirty flags are not restored here.
                    foreach (t_entity entity in col.Removed)
                    {
                        Entity entityDef = getEntity(entity);
                        ((entityField)entityDef[local.childsEntityFKey]).value = result;
                        ((List<Entity>)local.getRemovedList()).Add(entityDef);
                    }

                    // The collection's own flag is written after all its children are in place.
                    local.setIsdirty(col.isdirty);
                }

                // The load level defaults to 2 when the data has none.
                result.setLoadLevel((loadLevel)(e.loadlevel != null ? e.loadlevel : 2));
                // Field assignments above mark fields dirty, so the flags from the data are put
                // back only after them.
                setIsdirty(result, e);
                // Control fields come last, so the key, guid, timestamps, version, lock and
                // deleted flag from the data are the ones kept.
                result.setControlFields(e.sys_pk, e.sys_guid, DateTime.Parse(e.sys_dtcreated), DateTime.Parse(e.sys_timestamp), e.sys_recver, e.sys_lock, e.sys_deleted);



                return result;
            }
            catch (Exception e0)
            {
                // Unlike the public methods, this keeps the failure as the inner exception.
                // Because nested calls wrap again, the prefix can repeat once per level.
                throw new Exception("Fallo en transformación dimensional: " + e0.Message, e0);
            }
        }

        /// <summary>
        /// Entity.setIsdirty sets every field to the record's flag, so each field's own flag is
        /// put back after it.
        /// </summary>
        internal static void setIsdirty(Entity result, t_entity e)
        {
            // For example, with a record flag of false and one field flag of true, this line
            // clears every field, and the loop below sets that one field back to true.
            result.setIsdirty(e.isdirty);
            foreach (t_field f in e.Field) if (result[f.name] != null) ((IField)result[f.name]).setIsdirty(f.isdirty);
            foreach (t_ref_field r in e.Reference) if (result[r.name] != null) ((IField)result[r.name]).setIsdirty(r.isdirty);
        }
        #endregion

        /// <summary>
        /// Carga los datos XML o JSON en la entidad indicada
        /// </summary>
        /// <param name="E">Entidad que recibe los datos</param>
        /// <param name="Data">Cadena XML o JSON con los datos de la entidad</param>
        public static Entity From(Entity E, string Data)
        {
            // XML = '<?xml version=\"1.0\"?>' in utf8-         representation

            if (Data.Contains("<?xml"))
                return getEntity(E, t_entity.Deserialize(Data));
            else
            {
                // Text without the XML marker is taken as JSON for t_entity and read from UTF-8
                // bytes by DataContractJsonSerializer.
                DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(t_entity));
                UTF8Encoding encoding = new UTF8Encoding();
                MemoryStream memoryStream = new MemoryStream(encoding.GetBytes(Data));
                // The data is merged into E, but nested references and children are still created
                // through Driver.
                return getEntity(E, (t_entity)deserializer.ReadObject(memoryStream));
            }
        }

        #region "Funciones de conversion desde y hasta entity o Childs"
        /// <summary>
        /// Builds a new entity from XML or JSON; the top-level entity also comes from Driver.
        /// </summary>
        public static Entity From(string Data)
        {

            // The marker is searched anywhere in Data, not only at its start.
            if (Data.Contains("<?xml")) //XML = '<?xml version=\"1.0\"?>' in utf8-representation
                return getEntity(t_entity.Deserialize(Data));

            else
            {
                DataContractJsonSerializer deserializer = new DataContractJsonSerializer(typeof(t_entity));

                UTF8Encoding encoding = new UTF8Encoding();
                MemoryStream memoryStream = new MemoryStream(encoding.GetBytes(Data));
                // Same JSON path as the two-argument overload, but with no target entity.
                return getEntity((t_entity)deserializer.ReadObject(memoryStream));
            }
        }
        #endregion

        /// <summary>
        /// Flattens the entity with no excluded reference and writes it in the chosen format; XML
        /// is the default.
        /// </summary>
        public static string To(Entity Entity, SwapFormat format = SwapFormat.XML)
        {
            switch (format)
            {
                case SwapFormat.XML:
                    return getFlatEntity(Entity).Serialize();
                case SwapFormat.JSON:
                    DataContractJsonSerializer s = new DataContractJsonSerializer(typeof(t_entity));
                    MemoryStream ms = new MemoryStream();
                    // The JSON form is written by DataContractJsonSerializer, the same serializer
                    // From reads with, not by fastJSON.
                    s.WriteObject(ms, getFlatEntity(Entity));

                    // The stream is rewound after writing so the reader starts at the first byte.
                    ms.Seek(0, SeekOrigin.Begin);
                    StreamReader reader = new StreamReader(ms);
                    return reader.ReadToEnd();
                // An undefined SwapFormat value gives an empty string rather than an error.
                default: return "";
            }
        }
        #endregion
    }
}
