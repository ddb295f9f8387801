/*
 * Converts a Childs collection of Entity objects to an ADO.NET DataTable and back, so child items
 * can be edited as rows and the edits applied to the collection. CreateTableFromChilds builds an
 * auto-numbered _ROWID column, the sys_ bookkeeping columns and one typed column per field of a
 * fresh item, then adds one row per entity, storing each referenced entity as its sys_pk.
 * UpdateChildsFromTable walks the rows back: rows with a sys_guid update the matching item, rows
 * without one create a new item, and items whose guid no row names are deleted.
 * UpdateChildItemFromRow copies each non-system column into the matching field, loading referenced
 * entities through Manipulation one level shallower than the parent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using talnoza.Data.DataModel;
using static talnoza.Data.DataModel.IField;

namespace talnoza.Data.DataAccess
{
    public static  class DataTools
    {
        /// <summary>
        /// Devuelve una tabla a partir de una coleccion
        /// </summary>
        /// <param name="col"></param>
        /// <returns></returns>
        public static DataTable CreateTableFromChilds(Childs col)
        {
            // A null collection yields null, as does any exception caught below, so callers must
            // check the result.
            if (col == null) return null;
            try
            {
                DataTable t = new DataTable();

                // _ROWID is a local row counter: with the default seed 0 and step 1, rows are
                // numbered 0, 1, 2 as they are added, independent of sys_pk.
                t.Columns.Add("_ROWID", typeof(int));
                t.Columns["_ROWID"].AllowDBNull = false;
                t.Columns["_ROWID"].AutoIncrement = true;
                t.Columns["_ROWID"].Unique = true;

                // Defaulting sys_pk to 0 lets a row added directly to the table read as unsaved,
                // which UpdateChildsFromTable tests with sys_pk > 0.
                t.Columns.Add("sys_pk", typeof(int));
                t.Columns["sys_pk"].DefaultValue = 0;
                t.Columns.Add("sys_guid", typeof(string));
                t.Columns.Add("sys_timestamp", typeof(DateTime));
                t.Columns.Add("sys_dtcreated", typeof(DateTime));
                t.Columns.Add("sys_deleted", typeof(bool));
                t.Columns.Add("sys_lock", typeof(int));
                t.Columns.Add("sys_recver", typeof(int));

                //aqui debo crear la tabla
                Entity e = (Entity)col.NewItem();
                //pasar todos los atributos
                foreach (IField f in e)
                {
                    // The field named by col.childsEntityFKey gets no column, and since both the
                    // row loop and UpdateChildItemFromRow only touch existing columns, that field
                    // is never copied either way.
                    if (f.name != col.childsEntityFKey)
                    {
                        // Date and Time share the DateTime column type, and an Entity field
                        // becomes an int column that holds the referenced sys_pk; a Collection
                        // field gets no column.
                        switch (f.type)
                        {
                            case fieldTypes.Bool: t.Columns.Add(f.name, typeof(bool)); break;
                            case fieldTypes.Short: t.Columns.Add(f.name, typeof(short)); break;
                            case fieldTypes.Int: t.Columns.Add(f.name, typeof(int)); break;
                            case fieldTypes.Long: t.Columns.Add(f.name, typeof(long)); break;
                            case fieldTypes.Decimal: t.Columns.Add(f.name, typeof(decimal)); break;
                            case fieldTypes.String: t.Columns.Add(f.name, typeof(string)); break;
                            case fieldTypes.Binary: t.Columns.Add(f.name, typeof(byte[])); break;
                            case fieldTypes.DateTime: t.Columns.Add(f.name, typeof(DateTime)); break;
                            case fieldTypes.Date: t.Columns.Add(f.name, typeof(DateTime)); break;
                            case fieldTypes.Time: t.Columns.Add(f.name, typeof(DateTime)); break;
                            case fieldTypes.Entity: t.Columns.Add(f.name, typeof(int)); break;
                        }
                        // The column's Unique and AllowDBNull follow the field's unique and
                        // required flags, so a required field left null or a repeated value in a
                        // unique field makes Rows.Add throw, and the method returns null.
                        if (!(f.type == fieldTypes.Collection))
                        {
                            t.Columns[f.name].Unique = f.unique;
                            t.Columns[f.name].AllowDBNull = !f.required;
                        }
                    }
                }
                //recorrer lass filas y añadirlas
                foreach (Entity ei in col)
                {
                    // The sys_ values are copied first; the field loop below then fills only the
                    // columns created above.
                    DataRow row = t.NewRow();

                    row["sys_pk"] = ei.sys_pk;
                    row["sys_deleted"] = ei.sys_deleted;
                    row["sys_dtcreated"] = ei.sys_dtcreated;
                    row["sys_guid"] = ei.sys_guid;
                    row["sys_lock"] = ei.sys_lock;
                    row["sys_recver"] = ei.sys_recver;
                    row["sys_timestamp"] = ei.sys_timestamp;

                    foreach (IField fe in ei)
                    {
                        //si es una coleccion ignorar

                        if (!(fe.type == fieldTypes.Collection))
                        {
                            if (fe.type == fieldTypes.Entity)
                            {
                                if (t.Columns.Contains(fe.name))
                                {
                                    //no se puede usar el valor directo
                                    if (fe.getValue() == null)
                                    {
                                        row[fe.name] = System.DBNull.Value;
                                    }
                                    else
                                    {

                                        // A referenced entity is stored by key: one with sys_pk 42
                                        // writes 42, while one with sys_pk 0, not yet saved,
                                        // leaves the cell at its default DBNull.
                                        if (((Entity)fe.getValue()).sys_pk > 0) row[fe.name] = ((Entity)fe.getValue()).sys_pk;
                                        //si la entidad no tiene registro de input no hay nada que actualizar
                                    }
                                }
                            }
                            else
                            {
                                // Other field values go in as they are, with null turned into
                                // DBNull.
                                if (t.Columns.Contains(fe.name)) row[fe.name] = fe.getValue() == null ? DBNull.Value : fe.getValue();
                            }
                        }

                    }
                    t.Rows.Add(row);
                }
                return t;

            }
            catch (Exception)
            {
                // Every failure, from a constraint breach to a bad cast, collapses into the same
                // null result with no detail.
                return null;
            }
        }

        /// <summary>
        /// Actualiza una coleccion con los datos de una tabla
        /// </summary>
        /// <param name="man"></param>
        /// <param name="t"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public static bool UpdateChildsFromTable(Manipulation man, DataTable t, Childs col)
        {
            // Null arguments return false before the collection is touched.
            if (t == null) return false;
            if (man == null) return false;
            if (col == null) return false;
            if (t.Rows.Count < 1)
            {
                // An empty table is taken as every row removed: the collection is emptied and the
                // call still succeeds.
                col.deleteAll();//esto es para que no se quede ningun elemento
                return true;
            }

            // Holds the sys_guid of every item the table still has; after the loop, any item not
            // in this list is deleted.
            List<string> GUIDs = new List<string>();
            //recorrer las filas de la tabla
            foreach (DataRow r in t.Rows)
            {
                //registros q existen, alto q existen, hay q ponerlo
                if ((int)r["sys_pK"] > 0)
                {
                    // A saved row is matched to its item by sys_guid. A failing row returns false
                    // at once, leaving earlier rows applied and no deletions done.
                    if (!UpdateChildItemFromRow(man, r, col, r["sys_guid"].ToString())) return false;

                    GUIDs.Add(r["sys_guid"].ToString());
                }
                else
                {
                    //registros q no existen
                    if ((r["sys_guid"] == null? "" : r["sys_guid"].ToString()) == "")
                    {
                        // DBNull.ToString() is empty, so a row whose guid cell is DBNull lands
                        // here too: a new item is added to the collection and the row is copied
                        // into it through that item's sys_guid.
                        Entity E = (Entity)col.NewItem();
                        col.add(E);

                        if (!UpdateChildItemFromRow(man, r, col, E.sys_guid)) return false;

                        GUIDs.Add(E.sys_guid);
                    }
                    else
                    {
                        // An unsaved row that already carries a guid, such as an item exported by
                        // CreateTableFromChilds before it was saved, updates that existing item.
                        if (!UpdateChildItemFromRow(man, r, col, r["sys_guid"].ToString())) return false;

                        GUIDs.Add(r["sys_guid"].ToString());
                    }
                }
            }

            //buscar solo los elementos q no esten en la lista q contenga el registro de la coleccion
            List<string> DelList = new List<string>();
            //recorrer colección
            foreach (Entity e in col)
            {
                // Example: with items A, B and C in the collection and rows for A and C in the
                // table, only B's guid is collected and later deleted.
                if (!GUIDs.Contains(e.sys_guid)) DelList.Add(e.sys_guid);
            }
            //no puedo modificar la colección directamente, tengo que almacenar las guid en una lista temporal
            foreach (string s in DelList)
            {
                col.delete(s);
            }
            return true;
        }
        /// <summary>
        /// Actualiza un elemento de una coleccion a partir de un datarow
        /// </summary>
        /// <param name="man"></param>
        /// <param name="col"></param>
        /// <param name="r"></param>
        /// <param name="guidItem"></param>
        /// <returns></returns>
        public static bool UpdateChildItemFromRow(Manipulation man, DataRow r, Childs col, string guidItem)
        {
            // Any null argument returns false, which also stops UpdateChildsFromTable.
            if (r == null) return false;
            if (man == null) return false;
            if (col == null) return false;
            //recuperar el elemento de la coleccion
            Entity e = (Entity)col[guidItem];
            // No item with this guid is a failure rather than a skip.
            if (e == null) return false;
            //recorrer las columnas del datarow
            foreach (DataColumn c in r.Table.Columns)
            {
                //solo le paso las q no son internas
                if (c.ColumnName != "sys_pk" && c.ColumnName != "sys_guid" &&
                    c.ColumnName != "sys_timestamp" && c.ColumnName != "sys_dtcreated" &&
                        c.ColumnName != "sys_lock" && c.ColumnName != "sys_recver" && c.ColumnName != "sys_deleted")
                {
                    // Columns without a matching field, such as _ROWID, are ignored, and the sys_
                    // columns were excluded above, so bookkeeping values in the table never
                    // overwrite the entity's own.
                    if (e.FieldExists(c.ColumnName))
                    {
                        // Each case unboxes the cell straight to the field's nullable type, with
                        // DBNull becoming null; unboxing needs the exact stored type, e.g. a Short
                        // field needs a short cell, which the columns built by
                        // CreateTableFromChilds provide.
                        switch (((IField)e[c.ColumnName]).type)
                        {
                            case fieldTypes.Bool:
                                ((boolField)e[c.ColumnName]).value = (bool?)((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            case fieldTypes.Short:
                                ((shortField)e[c.ColumnName]).value = (short?)((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            case fieldTypes.Int:
                                ((intField)e[c.ColumnName]).value = (int?)((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            case fieldTypes.Long:
                                ((longField)e[c.ColumnName]).value = (long?)((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            case fieldTypes.Decimal:
                                ((decimalField)e[c.ColumnName]).value = (decimal?)((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            case fieldTypes.String:
                                ((stringField)e[c.ColumnName]).value = (string)((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            case fieldTypes.Binary:
                                ((binaryField)e[c.ColumnName]).value = (byte[])((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            case fieldTypes.DateTime:
                                ((datetimeField)e[c.ColumnName]).value = (DateTime?)((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            // Date and Time fields take DateTime values, matching the column type
                            // used for them on export.
                            case fieldTypes.Date:
                                ((dateField)e[c.ColumnName]).value = (DateTime?)((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            case fieldTypes.Time:
                                ((timeField)e[c.ColumnName]).value = (DateTime?)((r[c.ColumnName] == DBNull.Value) ? null : r[c.ColumnName]);
                                break;
                            case fieldTypes.Entity:
                                // A null or DBNull cell clears the reference; otherwise the cell
                                // is read as the referenced sys_pk.
                                if ((r[c.ColumnName] == null ? null : (r[c.ColumnName] == DBNull.Value ? null : r[c.ColumnName])) == null)
                                    ((entityField)e[c.ColumnName]).value = null;
                                else
                                {
                                    // When the field holds no object yet, an empty one is created
                                    // from the field's entity name so that load has a target to
                                    // fill.
                                    if (((entityField)e[c.ColumnName]).value == null) ((entityField)e[c.ColumnName]).value = e.NewObjectByType(((entityField)e[c.ColumnName]).entity);
                                    // Reloads only when the key changed: a reference loaded with
                                    // sys_pk 7 and a cell of 7 is left as is, while a cell of 9
                                    // loads record 9 at a level below the parent's.
                                    if (((Entity)((entityField)e[c.ColumnName]).value).sys_pk != (int)r[c.ColumnName])
                                        man.load((Entity)((entityField)e[c.ColumnName]).value,
                                            (int)r[c.ColumnName],
                                            DeterminarNivelCargaInferior(e.LoadLevel));
                                }
                                break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Maps a parent's load level to the level used for its referenced entities: Level3 gives
        /// Level2, Level2 gives Level1, and every lower level gives Minimum, so each step down a
        /// reference chain loads less and bottoms out at Minimum.
        /// </summary>
        private static loadLevel DeterminarNivelCargaInferior(loadLevel pLoadLevel)
        {
            switch (pLoadLevel)
            {
                case loadLevel.NewObject: return loadLevel.Minimum;
                case loadLevel.Uncompleted: return loadLevel.Minimum;
                case loadLevel.Minimum: return loadLevel.Minimum;
                case loadLevel.Level1: return loadLevel.Minimum;
                case loadLevel.Level2: return loadLevel.Level1;
                case loadLevel.Level3: return loadLevel.Level2;
            }
            // Any value not listed above also falls back to Minimum.
            return loadLevel.Minimum;
        }
    }
}
