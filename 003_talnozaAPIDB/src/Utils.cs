/*
 * Converts data between ADO.NET rows, Record dictionaries, query Parameters and Entity objects.
 * The row converters copy each column into a Record and turn DBNull into null. RecordToParams
 * turns a Record into named query parameters. EntityToRecord flattens an Entity's fields and its
 * sys_* control values into a Record. RecordToEntity goes the other way: it builds each field from
 * the runtime type of its value and gathers the sys_* keys into a single setControlFields call.
 */
using System;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;

namespace talnoza.API.DB
{
    #region Métodos de extracción directa de datos

    /***************/
    /***************/
    /** DataTable **/
    /***************/
    /***************/
    public static class Utils
    {
        /// <summary>
        /// Recibe un DataTable y retorna la primera fila con un Record inicializado con los datos
        /// </summary>
        public static Record FirstRowToRecord(System.Data.DataTable table)
        {
            // A null table gives null rather than an exception, so callers must check the result.
            if (table == null) return null;
            // An empty table also gives null; when there are rows, only row 0 is converted and the
            // rest are ignored.
            if (table.Rows.Count < 1) return null;
            return Utils.RowToRecord(table.Rows[0]);

        }

        /// <summary>
        /// Recibe una fila de un DataTable y retorna un Record inicializado con los datos de la fila
        /// </summary>
        public static Record RowToRecord(System.Data.DataRow row)
        {
            // Keys are added in the table's column order, using the column names as they are.
            Record rec = new Record();
            foreach (System.Data.DataColumn col in row.Table.Columns)
            {
                if (row[col.ColumnName] == null)
                {
                    rec.Add(col.ColumnName, null);
                }
                else
                {
                    // DBNull is stored as plain null, so consumers of the Record test only for
                    // null, whichever path produced the empty value.
                    if (row[col.ColumnName] == System.DBNull.Value)
                    {
                        rec.Add(col.ColumnName, null);
                    }
                    else
                    {
                        rec.Add(col.ColumnName, row[col.ColumnName]);
                    }
                }
            }
            return rec;
        }

        /// <summary>
        /// Recibe un registro de una tabla de datos y lo retorna como dataRecord
        /// </summary>
        public static Record RowToRecord(System.Data.DataRowView row)
        {
            // Columns come from the underlying table, while values are read through the view's
            // indexer rather than from row.Row directly.
            Record rec = new Record();
            foreach (System.Data.DataColumn col in row.Row.Table.Columns)
            {
                if (row[col.ColumnName] == null)
                {
                    rec.Add(col.ColumnName, null);
                }
                else
                {
                    // DBNull becomes null here too, matching the DataRow overload.
                    if (row[col.ColumnName] == System.DBNull.Value)
                    {
                        rec.Add(col.ColumnName, null);
                    }
                    else
                    {
                        rec.Add(col.ColumnName, row[col.ColumnName]);
                    }
                }
            }
            return rec;
        }


        /*************************************/
        /*************************************/
        /** Métodos para intercambio de datos */
        /*************************************/
        /*************************************/

        /// <summary>
        /// Recibe un DataRecord y retorna un conjunto de parámetros que puede ser utilizado en las funciones que ejecutan
        /// consultas a la base de datos.
        /// </summary>
        internal static Parameters RecordToParams(Record r, string prefix = "")
        {
            // A new Parameters instance is returned in every case, and it is empty when r is null.
            Parameters t = new Parameters();
            if (r != null)
            {
                foreach (var kp in r)
                {
                    // Values of type SQL are not added as parameters, so such entries never appear
                    // in the result.
                    if (!(kp.Value is SQL))
                    {
                        // The name is the caller's prefix, then the record's ParameterPrefix, then
                        // the key; with prefix "w", ParameterPrefix "@" and key "id" the name is
                        // "w@id".
                        t.add(prefix + r.ParameterPrefix + kp.Key, kp.Value);
                    }
                }
            }
            return t;
        }

