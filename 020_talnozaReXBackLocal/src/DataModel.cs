/*
 * Keeps database objects (tables, enumeration tables and triggers) in line with definition files
 * on disk, and lists or reads the database's own objects by engine. Each update method loads a
 * stored "current" file and a "new" file, applies the differences through a driver built by
 * CreateDataDriver, then writes the state it reached back to the current file and deletes the new
 * one. When a step fails, the catch block saves whatever has already been applied, so the stored
 * file still matches the database, and the exception is rethrown. Every public update or delete
 * first tries to switch the connection to the engine's default schema. FromXDE, LoadXDE,
 * GetFieldType and ConvertField turn parsed field descriptors into the FieldDef objects that the
 * DDL helpers take.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using talnoza.Data.DataAccess;
using talnoza.Data.DataModel;
using talnoza.Descriptors.XDE;
using talnoza.Machine;
using talnoza.ReXBack.Interfaces;

namespace talnoza.ReXBack.Local
{
	/// <summary>
	/// Holds no state of its own; every member is static and works only on the Access, driver and
	/// file paths passed in.
	/// </summary>
	public class DataModel
	{
		/// <summary>
		/// Returns 32 upper-case hex digits with no hyphens ("N" format). The SQL methods use it as
		/// a one-off key to register a statement in the engine's SQL dictionary and then execute it
		/// by that key.
		/// </summary>
		public static string GetGUID()
		{
			return Guid.NewGuid().ToString("N").ToUpper();
		}

		/// <summary>
		/// Applies an enumeration file to its lookup table. With a stored file, each new item is
		/// matched by value: changed text becomes an UPDATE, an unknown value an INSERT, and
		/// unchanged items are skipped. Items found only in the stored file stay in both the table
		/// and the file. Without a stored file, the table is created from the new file.
		/// </summary>
		public static void updateEnums(string fullName, Access acc, string currentFile, string newFile)
		{
			try
			{
				// Failure to switch to the default schema is swallowed, so the work goes on
				// against whatever database the connection already has selected.
				acc.setDB(acc.Engine.DefaultSchema);
			}
			catch (Exception)
			{
			}
			IDataAccessDriver drv = CreateDataDriver(fullName, acc);
			// The DDL helpers used below (tableExist, createEnumTable, dropTable and others) come
			// from the Definition of the driver's XDE structure.
			Definition d = ((XDEDataStruct)drv.Struct).Definition;
			t_enum newEnum = t_enum.LoadFromFile(newFile);
			t_enum currentEnum = null;
			try
			{
				if (File.Exists(currentFile))
				{
					t_item curitem;
					t_item newitem;
					currentEnum = t_enum.LoadFromFile(currentFile);
					string guid = "";
					string sql = "";
					// currentEnum takes each item as soon as its statement succeeds. If a later
					// item fails, the catch block saves only the items applied up to that point.
					for (int i = newEnum.Item.Count - 1; i >= 0; i--)
					{
						newitem = newEnum.Item[i];
						// Items are matched on their value string. For example, stored value "3"
						// with text "Inactivo" against new "3" with "Baja" produces UPDATE <id>
						// SET const='Baja' WHERE id=3.
						curitem = currentEnum.Item.Find(y => y.value == newitem.value);
						guid = GetGUID();
						if (curitem != null)
						{
							if (newitem.text != curitem.text)
								sql = "UPDATE " + currentEnum.id + " SET const='" + (newitem.text ?? "").Replace("'", "''") + "' WHERE id=" + newitem.value + ";";
							else
								continue;
						}
						else
							sql = "INSERT INTO " + currentEnum.id + "(id,const) VALUES (" + newitem.value + ",'" + (newitem.text ?? "").Replace("'", "''") + "');";
						// A result of zero or less counts as failure, so an UPDATE that touches no
						// row also stops the run with an exception.
						drv.Access.Engine.SQLdictionary.add(guid, sql);
						if (drv.Query.execute(guid, null) <= 0)
							throw new Exception("No se pudo actualizar la enumeración:" + newEnum.id + " " + GetError(drv));
						// The matched item is replaced by the new one, so the file saved later
						// carries the new text.
						if (curitem != null)
							currentEnum.Item.Remove(curitem);
						currentEnum.Item.Add(newitem);
					}
				}
				else
				{
					// Creating a table that already exists is refused; without a stored file there
					// is nothing to diff against.
					if (d.tableExist(newEnum.id))
						throw new Exception("No se pudo crear la enumeración, la entidad subyacente ya existe en la base de datos");
					// LoadEnum maps each text to its integer value. A repeated text makes
					// Dictionary.Add throw, and a non-numeric value makes int.Parse throw.
					Dictionary<string, int> values = LoadEnum(newEnum);
					if (!d.createEnumTable(newEnum.id, values))
						throw new Exception("No se pudo crear la enumeración:" + newEnum.id + " " + GetError(drv));
					// The new definition becomes the stored one, so it is written to currentFile
					// below.
					currentEnum = newEnum;
				}
				// The stored file is written before the new file is deleted. The new file is
				// removed only when every step succeeded, so a failed run leaves it in place to be
				// applied again.
				if (currentEnum != null)
					currentEnum.SaveToFile(currentFile);
				File.Delete(newFile);
			}
			catch (Exception e)
			{
				// If loading the stored file is what failed, currentEnum is still null and nothing
				// is written.
				if (currentEnum != null)
					currentEnum.SaveToFile(currentFile);
				throw e;
			}
		}

		/// <summary>
		/// Builds the text-to-number map that createEnumTable takes from the enumeration's items,
		/// in file order.
		/// </summary>
		private static Dictionary<string, int> LoadEnum(t_enum e)
		{
			Dictionary<string, int> items = new Dictionary<string, int>();
			foreach (t_item i in e.Item)
				items.Add(i.text, int.Parse(i.value));
			return items;
		}

		/// <summary>
		/// Syncs one entity's triggers with a trigger file. Both files are turned into
		/// name-to-statement maps for the connected engine. Stored triggers that are missing from
		/// the new map, or whose text differs, are dropped. Then each new statement not already
		/// present is created, and its event's blocks are copied into the definition that gets
		/// saved.
		/// </summary>
		public static void updateTriggers(string fullName, Access acc, string currentFile, string newFile)
		{
			try
			{
				acc.setDB(acc.Engine.DefaultSchema);
			}
			catch (Exception)
			{
			}
			IDataAccessDriver drv = CreateDataDriver(fullName, acc);
			Definition d = ((XDEDataStruct)drv.Struct).Definition;

			triggers newTriggers = triggers.LoadFromFile(newFile);
			// This placeholder has one trigger for the new entity with an empty sql block for each
			// of the six events. Without a stored file, the saved result then lists every event,
			// and only the events that were created receive real blocks.
			triggers currentTriggers = new triggers();
			currentTriggers.trigger.Add(new trigger());
			currentTriggers.trigger[0].entity = newTriggers.trigger[0].entity;
			currentTriggers.trigger[0].afterDelete.Add(new sql());
			currentTriggers.trigger[0].afterInsert.Add(new sql());
			currentTriggers.trigger[0].afterUpdate.Add(new sql());
			currentTriggers.trigger[0].beforeDelete.Add(new sql());
			currentTriggers.trigger[0].beforeInsert.Add(new sql());
			currentTriggers.trigger[0].beforeUpdate.Add(new sql());

			Dictionary<string, string> newProcs = new Dictionary<string, string>();
			Dictionary<string, string> oldProcs = new Dictionary<string, string>();
			string guid = "";
			try
			{
				// Keys are "<entity>_<Event>" names, for example "Clientes_AfterInsert", and
				// values are full CREATE TRIGGER statements.
				newProcs = LoadTriggers(newTriggers.trigger[0], drv.Access.Engine.Name);
				if (File.Exists(currentFile))
				{
					currentTriggers = triggers.LoadFromFile(currentFile);
					// A stored file with no trigger entries skips both the table check and the
					// drops. oldProcs stays empty, so every new statement is created.
					if (currentTriggers.trigger.Count > 0)
					{
						if (!d.tableExist(newTriggers.trigger[0].entity))
							throw new Exception("La entidad " + newTriggers.trigger[0].entity + " no existe, no es posible crear triggers");
						oldProcs = LoadTriggers(currentTriggers.trigger[0], drv.Access.Engine.Name);
						KeyValuePair<string, string> kv;
						// Iterates backwards over ElementAt because entries are removed from
						// oldProcs inside the loop; walking forwards would skip the entry that
						// follows each removal. A trigger whose text changed is dropped too, so
						// that the loop below can create it again under the same name.
						for (int i = oldProcs.Count - 1; i >= 0; i--)
						{
							kv = oldProcs.ElementAt(i);
							if (!newProcs.ContainsKey(kv.Key) || newProcs[kv.Key] != kv.Value)
							{
								guid = GetGUID();
								drv.Access.Engine.SQLdictionary.add(guid, "DROP TRIGGER " + kv.Key);
								try
								{
									drv.Query.execute(guid, null);
								}
								catch (Exception)
								{
									throw new Exception("No se pudo elminar el trigger:" + kv.Key + " en la entidad " + newTriggers.trigger[0].entity + " " + GetError(drv));
								}
								oldProcs.Remove(kv.Key);
							}
						}
					}
					// After the drop loop, oldProcs holds only unchanged statements. A statement
					// whose exact text is still among them is skipped, and changed or new ones are
					// created.
					foreach (KeyValuePair<string, string> kv in newProcs)
					{
						if (!oldProcs.ContainsValue(kv.Value))
						{
							guid = GetGUID();
							drv.Access.Engine.SQLdictionary.add(guid, kv.Value);
							try
							{
								// A negative result raises the driver's last exception, and the
								// catch wraps it with the trigger name and the GetError message.
								if (drv.Query.execute(guid, null) < 0) throw (Exception)drv.Access.LastException.Exception;
							}
							catch (Exception)
							{
								throw new Exception("No se pudo crear el trigger:" + kv.Key + " en la entidad " + newTriggers.trigger[0].entity + " " + GetError(drv));
							}
							// The guid variable is reused for the lower-cased trigger name, and
							// the event is found by substring. For example,
							// "Clientes_BeforeInsert" becomes "clientes_beforeinsert", which
							// contains "beforeinsert", so beforeInsert takes the new definition's
							// list. The tests run in order and the first match wins.
							guid = kv.Key.ToLower();
							if (guid.IndexOf("afterdelete")>=0)
								currentTriggers.trigger[0].afterDelete = newTriggers.trigger[0].afterDelete;
							else if (guid.IndexOf("afterinsert")>=0)
								currentTriggers.trigger[0].afterInsert = newTriggers.trigger[0].afterInsert;
							else if (guid.IndexOf("afterupdate")>=0)
								currentTriggers.trigger[0].afterUpdate = newTriggers.trigger[0].afterUpdate;
							else if (guid.IndexOf("beforedelete")>=0)
								currentTriggers.trigger[0].beforeDelete = newTriggers.trigger[0].beforeDelete;
							else if (guid.IndexOf("beforeinsert")>=0)
								currentTriggers.trigger[0].beforeInsert = newTriggers.trigger[0].beforeInsert;
							else if (guid.IndexOf("beforeupdate")>=0)
								currentTriggers.trigger[0].beforeUpdate = newTriggers.trigger[0].beforeUpdate;
						}
					}
				}
				else
				{
					// Without a stored file, the entity's table must already exist, and every
					// generated statement is created.
					if (!d.tableExist(newTriggers.trigger[0].entity))
						throw new Exception("La entidad " + newTriggers.trigger[0].entity + " no existe, no es posible crear triggers");
					foreach (KeyValuePair<string, string> kv in newProcs)
					{
						guid = GetGUID();
						drv.Access.Engine.SQLdictionary.add(guid, kv.Value);
						try
						{
							if (drv.Query.execute(guid, null) < 0) throw (Exception)drv.Access.LastException.Exception;
						}
						catch (Exception)
						{
							throw new Exception("No se pudo crear el trigger:" + kv.Key + " en la entidad " + newTriggers.trigger[0].entity + " " + GetError(drv));
						}
						guid = kv.Key.ToLower();
						if (guid.IndexOf("afterdelete") >= 0)
							currentTriggers.trigger[0].afterDelete = newTriggers.trigger[0].afterDelete;
						else if (guid.IndexOf("afterinsert") >= 0)
							currentTriggers.trigger[0].afterInsert = newTriggers.trigger[0].afterInsert;
						else if (guid.IndexOf("afterupdate") >= 0)
							currentTriggers.trigger[0].afterUpdate = newTriggers.trigger[0].afterUpdate;
						else if (guid.IndexOf("beforedelete") >= 0)
							currentTriggers.trigger[0].beforeDelete = newTriggers.trigger[0].beforeDelete;
						else if (guid.IndexOf("beforeinsert") >= 0)
							currentTriggers.trigger[0].beforeInsert = newTriggers.trigger[0].beforeInsert;
						else if (guid.IndexOf("beforeupdate") >= 0)
							currentTriggers.trigger[0].beforeUpdate = newTriggers.trigger[0].beforeUpdate;
					}
				}
				// The definition is saved before the new file is deleted, so on success
				// currentFile reflects the triggers just created.
				if (currentTriggers != null)
					currentTriggers.SaveToFile(currentFile);
				File.Delete(newFile);
			}
			catch (Exception e)
			{
				if (currentTriggers != null)
					currentTriggers.SaveToFile(currentFile);
				throw e;
			}
		}

		/// <summary>
		/// Drops the table named by the entity in the stored definition file. The definition file
		/// itself is left on disk.
		/// </summary>
		public static void deleteEntity(string fullName, Access acc, string currXDE)
		{
			try
			{
				acc.setDB(acc.Engine.DefaultSchema);
			}
			catch (Exception)
			{
			}
			Entity xde = FromXDE(File.ReadAllText(currXDE));
			IDataAccessDriver drv = CreateDataDriver(fullName, acc);
			Definition d = ((XDEDataStruct)drv.Struct).Definition;
			if (!d.dropTable(xde.name))
				throw new Exception("No se pudo eliminar la tabla." + GetError(drv));
		}

		/// <summary>
		/// Builds the trigger statements for one engine. For each event, the body is the first sql
		/// block whose engine equals sEngine, with its lines joined by newlines and trimmed; bodies
		/// that are empty after trimming produce no entry. Only MY_SQL and SQL_SERVER are handled,
		/// so any other engine name returns an empty dictionary.
		/// </summary>
		private static Dictionary<string, string> LoadTriggers(trigger tg, string sEngine)
		{
			Dictionary<string, string> procs = new Dictionary<string, string>();
			string sql = "";
			string name = "";
			talnoza.Descriptors.XDE.sql db = null;
			string buff = "";
			string NEW = "";
			switch (sEngine)
			{
				// MY_SQL
				case "MY_SQL":
					if (tg.afterDelete.Count > 0)
					{
						db = tg.afterDelete.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_AfterDelete";
								// Resulting shape for entity "Clientes" with body "SET x=1;":
								// CREATE TRIGGER Clientes_AfterDelete AFTER DELETE ON Clientes FOR
								// EACH ROW BEGIN SET x=1; END;
								sql = "CREATE TRIGGER " + name;
								sql += " AFTER DELETE ON " + tg.entity + " FOR EACH ROW BEGIN ";
								sql += buff + " END;";
								procs.Add(name, sql);
							}
						}
					}
					db = null;
					if (tg.afterInsert.Count > 0)
					{
						db = tg.afterInsert.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_AfterInsert";
								sql = "CREATE TRIGGER " + name;
								sql += " AFTER INSERT ON " + tg.entity +" FOR EACH ROW BEGIN ";
								sql += buff + " END;";
								procs.Add(name, sql);
							}
						}
					}
					db = null;
					if (tg.afterUpdate.Count > 0)
					{
						db = tg.afterUpdate.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_AfterUpdate";
								sql = "CREATE TRIGGER " + name;
								sql += " AFTER UPDATE ON " + tg.entity + " FOR EACH ROW BEGIN ";
								sql += buff + " END;";
								procs.Add(name, sql);
							}
						}
					}
					db = null;
					if (tg.beforeDelete.Count > 0)
					{
						db = tg.beforeDelete.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_BeforeDelete";
								sql = "CREATE TRIGGER " + name;
								sql += " BEFORE DELETE ON " + tg.entity + " FOR EACH ROW BEGIN ";
								sql += buff + " END;";
								procs.Add(name, sql);
							}
						}
					}
					db = null;
					// buff is cleared because the BeforeInsert statement below is built even when
					// no block is found. Without this, the BeforeDelete body would carry over into
					// it.
					buff = "";
					if (tg.beforeInsert.Count > 0)
					{
						db = tg.beforeInsert.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (string.IsNullOrEmpty(buff.Replace(" ", "")))
								buff = "";
						}
					}
					// Under MY_SQL, BeforeInsert is always generated. It first sets sys_timestamp
					// and sys_dtcreated to now(), sys_recver to 0, and sys_guid to an upper-case
					// uuid with its hyphens removed, then appends any user body. Every entity
					// therefore gets this trigger.
					NEW = " SET NEW.sys_timestamp=now();";
					NEW += " SET NEW.sys_dtcreated=now();";
					NEW += " SET NEW.sys_recver=0;";
					NEW += " SET NEW.sys_guid=replace(ucase(uuid()),'-',''); ";
					name = tg.entity + "_BeforeInsert";
					sql = "CREATE TRIGGER " + name;
					sql += " BEFORE INSERT ON " + tg.entity + " FOR EACH ROW BEGIN ";
					sql += NEW + buff + " END;";
					procs.Add(name, sql);
					db = null;
					// Cleared again so that BeforeUpdate starts from an empty body.
					buff = "";
					if (tg.beforeUpdate.Count > 0)
					{
						db = tg.beforeUpdate.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_BeforeUpdate";
								sql = "CREATE TRIGGER " + name;
								sql += " BEFORE UPDATE ON " + tg.entity + " FOR EACH ROW BEGIN ";
								sql += buff + " END;";
								procs.Add(name, sql);
							}
						}
					}
					break;
				// SQL Server statements take the form "CREATE TRIGGER <entity>_<Event> ON <entity>
				// FOR <AFTER|INSTEAD OF> <op> AS" followed directly by the body and a closing ";".
				// The before events are emitted as INSTEAD OF triggers.
				case "SQL_SERVER":
					if (tg.afterDelete.Count > 0)
					{
						db = tg.afterDelete.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_AfterDelete";
								sql = "CREATE TRIGGER " + name;
								sql += " ON " + tg.entity;
								sql += " FOR AFTER DELETE AS";
								sql += buff + ";";
								procs.Add(name, sql);
							}
						}
					}
					db = null;
					if (tg.afterInsert.Count > 0)
					{
						db = tg.afterInsert.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_AfterInsert";
								sql = "CREATE TRIGGER " + name;
								sql += " ON " + tg.entity;
								sql += " FOR AFTER INSERT AS";
								sql += buff + ";";
								procs.Add(name, sql);
							}
						}
					}
					db = null;
					if (tg.afterUpdate.Count > 0)
					{
						db = tg.afterUpdate.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_AfterUpdate";
								sql = "CREATE TRIGGER " + name;
								sql += " ON " + tg.entity;
								sql += " FOR AFTER UPDATE AS";
								sql += buff + ";";
								procs.Add(name, sql);
							}
						}
					}
					db = null;
					if (tg.beforeDelete.Count > 0)
					{
						db = tg.beforeDelete.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_BeforeDelete";
								sql = "CREATE TRIGGER " + name;
								sql += " ON " + tg.entity;
								sql += " FOR INSTEAD OF DELETE AS";
								sql += buff + ";";
								procs.Add(name, sql);
							}
						}
					}
					db = null;
					if (tg.beforeInsert.Count > 0)
					{
						db = tg.beforeInsert.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_BeforeInsert";
								sql = "CREATE TRIGGER " + name;
								sql += " ON " + tg.entity;
								sql += " FOR INSTEAD OF INSERT AS";
								sql += buff + ";";
								procs.Add(name, sql);
							}
						}
					}
					db = null;
					if (tg.beforeUpdate.Count > 0)
					{
						db = tg.beforeUpdate.Find(x => x.engine == sEngine);
						if (db != null)
						{
							buff = string.Join(Environment.NewLine, db.Text).Trim();
							if (!string.IsNullOrEmpty(buff.Replace(" ", "")))
							{
								name = tg.entity + "_BeforeUpdate";
								sql = "CREATE TRIGGER " + name;
								sql += " ON " + tg.entity;
								sql += " FOR INSTEAD OF UPDATE AS";
								sql += buff + ";";
								procs.Add(name, sql);
							}
						}
					}
					break;
			}
			return procs;
		}

		/// <summary>
		/// Drops the lookup table whose name is the id in the stored enumeration file. The file
		/// itself is left on disk.
		/// </summary>
		public static void deleteEnum(string fullName, Access acc, string currEnum)
		{
			try
			{
				acc.setDB(acc.Engine.DefaultSchema);
			}
			catch (Exception)
			{
			}
			t_enum xenum = t_enum.LoadFromFile(currEnum);
			IDataAccessDriver drv = CreateDataDriver(fullName, acc);
			Definition d = ((XDEDataStruct)drv.Struct).Definition;
			if (!d.dropTable(xenum.id))
				throw new Exception("No se pudo eliminar la Enumeración." + GetError(drv));
		}

		/// <summary>
		/// Hashes the ASCII bytes of v with MD5. Each of the 16 bytes becomes two hex digits via
		/// "X2", and the 32-character result is lower-cased. Characters outside ASCII are encoded
		/// as '?' before hashing.
		/// </summary>
		private static string hashMD5(string v)
		{
			var md5 = System.Security.Cryptography.MD5.Create();
			var hash = md5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(v));
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = 0; i < hash.Length; i++)
			{
				sb.Append(hash[i].ToString("X2"));
			}
			return sb.ToString().ToLower();
		}

		/// <summary>
		/// Brings a table in line with a new entity definition in this order: add missing fields,
		/// drop or alter existing ones, drop indexes no longer defined, then recreate every defined
		/// index. currEntDef is mutated step by step so that the catch block saves the structure
		/// actually reached.
		/// </summary>
		public static void updateEntity(string fullName, Access acc, string currXDE, string newXDE)
		{
			try
			{
				acc.setDB(acc.Engine.DefaultSchema);
			}
			catch (Exception)
			{
			}
			IDataAccessDriver drv = CreateDataDriver(fullName, acc);
			Definition d = ((XDEDataStruct)drv.Struct).Definition;
			Entity currEnt = null;
			// The new file is parsed twice: as an Entity, which CreateTable needs, and as a raw
			// t_entity, which is diffed and saved.
			Entity newEntity = FromXDE(File.ReadAllText(newXDE));
			t_entity newEnt = LoadXDE(File.ReadAllText(newXDE));
			t_entity currEntDef = null;
			// lxmd is the container that is serialized so the reached definition is written as its
			// single entity.
			lxmd lxmd = new lxmd();
			try
			{
				if (File.Exists(currXDE))
				{
					currEnt = FromXDE(File.ReadAllText(currXDE));
					currEntDef = LoadXDE(File.ReadAllText(currXDE));
					// If the stored definition exists but its table does not, the else branch
					// builds the table from the new definition instead of diffing.
					if (d.tableExist(currEntDef.name))
					{
						t_field nf = null;
						t_field cf = null;
						t_field f = null;
						foreach (t_field x in newEnt.@field)
						{
							nf = null;
							foreach (t_field y in currEntDef.@field)
							{
								// New fields are matched to stored ones by tablefield (or name,
								// when tablefield is null) against name, so a renamed field, whose
								// tablefield holds the old column name, is recognised and not added
								// as a second column.
								if ((x.tablefield ?? x.name) == y.name)
								{
									nf = y;
									break;
								}
							}
							// A new field with no stored counterpart is added as a column, and it
							// is added to currEntDef at once so a later failure still saves it.
							if (nf == null)
							{
								List<object> fields = new List<object>();
								fields.Add(ConvertField(x));
								if (!d.addFields(currEntDef.name, fields))
									throw new Exception("No se pudo agregar el campo '" + x.tablefield + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
								currEntDef.@field.Add(x);
							}
							
						}
						// Stored fields are walked from the end because the body removes the
						// current entry and appends at the end. Both changes only touch positions
						// that have already been visited.
						for (int i = currEntDef.@field.Count - 1; i >= 0; i--)
						{
							cf = currEntDef.@field[i];
							nf = null;
							for (int j=newEnt.@field.Count -1;j>=0;j--)
							{
								f = newEnt.@field[j];
								if (cf.name == (f.tablefield ?? f.name))
								{
									nf = f;
									break;
								}
							}
							// A stored field with no counterpart whose column still exists is
							// dropped. The constraint and index named after the column are removed
							// first, then the column, then its descriptor.
							if (nf == null && d.fieldExist(currEntDef.name, cf.tablefield ?? cf.name))
							{
								if (d.constraintExist(currEntDef.name, cf.tablefield ?? cf.name))
									if (!d.dropConstraint(currEntDef.name, cf.tablefield ?? cf.name))
										throw new Exception("No se pudo actualizar el constraint '" + (cf.tablefield ?? cf.name) + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
								if (d.indexExist(currEntDef.name, cf.tablefield ?? cf.name))
									if (!d.dropIndex(currEntDef.name, cf.tablefield ?? cf.name))
										throw new Exception("No se pudo actualizar el indice '" + (cf.tablefield ?? cf.name) + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
								if (!d.dropField(currEntDef.name, cf.tablefield ?? cf.name))
									throw new Exception("No se pudo eliminar el campo '" + (cf.tablefield ?? cf.name) + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
								currEntDef.@field.Remove(cf);
							}
							else
							{
								bool rename = false;
								// For a changed field, the constraint and index on the old column
								// are dropped, then updateField is called with the old column name
								// and a FieldDef named nf.name. For example, stored "Tel" against
								// new name "Telefono" with tablefield "Tel" turns column Tel into
								// Telefono, and tablefield is then set to "Telefono" so the next
								// run sees no rename.
								if (changeField(nf, cf))
								{
									if (d.constraintExist(currEntDef.name, cf.tablefield ?? cf.name))
										if (!d.dropConstraint(currEntDef.name, cf.tablefield ?? cf.name))
											throw new Exception("No se pudo actualizar el indice '" + nf.tablefield + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
									if (d.indexExist(currEntDef.name, cf.tablefield ?? cf.name))
										if (!d.dropIndex(currEntDef.name, cf.tablefield ?? cf.name))
											throw new Exception("No se pudo actualizar el indice '" + nf.tablefield + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
									FieldDef newField = ConvertField(nf);
									if (!d.updateField(currEntDef.name, nf.tablefield ?? nf.name, newField))
										throw new Exception("No se pudo actualizar el campo '" + nf.tablefield + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
									currEntDef.@field.Remove(cf);
									nf.tablefield = nf.name;
									currEntDef.@field.Add(nf);
									rename = true;
								}
								if (!rename)
								{
									// When only the readonly flag differs, no DDL runs; the
									// descriptor is still swapped so the saved file records the
									// new flag.
									if (nf.@readonly != cf.@readonly)
									{
										currEntDef.@field.Remove(cf);
										nf.tablefield = nf.name;
										currEntDef.@field.Add(nf);
									}
								}
							}
						}
						// Step three drops every stored index that is no longer defined, looking
						// it up both by its name and, for a single-column index, by the column
						// name.
						t_index ti;
						for (int i=currEntDef.index.Count - 1;i>=0;i--)
						{
							ti = currEntDef.index[i];
							if (!newEnt.index.Exists(x => x.name == ti.name))
							{
								if (d.indexExist(currEntDef.name, ti.name))
									if (!d.dropIndex(currEntDef.name, ti.name))
										throw new Exception("No se pudo actualizar el indice '" + ti.name + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
								// Fields "Codigo" contain no comma, so an index named "Codigo" is
								// dropped too. "Codigo,Serie" is composite and is skipped.
								if (ti.fields.IndexOf(",") < 0)
									if (d.indexExist(currEntDef.name, ti.fields))
										if (!d.dropIndex(currEntDef.name, ti.fields))
											throw new Exception("No se pudo actualizar el indice '" + ti.name + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
								currEntDef.index.Remove(ti);
							}
						}
						int idx;
						// Step four drops and re-adds every defined index, so indexes that did not
						// change are rebuilt as well. idx is found before the removal it is used
						// for.
						for (int i = newEnt.index.Count -1;i>=0;i--)
						{
							ti = newEnt.index[i];
							idx =currEntDef.index.FindIndex(0, x => x.name == ti.name);
							if (currEntDef.index.Exists(x => x.name == ti.name))
							{
								if (d.indexExist(currEntDef.name, ti.name))
									if (!d.dropIndex(currEntDef.name, ti.name))
										throw new Exception("No se pudo actualizar el indice '" + ti.name + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
								currEntDef.index.RemoveAt(idx);
							}
							if (!d.addIndex(currEntDef.name, ti.name, ti.fields, ti.unique))
								throw new Exception("No se pudo crear el indice '" + ti.name + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
							currEntDef.index.Add(ti);
						}
					}
					else
					{
						// After CreateTable, an existing index named after a single column is
						// dropped before the defined index is added. If any index step fails, the
						// new table is dropped so no partly built table is left.
						if (!drv.Struct.CreateTable(newEntity))
							throw new Exception("No se pudo crear la tabla." + GetError(drv));
						t_index ti;
						for (int i = newEnt.index.Count -1;i>=0;i--)
						{
							ti = newEnt.index[i];
							if (ti.fields.IndexOf(",") < 0)
								if (d.indexExist(newEnt.name, ti.fields))
									if (!d.dropIndex(newEnt.name, ti.fields))
									{
										d.dropTable(newEntity.name);
										throw new Exception("No se pudo actualizar el indice '" + ti.name + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
									}
							if (!d.addIndex(newEntity.name, ti.name, ti.fields, ti.unique))
							{
								d.dropTable(newEntity.name);
								throw new Exception("No se pudo crear el indice '" + ti.name + "' de la entidad '" + newEntity.name + "'." + GetError(drv));
							}
						}
					}
				}
				else
				{
					// Without a stored file, the table and its indexes are built exactly as in the
					// branch above.
					if (!drv.Struct.CreateTable(newEntity))
						throw new Exception("No se pudo crear la tabla." + GetError(drv));
					t_index ti;
					for (int i = newEnt.index.Count - 1; i >= 0; i--)
					{
						ti = newEnt.index[i];
						if (ti.fields.IndexOf(",") < 0)
							if (d.indexExist(newEnt.name, ti.fields))
								if (!d.dropIndex(newEnt.name, ti.fields))
								{
									d.dropTable(newEntity.name);
									throw new Exception("No se pudo actualizar el indice '" + ti.name + "' de la entidad '" + currEntDef.name + "'." + GetError(drv));
								}
						if (!d.addIndex(newEntity.name, ti.name, ti.fields, ti.unique))
						{
							d.dropTable(newEntity.name);
							throw new Exception("No se pudo crear el indice '" + ti.name + "' de la entidad '" + newEntity.name + "'." + GetError(drv));
						}
					}
				}
				// currEntDef is saved whenever the stored file was loaded; newEnt is saved only
				// when there was none. The file is written as UTF-8, and the new file is deleted
				// only after that write.
				if (currEntDef != null)
					lxmd.entity.Add(currEntDef);
				else
					lxmd.entity.Add(newEnt);
				File.WriteAllText(currXDE, lxmd.Serialize(), System.Text.Encoding.UTF8);
				File.Delete(newXDE);
			}
			catch (Exception e)
			{
				// A failure before any stored definition was loaded writes nothing, leaving both
				// files as they were.
				if (currEntDef!=null)
				{
					lxmd.entity.Add(currEntDef);
					File.WriteAllText(currXDE, lxmd.Serialize(), System.Text.Encoding.UTF8);
				}				
				throw e;
			}
		}

		/// <summary>
		/// Returns the message of the driver's last exception, or "" when it has none. If reading
		/// it throws, for example because LastException is null, that exception's message is
		/// returned instead.
		/// </summary>
		public static string GetError(IDataAccessDriver drv)
		{
			try
			{
				return (drv.Access.LastException.Exception!=null ?((Exception)drv.Access.LastException.Exception).Message : "");
			}
			catch (Exception e)
			{
				return e.Message;
			}	
		}

		/// <summary>
		/// Returns Paths.Schemas and creates the directory if it is missing; the check runs on
		/// every read.
		/// </summary>
		public static string SchemaRepository
		{
			get
			{
				string d = Paths.Schemas;
				if (!Directory.Exists(d))
					Directory.CreateDirectory(d);
				return d;
			}
		}
		/*
		 Este método recibe dos fields: el new y el old una vez generado el XDE haciéndose notar los cambios y devuelve un true or false, true para el caso en que encuentre alguna diferencia entre los campos evaluados
		 */
		private static bool changeField(t_field fn, t_field fo)
		{
			if((fn.name != (fn.tablefield ?? fn.name)) )//se hizo cambio de nombre 
			{
				return true;
			}
			else if(fn.type != fo.type)//se hizo cambio de tipo
			{
				return true;
			}else if (fn.required != fo.required)
			{
				return true;
			}else if (fn.unique != fo.unique)
			{
				return true;
			}else if (fn.precision != fo.precision)
			{
				return true;
			}else if (fn.scale != fo.scale)
			{
				return true;
			}else if (fn.size != fo.size)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// FieldDefs are produced through Entity.addField, so a throwaway entity "_a_" is used to
		/// create one. The column name is always f.name, and tablefield is ignored here, unlike in
		/// FromXDE.
		/// </summary>
		private static FieldDef ConvertField(t_field f)
		{
			fieldTypes ft = GetFieldType(f);
			Entity te = new Entity("_a_","_a_");
			FieldDef fd = (FieldDef)te.addField(ft, f.name, f.required, f.unique, f.@readonly);
			switch (ft)
			{
				case fieldTypes.Binary:
					((binaryFieldDef)fd).size = f.size;
					break;
				case fieldTypes.Date:
					break;
				case fieldTypes.DateTime:
					break;
				case fieldTypes.Time:
					break;
				case fieldTypes.TIMESTAMP:
					break;
				case fieldTypes.Decimal:
					((decimalFieldDef)fd).precision = Convert.ToByte(f.precision);
					((decimalFieldDef)fd).scale = Convert.ToByte(f.scale);
					break;
				case fieldTypes.Entity:
					((entityFieldDef)fd).keyfield = string.IsNullOrWhiteSpace(f.foreignkey) ? "Sys_PK" : f.foreignkey;
					((entityFieldDef)fd).entity = f.type;
					break;
				case fieldTypes.Int:
					if (f.IsEnum())
						((intFieldDef)fd).enumeration = f.type.Replace("@", "");
					break;
				case fieldTypes.INT8:
					break;
				case fieldTypes.Bool:
					break;
				case fieldTypes.String:
					((stringFieldDef)fd).size = f.size;
					break;
				case fieldTypes.MEMO:
					break;
			}
			return fd;
		}

		/// <summary>
		/// Returns the first entity in the file, or null when there is none; any further entities
		/// are ignored.
		/// </summary>
		private static t_entity LoadXDE(string xmlXDE)
		{
			lxmd lxde = lxmd.Deserialize(xmlXDE);
			if (lxde.entity.Count < 1)
				return null;
			return lxde.entity[0];
		}

		/// <summary>
		/// Builds a driver Entity from the first entity in an XDE file, or returns null when there
		/// is none.
		/// </summary>
		public static Entity FromXDE(string xmlXDE)
		{
			lxmd lxde = lxmd.Deserialize(xmlXDE);
			if (lxde.entity.Count < 1)
				return null;
			t_entity te = lxde.entity[0];
			Entity re = new Entity(te.name, te.table);
			re.readOnly = te.@readonly;
			foreach (t_field f in te.field)
			{
				fieldTypes ft = GetFieldType(f);
				FieldDef fd = (FieldDef)re.addField(ft, f.name, f.required, f.unique, f.@readonly);
				// When tablefield is set and differs from name, the FieldDef points at that
				// column. An Entity built from a renamed field therefore still addresses the old
				// column.
				if (!string.IsNullOrWhiteSpace(f.tablefield) && f.tablefield != f.name)
					fd.field = f.tablefield;
				else
					fd.field = f.name;
				switch (ft)
				{
					case fieldTypes.Binary:
						((binaryFieldDef)fd).size = f.size;
						break;
					case fieldTypes.Date:
						break;
					case fieldTypes.DateTime:
						break;
					case fieldTypes.Time:
						break;
					case fieldTypes.TIMESTAMP:
						break;
					case fieldTypes.Decimal:
						((decimalFieldDef)fd).precision = Convert.ToByte(f.precision);
						((decimalFieldDef)fd).scale = Convert.ToByte(f.scale);
						break;
					case fieldTypes.Entity:
						((entityFieldDef)fd).entity = f.type;
						((entityFieldDef)fd).keyfield = string.IsNullOrWhiteSpace(f.foreignkey) ? "Sys_PK" : f.foreignkey;
						break;
					case fieldTypes.Int:
						if (f.IsEnum())
							((intFieldDef)fd).enumeration = f.type.Replace("@", "");
						break;
					case fieldTypes.INT8:
						break;
					case fieldTypes.Bool:
						break;
					case fieldTypes.String:
						((stringFieldDef)fd).size = f.size;
						break;
					case fieldTypes.MEMO:
						break;
				}
			}
			return re;
		}

		/// <summary>
		/// Only checks that XDEPath is set, and throws when it is empty or whitespace.
		/// </summary>
		public static void FillStructInfo(XDEDataDriver Drv)
		{
			if (string.IsNullOrWhiteSpace(Drv.XDEPath))
				throw new Exception("No se ha definido la ubicación de las definiciones XDE");
		}

		/// <summary>
		/// The definition folder is the schema repository combined with fullName, for example
		/// &lt;repo&gt;\Ventas. Name and path are set before Initialize(acc) is called.
		/// </summary>
		public static IDataAccessDriver CreateDataDriver(string fullName, Access acc)
		{
			XDEDataDriver Drv = new XDEDataDriver();
			Drv.QFullName = fullName;
			Drv.XDEPath = Path.Combine(SchemaRepository, fullName);
			Drv.Initialize(acc);
			return Drv;
		}

		/// <summary>
		/// Int is tested first, so any enum type maps to Int. A type that matches none of the tests
		/// falls back to String.
		/// </summary>
		public static fieldTypes GetFieldType(t_field f)
		{
			if (f.IsThisType(FieldTypes.ST_INT) || f.IsEnum())
				return fieldTypes.Int;
			else if (f.IsThisType(FieldTypes.ST_BINARY)) 
				return fieldTypes.Binary;
			else if (f.IsThisType(FieldTypes.ST_DATE))
				return fieldTypes.Date;
			else if (f.IsThisType(FieldTypes.ST_DATETIME))
				return fieldTypes.DateTime;
			else if (f.IsThisType(FieldTypes.ST_TIME))
				return fieldTypes.Time;
			else if (f.IsThisType(FieldTypes.ST_TIMESTAMP))
				return fieldTypes.TIMESTAMP;
			else if (f.IsThisType(FieldTypes.ST_DECIMAL))
				return fieldTypes.Decimal;
			else if (f.IsThisType(FieldTypes.ST_ENTITY))    
				return fieldTypes.Entity;
			else if (f.IsThisType(FieldTypes.ST_INT8))
				return fieldTypes.INT8;
			else if (f.IsThisType(FieldTypes.ST_BOOLEAN)) 
				return fieldTypes.Bool;
			else if (f.IsThisType(FieldTypes.ST_STRING))
				return fieldTypes.String;
			else if (f.IsThisType(FieldTypes.ST_MEMO))
				return fieldTypes.MEMO;
			else return fieldTypes.String;
		}

		/// <summary>
		/// Each of the following readers dispatches on the engine name to the matching engine
		/// class. An engine other than MY_SQL, SQL_SERVER or POSTGRE_SQL returns null, which
		/// callers must check.
		/// </summary>
		public static IEnumerable<string> getDBTables(Access acc)
		{
			switch (acc.Engine.Name)
			{
				case "MY_SQL":
					return MY_SQL.get_Tables(acc);
				case "SQL_SERVER":
					return SQL_SERVER.get_Tables(acc);
				case "POSTGRE_SQL":
					return POSTGRE_SQL.get_Tables(acc);
				default:
					return null;
			}
		}

		/// <summary>
		/// Same dispatch as getDBTables, returning view names.
		/// </summary>
		public static IEnumerable<string> getDBViews(Access acc)
		{
			switch (acc.Engine.Name)
			{
				case "MY_SQL":
					return MY_SQL.get_Views(acc);
				case "SQL_SERVER":
					return SQL_SERVER.get_Views(acc);
				case "POSTGRE_SQL":
					return POSTGRE_SQL.get_Views(acc);
				default:
					return null;
			}
		}

		/// <summary>
		/// Same dispatch, returning stored procedure names.
		/// </summary>
		public static IEnumerable<string> getDBProcs(Access acc)
		{
			switch (acc.Engine.Name)
			{
				case "MY_SQL":
					return MY_SQL.get_Procs(acc);
				case "SQL_SERVER":
					return SQL_SERVER.get_Procs(acc);
				case "POSTGRE_SQL":
					return POSTGRE_SQL.get_Procs(acc);
				default:
					return null;
			}
		}

		/// <summary>
		/// Same dispatch, returning function names.
		/// </summary>
		public static IEnumerable<string> getDBFuncs(Access acc)
		{
			switch (acc.Engine.Name)
			{
				case "MY_SQL":
					return MY_SQL.get_Funcs(acc);
				case "SQL_SERVER":
					return SQL_SERVER.get_Funcs(acc);
				case "POSTGRE_SQL":
					return POSTGRE_SQL.get_Funcs(acc);
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the engine's definition text for one view, or null for an unknown engine.
		/// </summary>
		public static string getDBViewDef(Access acc, string viewName)
		{
			switch (acc.Engine.Name)
			{
				case "MY_SQL":
					return MY_SQL.get_ViewDef(acc, viewName);
				case "SQL_SERVER":
					return SQL_SERVER.get_ViewDef(acc, viewName);
				case "POSTGRE_SQL":
					return POSTGRE_SQL.get_ViewDef(acc, viewName);
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the engine's definition text for one procedure, or null for an unknown engine.
		/// </summary>
		public static string getDBProcDef(Access acc, string procName)
		{
			switch (acc.Engine.Name)
			{
				case "MY_SQL":
					return MY_SQL.get_ProcDef(acc, procName);
				case "SQL_SERVER":
					return SQL_SERVER.get_ProcDef(acc, procName);
				case "POSTGRE_SQL":
					return POSTGRE_SQL.get_ProcDef(acc, procName);
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns the engine's definition text for one function, or null for an unknown engine.
		/// </summary>
		public static string getDBFuncDef(Access acc, string funcName)
		{
			switch (acc.Engine.Name)
			{
				case "MY_SQL":
					return MY_SQL.get_FuncDef(acc, funcName);
				case "SQL_SERVER":
					return SQL_SERVER.get_FuncDef(acc, funcName);
				case "POSTGRE_SQL":
					return POSTGRE_SQL.get_FuncDef(acc, funcName);
				default:
					return null;
			}
		}

		/// <summary>
		/// Classifies sql with the parser of the named engine; any other engine name gives UNKNOW.
		/// </summary>
		public static TypeOfSQLCommand TypeOfCommand(string sql, string engine)
		{
			switch (engine)
			{
				case "MY_SQL":
					return MY_SQL.TypeOfCommand(sql);
				case "SQL_SERVER":
					return SQL_SERVER.TypeOfCommand(sql);
				case "POSTGRE_SQL":
					return POSTGRE_SQL.TypeOfCommand(sql);
				default:
					return TypeOfSQLCommand.UNKNOW;
			}
		}

	}
}
