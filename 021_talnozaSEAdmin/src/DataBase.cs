/*
 * Manages per-customer databases for an account profile, working against a central catalog
 * database opened from Config.var_qname_epifania. Each public operation first resolves a session
 * id to a user row and checks that the requested NIC is linked to that user's profile through
 * service 2. It then reads or writes the epifania.serie_dbs catalog and, where needed, opens the
 * customer database itself by a qualified name built as "<server>/<id>@<app>". Creation runs on a
 * background thread that later marks the catalog row as available or failed. StatusDB turns that
 * catalog row into a numeric code for callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using talnoza.API.DB;
using System.Data;
using System.Threading;
using ApiDatabase = talnoza.API.DB.Database;
using Config = talnoza.SE.Admin.DB.Config;

namespace talnoza.SE.Admin
{
    public class Database
    {
        /// <summary>
        /// Returns one record per distinct NIC (aliased nic, with the customer name as cliente)
        /// linked to the profile under service 2. IdPerfil may be the profile's email, mobile
        /// number or guid. A null table yields an empty list, not null.
        /// </summary>
        public List<Record> NICsVinculadosAlPerfil(ApiDatabase dbEpifania, string IdPerfil)
        {
            string sql = @"select distinct ps.id_cuenta nic, c.nombre cliente
    from epifania.ts_perfil_servicio ps inner join epifania.cliente c on ps.id_cuenta=c.codigo inner join epifania_pefiles.ws_perfil p on ps.id_perfil=p.sys_guid 
    where fk_ts_servicio=2  and (p.correo=@p_id or p.movil=@p_id or ps.id_perfil=@p_id) order by ps.id_cuenta;";

            DataTable dtNICs = dbEpifania.GetTable(sql, new Record { { "p_id", IdPerfil } });
            List<Record> ret = new List<Record>();
            if (dtNICs != null)
            {
                foreach (DataRow row in dtNICs.Rows) ret.Add(Utils.RowToRecord(row));
            }
            return ret;
        }

        /// <summary>
        /// Public status check: validates the session and the NIC link, then maps the catalog row
        /// for this NIC and database name through the private StatusDB. A missing row gives 0.
        /// </summary>
        public int StatusDB(string idSesion, string nic, string nombre)
        {
            ApiDatabase dbE = new ApiDatabase(Config.var_qname_epifania);
            Record recUserInfo = UserInfoBySession(dbE, idSesion);
            if (recUserInfo == null) throw new Exception("El Id de sesión presentado no es válido");
            if (!NicVinculado(dbE, recUserInfo["uid"].ToString(), nic)) throw new Exception("El NIC indicado no está vinculado al perfil.");
            Record db = dbE.GetRecord("Select * from epifania.serie_dbs Where nic=@nic and dbname=@nombre", new Record {
                { "nic",nic},
                { "nombre",nombre}
            });
            return StatusDB(db);
        }

        /// <summary>
        /// Codes are checked in this order: 0 no row, 99 available, 3 error, 1 still being created,
        /// 2 created but neither available nor failed. Because availability is tested first, a row
        /// with disponible=1 and error=1 reports 99. A row inserted by Create, before its creation
        /// thread finishes, has none of the three columns set and reports 1.
        /// </summary>
        private int StatusDB(Record r)
        {
            if (r == null) return 0;
            if (r["disponible"] != null) if (Convert.ToInt32(r["disponible"]) != 0) return 99;
            if (r["error"] != null) if (Convert.ToInt32(r["error"]) != 0) return 3;
            if (r["creacion"] == null) return 1;
            return 2;
        }


        /// <summary>
        /// Session-based overload: resolves the session to a user and lists NICs using that user's
        /// uid as the profile id.
        /// </summary>
        public List<Record> NICsVinculadosAlPerfil(string IdSesion)
        {
            ApiDatabase dbE = new ApiDatabase(Config.var_qname_epifania);
            Record recUserInfo = UserInfoBySession(dbE, IdSesion);
            if (recUserInfo == null) throw new Exception("El Id de sesión presentado no es válido");
            return NICsVinculadosAlPerfil(dbE, recUserInfo["uid"].ToString());
        }

        /// <summary>
        /// Reloads the whole NIC list on every call and compares with exact, case-sensitive string
        /// equality.
        /// </summary>
        public bool NicVinculado(ApiDatabase dbEpifania, string IdPerfil, string nic)
        {
            List<Record> NICs = NICsVinculadosAlPerfil(dbEpifania, IdPerfil);
            foreach (Record item in NICs)
            {
                if (item["nic"].ToString() == nic) return true;
            }
            return false;
        }

        /// <summary>
        /// Sessions whose sys_deleted is set are excluded. The returned uid, uname, pwd and pwdmd5
        /// are later copied as-is by AddUser. Callers treat a null result as an invalid session.
        /// </summary>
        public Record UserInfoBySession(ApiDatabase dbEpifania, string IdSesionPerfil)
        {
            return dbEpifania.GetRecord("select u.userid uid, u.username uname, u.pwd,u.pwdmd5 from epifania_pefiles.sys_session s inner join epifania_pefiles.tuser u on s.iuser=u.sys_pk where ifnull(s.sys_deleted,0)=0 and s.sys_guid=@ses_id limit 1;",
                new Record { { "ses_id", IdSesionPerfil } });
        }

        /// <summary>
        /// Looks up a user by profile email, mobile number or guid. Used by AddProfile and
        /// RemoveProfile to find the user being granted or removed.
        /// </summary>
        public Record UserInfo(ApiDatabase dbEpifania, string id)
        {
            return dbEpifania.GetRecord(@"select u.userid uid, u.username uname, u.pwd, u.pwdmd5 from epifania_pefiles.ws_perfil p inner join epifania_pefiles.tuser u on p.sys_guid =u.userid
    where (p.correo=@id or p.movil=@id or p.sys_guid=@id);", new Record { { "id", id } });
        }    

        /// <summary>
        /// Re-imports the model and the listed seed tables into an existing database. Only rows
        /// with disponible true qualify, so failed or deleted databases are rejected. importTables
        /// is a comma-separated list of file names.
        /// </summary>
        public void Update(string idDB, string importTables)
        {
            ApiDatabase dbE = new ApiDatabase(Config.var_qname_epifania);
            Record recSEDB = dbE.GetRecord("Select * from epifania.serie_dbs where id=@id and ifnull(disponible,false)=true;", new Record { { "id", idDB } });
            if (recSEDB == null) throw new Exception("El ID de base de datos no existe");

            ReXBack.Local.DBAmin DBA = new ReXBack.Local.DBAmin();

            // msg always holds the step in progress, so the catch block can log which step failed.
            string msg = "Actualización...\r\n";
            string log = "";
            try
            {
                DBA.Connect(recSEDB["id"].ToString() + "@" + Config.var_se_app_name);

                msg = "Importar el modelo";
                DBA.ImportModel(DBA.CommonRepository(), false);

                // Example: a server name "srv" and id "se_ab12" with app "app" give
                // "srv/se_ab12@app". An empty server name gives "se_ab12@app".
                string qname = DBA.DevkronServerQName;
                if (!string.IsNullOrWhiteSpace(qname)) qname += "/";
                qname = qname + recSEDB["id"].ToString() + "@" + Config.var_se_app_name;

                msg = "Establecer conexión con: " + qname;
                ApiDatabase SEDB = new ApiDatabase(qname);

                if (!string.IsNullOrWhiteSpace(importTables))
                {
                    string[] vTables = importTables.Split(',');
                    foreach (string tn in vTables)
                    {
                        // Builds the seed-file name from the table name. For example,
                        // "clientes.csv" becomes "clientes._rec_csv" inside the common repository,
                        // and a name without an extension becomes "clientes._rec_".
                        string reg = System.IO.Path.Combine(DBA.CommonRepository(),
                            System.IO.Path.GetFileNameWithoutExtension(tn) + "." + "_rec_" + System.IO.Path.GetExtension(tn).TrimStart('.'));

                        msg = "Importar archivo: " + reg;
                        DataTable tbl = dkl.DataTable.CreateFromString(System.IO.File.ReadAllText(reg));
                        foreach (DataRow r in tbl.Rows)
                        {
                            Record reco = Utils.RowToRecord(r);
                            // A row that fails to insert, for example one that already exists, is
                            // skipped and the remaining rows still load.
                            try
                            {
                                SEDB.Insert(tbl.TableName, reco);
                            }
                            catch (Exception ex) { }
                        }
                    }
                }

                msg = "Actualizar catálogo de bases de datos de la Serie E";
                // recSEDB serves as the parameter record, so its id field fills @id.
                dbE.Execute("UPDATE epifania.serie_dbs SET updated=NOW() WHERE id=@id;", recSEDB);
            }
            catch (Exception ex)
            {
                // On failure the step and exception are written to _oncreation.log and the row
                // gets error=true. The row keeps its id and disponible value, so StatusDB still
                // reports 99 for it.
                log += logAdd(msg, ex);
                System.IO.File.WriteAllText(System.IO.Path.Combine(DBA.CurrentRepository(), "_oncreation.log"), log);
                dbE.Execute("UPDATE epifania.serie_dbs SET updated=NOW(), error=true WHERE id=@id;", recSEDB);
            }
        }

        /// <summary>
        /// Background body started by Create. It creates the database and its default file system,
        /// connects, imports the model and seed tables, then adds the requesting user to the
        /// Administradores group. It shares the Epifania connection object with the thread that
        /// started it.
        /// </summary>
        private void HiloCreacion(Record dbreg, Record recUserInfo, ApiDatabase Epifania)
        {
            ReXBack.Local.DBAmin DBA = new ReXBack.Local.DBAmin();

            string msg = "Iniciando el proceso";
            string log = "";
            try
            {
                DBA.CreateDataBase(dbreg["id"].ToString(), Config.var_se_server_name, Config.var_se_app_name);
                DBA.CreateDefaultFileSys(dbreg["id"].ToString() + "@" + Config.var_se_app_name);
                DBA.Connect(dbreg["id"].ToString() + "@" + Config.var_se_app_name);
                msg = "Crear sistema de archivos predeterminado.";


                msg = "Importar el modelo";
                DBA.ImportModel(DBA.CommonRepository(), false);

                string qname = DBA.DevkronServerQName;
                if(!string.IsNullOrWhiteSpace(qname)) qname += "/";
                qname = qname + dbreg["id"].ToString() + "@" + Config.var_se_app_name;

                msg = "Establecer conexión con: "+qname;
                ApiDatabase SEDB = new ApiDatabase(qname);

                if (!string.IsNullOrWhiteSpace(Config.var_se_import_tables))
                {
                    string[] vTables = Config.var_se_import_tables.Split(',');
                    foreach (string tn in vTables)
                    {
                        string reg = System.IO.Path.Combine(DBA.CommonRepository(),
                            System.IO.Path.GetFileNameWithoutExtension(tn) + "." + "_rec_" + System.IO.Path.GetExtension(tn).TrimStart('.'));

                        msg = "Importar archivo: " + reg;
                        DataTable tbl = dkl.DataTable.CreateFromString(System.IO.File.ReadAllText(reg));
                        foreach(DataRow r in tbl.Rows)
                        {
                            Record reco = Utils.RowToRecord(r);
                            try {
                                SEDB.Insert(tbl.TableName, reco);
                            } catch(Exception ex) { }
                        }
                        
                    }
                }

                // This inner catch only logs the AddUser step. It rethrows to the outer catch,
                // which appends the message again and marks the row as failed.
                try
                {
                    msg = "Agregar usuario";
                    AddUser(SEDB, recUserInfo, "Administradores");
                }
                catch (Exception ex1)
                {
                    log += logAdd(msg, ex1);
                    throw;
                }

                msg = "Actualizar catálogo de bases de datos de la Serie E";
                // Success marks the row created and available, which StatusDB then reports as 99.
                Epifania.Execute("UPDATE epifania.serie_dbs SET creacion=NOW(), disponible=true WHERE id=@id;", dbreg);
            }
            catch (Exception ex)
            {
                log += logAdd(msg, ex);
                // The cleanup steps are each wrapped separately so that a failed log write doesn't
                // stop the catalog update.
                try {
                    System.IO.File.WriteAllText(System.IO.Path.Combine(DBA.CurrentRepository(), "_oncreation.log"),log);
                }
                catch(Exception ex2){ }
                try {
                    // The failed row's id is prefixed with "_" and flagged error=true, so StatusDB
                    // reports 3 for it. The nic and dbname columns are kept, so lookups by name
                    // still find the row.
                    Epifania.Execute("UPDATE epifania.serie_dbs SET id=concat('_',id), disponible=false, error=true WHERE id=@id;", dbreg);
                }
                catch(Exception ex1){ }
            }

            
        }

        /// <summary>
        /// Registers a new database for a NIC and starts its creation on a new thread, returning
        /// before the database exists. Callers poll StatusDB or V10ConnectionOptions to see the
        /// outcome.
        /// </summary>
        public void Create(string IdSesionPerfil, string NIC, string NombreDB)
        {
            ApiDatabase Epifania = new ApiDatabase(Config.var_qname_epifania);
            Record recUserInfo = UserInfoBySession(Epifania, IdSesionPerfil);
            if(recUserInfo == null) throw new Exception("El Id de sesión presentado no es válido");

                if (!NicVinculado(Epifania, recUserInfo["uid"].ToString(), NIC)) throw new Exception("El NIC indicado no está vinculado al perfil.");

                Record dbreg = new Record();
                dbreg["nic"] = NIC;
                dbreg["dbname"] = NombreDB;
                // The id is "se_" plus a 32-character hex guid. It also names the physical
                // database in HiloCreacion.
                dbreg["id"] = "se_" + Guid.NewGuid().ToString("N");
                dbreg["registro"] = SQL.Expr("NOW()");

                try
                {
                    Epifania.Insert("epifania.serie_dbs", dbreg);
                }
                catch (Exception ex) 
                {
                    // Any insert error is reported as a duplicate or invalid name, with the
                    // original exception kept as the inner exception.
                    throw new Exception("Nombre de base de datos duplicado o inválido.",ex);
                }


                Thread t = new Thread(
                    () => HiloCreacion(dbreg, recUserInfo, Epifania));
                t.Start();
        }

        /// <summary>
        /// Soft-deletes a user in a customer database. It first removes all group memberships, then
        /// moves the userid into username and replaces userid with a fresh uuid(). The old userid
        /// can then be added again by AddUser.
        /// </summary>
        private void DelUser(ApiDatabase DB, string userId) {
            int ipk = DB.GetInt("Select sys_pk from tuser where userid=@id",  new Record { 
                {"id",userId}
            });

            DB.Execute("DELETE FROM user_usergroup_ WHERE users=" + ipk.ToString(), null);
            DB.Execute("UPDATE tuser SET sys_deleted=1, username=userid,userid=uuid(), pwd='0', pwdmd5='0' WHERE sys_pk=" + ipk.ToString()  , null);
        }

        /// <summary>
        /// Links a profile to a NIC under service 2, the same service NICsVinculadosAlPerfil
        /// filters on. Any insert error is discarded, so a failed link doesn't undo the user
        /// AddProfile has already created.
        /// </summary>
        private void Vincular(ApiDatabase Epifania, string idPerfil, string nic)
        {
            try
            {
                Record rec = new Record();
                rec["sys_timestamp"] = SQL.Expr("NOW()");
                rec["sys_dtcreated"] = SQL.Expr("NOW()");
                rec["sys_guid"] = Guid.NewGuid().ToString("N");
                rec["sys_recver"] = 0;
                rec["sys_deleted"] = 0;

                rec["id_perfil"] = idPerfil;
                rec["id_cuenta"] = nic;
                rec["fk_ts_servicio"] = 2;

                Epifania.Insert("epifania.ts_perfil_servicio", rec);
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Creates the user row with credentials copied from recUserInfo, then adds a membership
        /// row in user_usergroup_. The tuser insert must come first, because its sys_pk is read
        /// back through the generated sys_guid before the membership row can reference it.
        /// </summary>
        private void AddUser(ApiDatabase DB, Record recUserInfo, string IdGrupo) {
                Record rec = new Record();
                Record recMV = new Record();

                rec["sys_timestamp"] = SQL.Expr("NOW()");
                rec["sys_dtcreated"] = SQL.Expr("NOW()");
                rec["sys_guid"] = Guid.NewGuid().ToString("N");
                rec["sys_recver"] = 0;
                rec["sys_deleted"] = 0;

                rec["userid"] = recUserInfo["uid"];
                rec["username"] = recUserInfo["uname"];
                rec["pwd"] = recUserInfo["pwd"];
                rec["pwdmd5"] = recUserInfo["pwdmd5"];
                DB.Insert("tuser", rec);

                rec["sys_pk"] = DB.GetInt("Select sys_pk from tuser where sys_guid=@sys_guid;", rec);

                recMV["sys_timestamp"] = SQL.Expr("NOW()");
                recMV["sys_dtcreated"] = SQL.Expr("NOW()");
                recMV["sys_guid"] = Guid.NewGuid().ToString("N");
                recMV["sys_recver"] = 0;
                recMV["sys_deleted"] = 0;
                // IdGrupo is matched against usergroup.groupid, for example "Administradores" in
                // HiloCreacion.
                recMV["groups"] = DB.GetInt("Select sys_pk from usergroup where groupid=@id",new Record {
                    {"id",IdGrupo}
                });
                recMV["users"] = rec["sys_pk"];
                DB.Insert("user_usergroup_", recMV);

        }

        /// <summary>
        /// Produces the action, message and stack trace, followed by a "**" separator line.
        /// </summary>
        private string logAdd(string action, Exception ex)
        {
            return action + "\r\n" + ex.Message + ex.StackTrace + "**\r\n";
        }

        /// <summary>
        /// Lists every catalog database for every NIC linked to the session's profile, including
        /// failed or deleted ones whose id starts with "_". Each entry carries its StatusDB code.
        /// </summary>
        public List<Serie_E_DBInfo> V10ConnectionOptions(string IdSesionPerfil)
        {
            ApiDatabase Epifania = new ApiDatabase(Config.var_qname_epifania);
            Record recUserInfo = UserInfoBySession(Epifania, IdSesionPerfil);
            if (recUserInfo == null) throw new Exception("El Id de sesión presentado no es válido");

            List<Record> NICs = NICsVinculadosAlPerfil(Epifania, recUserInfo["uid"].ToString());
            List<Serie_E_DBInfo> SEDBReg = new List<Serie_E_DBInfo>();

            foreach (Record nicrec in NICs)
            {
                DataTable dtBases = Epifania.GetTable("Select * from epifania.serie_dbs where nic=@nic", new Record { { "nic", nicrec["nic"].ToString() } });
                if (dtBases != null)
                {
                    foreach (DataRow row in dtBases.Rows)
                    {
                        Serie_E_DBInfo dbinf = new Serie_E_DBInfo {
                            nombre = row["dbname"].ToString(),
                            id = row["id"].ToString(),
                            nic = nicrec["nic"].ToString(),
                            status = StatusDB(Utils.RowToRecord(row))
                        };
                        SEDBReg.Add(dbinf);
                    }
                }
            }
            return SEDBReg;
        }


        /// <summary>
        /// Grants another profile, identified by email, mobile number or guid, access to a customer
        /// database. The caller must already be in Administradores there. The new user joins
        /// IdGrupo, and their profile is then linked to the NIC.
        /// </summary>
        public void AddProfile(string IdSesionPerfil, string NIC, string NombreDB, string correo, string IdGrupo)
        {
            ApiDatabase Epifania = new ApiDatabase(Config.var_qname_epifania);
            Record recUserInfo = UserInfoBySession(Epifania, IdSesionPerfil);
            if (recUserInfo == null) throw new Exception("El Id de sesión presentado no es válido");

            if (!NicVinculado(Epifania, recUserInfo["uid"].ToString(), NIC)) throw new Exception("El NIC indicado no está vinculado al perfil.");

            Record recProfileUserInfo = UserInfo(Epifania, correo);
            if(recProfileUserInfo == null) throw new Exception("No se pudo identificar al perfil '"+correo+"'.");

            ReXBack.Local.DBAmin DBA = new ReXBack.Local.DBAmin();
            string qname = DBA.DevkronServerQName;
            if (!string.IsNullOrWhiteSpace(qname)) qname += "/";
            qname = qname + DatabaseID(Epifania, NIC, NombreDB) + "@" + Config.var_se_app_name;
            ApiDatabase SEDB = new ApiDatabase(qname);
            if(!IsInGroup(SEDB, recUserInfo["uid"].ToString(), "Administradores")) throw new Exception("El usuario no tiene suficientes permisos");

            AddUser(SEDB, recProfileUserInfo, IdGrupo);

            Vincular(Epifania, recProfileUserInfo["uid"].ToString(), NIC);

        }

        /// <summary>
        /// Returns the first catalog id for this NIC and database name. An empty or missing id
        /// throws an exception naming both values.
        /// </summary>
        public string DatabaseID(ApiDatabase Epifania, string nic, string nombre)
        {
            string id = Epifania.GetStr("Select id from epifania.serie_dbs  where nic=@nic and dbname=@dbname limit 1;", new Record {
                {"dbname", nombre },
                {"nic", nic }
            });

            if(string.IsNullOrWhiteSpace(id)) throw new Exception("El nombre de base de datos '"+ nombre+ "' no existe en el espacio de alojamiento del cliente '"+nic+"'");
            return id;
        }

        /// <summary>
        /// Same checks as AddProfile, then soft-deletes the target user in the customer database
        /// through DelUser. The profile's NIC link in the catalog is left unchanged.
        /// </summary>
        public void RemoveProfile(string IdSesionPerfil, string NIC, string NombreDB, string correo)
        {
            ApiDatabase Epifania = new ApiDatabase(Config.var_qname_epifania);
            Record recUserInfo = UserInfoBySession(Epifania, IdSesionPerfil);
            if (recUserInfo == null) throw new Exception("El Id de sesión presentado no es válido");

            if (!NicVinculado(Epifania, recUserInfo["uid"].ToString(), NIC)) throw new Exception("El NIC indicado no está vinculado al perfil.");
            Record recProfileUserInfo = UserInfo(Epifania, correo);
            if (recProfileUserInfo == null) throw new Exception("No se pudo identificar al perfil '" + correo + "'.");

            ReXBack.Local.DBAmin DBA = new ReXBack.Local.DBAmin();
            string qname = DBA.DevkronServerQName;
            if (!string.IsNullOrWhiteSpace(qname)) qname += "/";

            qname = qname + DatabaseID(Epifania, NIC, NombreDB) + "@" + Config.var_se_app_name;
            ApiDatabase SEDB = new ApiDatabase(qname);

            if (!IsInGroup(SEDB, recUserInfo["uid"].ToString(), "Administradores")) throw new Exception("El usuario no tiene suficientes permisos");

            DelUser(SEDB,recProfileUserInfo["uid"].ToString());
        }

        /// <summary>
        /// A user is in the group when the join returns a sys_pk greater than 0.
        /// </summary>
        private bool IsInGroup(ApiDatabase db, string uid, string groupId)
        {
            return db.GetInt(@"select j.sys_pk from tuser u inner join user_usergroup_ j on u.sys_pk=j.users inner join usergroup g on j.groups=g.sys_pk where g.groupid=@gid and u.userid=@uid",
                new Record{
                    {"gid", groupId },
                    {"uid", uid }
                }) > 0;
        }

        /// <summary>
        /// Checks membership by NIC and database name. It takes a uid directly rather than a
        /// session and does no NIC-link check of its own.
        /// </summary>
        public bool IsInGroup(string nic, string basedatos, string uid,  string groupId)
        {
            ApiDatabase Epifania = new ApiDatabase(Config.var_qname_epifania);

            ReXBack.Local.DBAmin DBA = new ReXBack.Local.DBAmin();
            string qname = DBA.DevkronServerQName;
            if (!string.IsNullOrWhiteSpace(qname)) qname += "/";

            qname = qname + DatabaseID(Epifania, nic, basedatos) + "@" + Config.var_se_app_name;
            ApiDatabase SEDB = new ApiDatabase(qname);

            return IsInGroup(SEDB, uid,groupId);
        }

        /// <summary>
        /// Catalog-only deletion: requires Administradores in the target database, then marks the
        /// row unavailable, prefixes its id with "_" and records the deleting uid in udel. The
        /// physical database isn't touched here.
        /// </summary>
        public void DeleteDB(string IdSesionPerfil, string NIC, string NombreDB)
        {
            ApiDatabase Epifania = new ApiDatabase(Config.var_qname_epifania);
            Record recUserInfo = UserInfoBySession(Epifania, IdSesionPerfil);
            if (recUserInfo == null) throw new Exception("El Id de sesión presentado no es válido");
            if (!NicVinculado(Epifania, recUserInfo["uid"].ToString(), NIC)) throw new Exception("El NIC indicado no está vinculado al perfil.");

            ReXBack.Local.DBAmin DBA = new ReXBack.Local.DBAmin();
            string qname = DBA.DevkronServerQName;
            if (!string.IsNullOrWhiteSpace(qname)) qname += "/";
            qname = qname + DatabaseID(Epifania, NIC, NombreDB) + "@" + Config.var_se_app_name;
            ApiDatabase SEDB = new ApiDatabase(qname);

            if (!IsInGroup(SEDB, recUserInfo["uid"].ToString(), "Administradores")) throw new Exception("El usuario no tiene permisos suficientes");
            Epifania.Execute("UPDATE epifania.serie_dbs SET disponible=false, id=concat('_',id),udel=@udel where nic=@nic and dbname=@nombre", new Record {
                 {"nic",NIC},
                 {"nombre",NombreDB},
                 {"udel", recUserInfo["uid"].ToString()}
            });
        }

    }
}