        /// <summary>
        /// Retorna el record que representa la entidad presentada como argumento
        /// </summary>
        /// <param name="entity">La entidad que se desea convertir a registro</param>
        public static Record EntityToRecord(object entity)
        {
            // The argument is typed as object but must be an Entity; anything else, including
            // null, throws.
            if (!(entity is Entity))
            {
                throw new Exception("El objeto presentado no es una Entidad del API Devkron Delta");
            }


            Record rec = new Record();
            foreach (IField fld in ((Entity)entity))
            {
                // An entity-reference field is stored as the referenced entity's sys_pk, not as
                // the object; for example, a reference to an entity with sys_pk 42 becomes 42, and
                // an empty reference becomes null.
                if (fld.type == fieldTypes.Entity)
                {
                    if (fld.getValue() == null)
                        rec.Add(fld.name, null);
                    else
                        rec.Add(fld.name, ((Entity)((entityField)(object)fld).value).sys_pk);
                }
                else
                {
                    // Every other field type is stored with the value returned by getValue.
                    rec.Add(fld.name, fld.getValue());
                }
            }

            // The control values are assigned after the field loop, so the keys end up holding
            // these values even if a field with the same name was added above.
            rec["sys_pk"] = ((Entity)entity).sys_pk;
            rec["sys_guid"] = ((Entity)entity).sys_guid;
            rec["sys_recver"] = ((Entity)entity).sys_recver;
            rec["sys_deleted"] = ((Entity)entity).sys_deleted;
            rec["sys_lock"] = ((Entity)entity).sys_lock;
            rec["sys_dtcreated"] = ((Entity)entity).sys_dtcreated;
            rec["sys_timestamp"] = ((Entity)entity).sys_timestamp;

            return rec;
        }

        /// <summary>
        /// Devuelve un objeto de tipo entidad con el nombre y contenido presentado en el Record y en Name 
        /// </summary>
        /// <param name="name">El nombre de la entidad</param>
        /// <param name="rec">El registro que se desea convertir a una entidad</param>
        public static object RecordToEntity(string name, Record rec)
        {
            // The same name is passed as both constructor arguments.
            Entity result = new Entity(name, name);

            // These defaults remain when the record has no matching sys_* key, or when that key
            // holds null: pk 0, an empty guid, the current time for both dates, and zero or false
            // for the rest.
            string guid = "";
            int pk = 0;
            DateTime dtcreated = DateTime.Now;
            DateTime timestamp = DateTime.Now;
            int recver = 0;
            int loc = 0;
            bool del = false;

            foreach (var kp in rec)
            {
                // A null value gives no type to infer from, so a non-control key becomes a String
                // field set to null and marked dirty. A null control key is skipped and keeps its
                // default.
                if (kp.Value == null)
                {
                    if (!
                         (
                            kp.Key.ToLower() == "sys_pk" ||
                            kp.Key.ToLower() == "sys_guid" ||
                            kp.Key.ToLower() == "sys_dtcreated" ||
                            kp.Key.ToLower() == "sys_timestamp" ||
                            kp.Key.ToLower() == "sys_recver" ||
                            kp.Key.ToLower() == "sys_lock" ||
                            kp.Key.ToLower() == "sys_deleted"

                        )
                      )
                    {
                        result.addField(fieldTypes.String, kp.Key);
                        ((stringField)result[kp.Key]).value = (string)null;
                        ((stringField)result[kp.Key]).setIsdirty(true);
                    }

                }
                else
                {
                    // Keys are matched case-insensitively, so "SYS_PK" counts as a control key;
                    // ordinary fields keep the key's original casing.
                    switch (kp.Key.ToLower())
                    {

                        case "sys_pk":
                            // Convert.ToInt32 rounds fractional numbers (7.6 gives 8) and throws
                            // on non-numeric text.
                            pk = Convert.ToInt32(kp.Value);
                            break;
                        case "sys_guid":
                            guid = kp.Value.ToString();
                            break;
                        case "sys_dtcreated":
                            dtcreated = Convert.ToDateTime(kp.Value);
                            break;
                        case "sys_timestamp":
                            timestamp = Convert.ToDateTime(kp.Value);
                            break;
                        case "sys_recver":
                            recver = Convert.ToInt32(kp.Value);
                            break;
                        case "sys_lock":
                            loc = Convert.ToInt32(kp.Value);
                            break;
                        case "sys_deleted":
                            // Convert.ToBoolean accepts booleans, numbers (non-zero is true) and
                            // the strings "True" and "False".
                            del = Convert.ToBoolean(kp.Value);
                            break;
                        default:
                            {
                                // The field type depends only on the value's runtime TypeCode.
                                // SByte, UInt16, UInt32, UInt64 and Char values are not listed and
                                // reach the default branch.
                                switch (Type.GetTypeCode(kp.Value.GetType()))
                                {
                                    case TypeCode.Boolean:
                                        {
                                            result.addField(fieldTypes.Bool, kp.Key);
                                            ((boolField)result[kp.Key]).value = Convert.ToBoolean(kp.Value);
                                            break;
                                        }
                                    case TypeCode.Int16:
                                        {
                                            result.addField(fieldTypes.Short, kp.Key);
                                            ((shortField)result[kp.Key]).value = Convert.ToInt16(kp.Value);
                                            break;
                                        }

                                    case TypeCode.Int32:
                                        {
                                            result.addField(fieldTypes.Int, kp.Key);
                                            ((intField)result[kp.Key]).value = Convert.ToInt32(kp.Value);
                                            break;
                                        }
                                    case TypeCode.Int64:
                                        {
                                            result.addField(fieldTypes.Long, kp.Key);
                                            ((longField)result[kp.Key]).value = Convert.ToInt64(kp.Value);
                                            break;
                                        }
                                    // Single and Double values are stored as Decimal fields; for
                                    // example 1.5f becomes 1.5m, while NaN or infinity makes
                                    // Convert.ToDecimal throw.
                                    case TypeCode.Decimal:
                                    case TypeCode.Single:
                                    case TypeCode.Double:
                                        {
                                            result.addField(fieldTypes.Decimal, kp.Key);
                                            ((decimalField)result[kp.Key]).value = Convert.ToDecimal(kp.Value);
                                            break;
                                        }
                                    // DateTime values keep their own field type and are not
                                    // converted to text.
                                    case TypeCode.DateTime:
                                        {
                                            result.addField(fieldTypes.DateTime, kp.Key);
                                            ((datetimeField)result[kp.Key]).value = Convert.ToDateTime(kp.Value);
                                            break;
                                        }
                                    case TypeCode.String:
                                        {
                                            result.addField(fieldTypes.String, kp.Key);
                                            ((stringField)result[kp.Key]).value = kp.Value.ToString();
                                            break;
                                        }
                                    // A byte array reports TypeCode.Object, not Byte, so both codes
                                    // reach this branch; anything other than a byte array throws.
                                    case TypeCode.Object:
                                    case TypeCode.Byte:
                                        {
                                            if (kp.Value is byte[])
                                            {
                                                result.addField(fieldTypes.Binary, kp.Key);
                                                ((binaryField)result[kp.Key]).value = (byte[])kp.Value;
                                            }
                                            else
                                            {
                                                // This also catches types such as Guid, whose
                                                // TypeCode is Object but which are not byte arrays.
                                                throw new Exception("El modelo de datos de Devkron no soporta el tipo del campo " + kp.Key + ":" + kp.Value.GetType().ToString());
                                            }
                                            break;
                                        }
                                    // Any other TypeCode stops the whole conversion with an
                                    // exception, so a single unsupported column makes the entire
                                    // record fail.
                                    default:
                                        {
                                            throw new Exception("El modelo de datos de Devkron no soporta el tipo del campo " + kp.Key + ":" + kp.Value.GetType().ToString());
                                        }
                                }
                                // This break leaves the outer switch on the key after the inner
                                // switch has handled the value.
                                break;
                            }
                    }

                }

            }



            // When there is no guid and pk is below 1, the entity is treated as new and gets a
            // fresh 32-hex-digit guid in "N" format. For example, pk 0 with no guid gets a new
            // guid, while pk 5 with no guid is marked Level1 and keeps an empty guid.
            if (string.IsNullOrWhiteSpace(guid))
            {
                if (pk < 1)
                {
                    guid = System.Guid.NewGuid().ToString("N");
                }
                else
                {
                    result.setLoadLevel(loadLevel.Level1);
                }
            }
            else
            {
                // A guid was supplied, so the entity is marked Level1 whatever the pk is.
                result.setLoadLevel(loadLevel.Level1);
            }



            // All control values are applied in one call after every field has been added.
            result.setControlFields(
                pk,
                guid,
                dtcreated,
                timestamp,
                recver,
                loc,
                del);

            // The result is an Entity even though the method's return type is object, so callers
            // cast it.
            return result;
        }

    }



    #endregion
}
