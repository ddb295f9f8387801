using talnoza.API.DB;
using System;

namespace serie.e
{
    /// <summary>
    /// Definición de una fila de la tabla rh_contrato_empleado.
    /// </summary>
    public class rh_contrato_empleado : Record
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public rh_contrato_empleado() 
        { 
            // New contracts start at the current local time, so an unsaved record already has a
            // start date.
            this.fechainicio = DateTime.Now;
            // Writing null stores the key with a null value; the nullable getters then return null
            // through the cast instead of falling back to the missing-key default.
            this.fechavencimiento = null;
            this.ffirma = null;
            this.fechabaja = null;
        }


        // Propiedades

		/// <summary>
        /// Acceso a la propiedad 'status'.
        /// </summary>
        public int status
        {
            // A stored null makes the unboxing cast to int throw; 0 is only the default when the
            // key is absent.
            get => this.ContainsKey("status") ? (int)this["status"] : 0;
            set => this["status"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sueldomensualbruto'.
        /// </summary>
        public decimal sueldomensualbruto
        {
            // Unboxing requires a boxed decimal; a boxed double or int from the data layer would
            // throw here.
            get => this.ContainsKey("sueldomensualbruto") ? (decimal)this["sueldomensualbruto"] : 0;
            set => this["sueldomensualbruto"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sdi'.
        /// </summary>
        public decimal? sdi
        {
            // A boxed null and a missing key both yield null, so the two cases cannot be told
            // apart.
            get => this.ContainsKey("sdi") ? (decimal?)this["sdi"] : null;
            set => this["sdi"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'fdi'.
        /// </summary>
        public decimal? fdi
        {
            get => this.ContainsKey("fdi") ? (decimal?)this["fdi"] : null;
            set => this["fdi"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'fechabaja'.
        /// </summary>
        public DateTime? fechabaja
        {
            get => this.ContainsKey("fechabaja") ? (DateTime?)this["fechabaja"] : null;
            set => this["fechabaja"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'notabaja'.
        /// </summary>
        public string notabaja
        {
            get => this.ContainsKey("notabaja") ? (string)this["notabaja"] : null;
            set => this["notabaja"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'fechainicio'.
        /// </summary>
        public DateTime fechainicio
        {
            // new DateTime() is DateTime.MinValue, which is returned only when the constructor's
            // value has been removed.
            get => this.ContainsKey("fechainicio") ? (DateTime)this["fechainicio"] : new DateTime();
            set => this["fechainicio"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'tipo'.
        /// </summary>
        public int tipo
        {
            get => this.ContainsKey("tipo") ? (int)this["tipo"] : 0;
            set => this["tipo"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'diasppinformativo'.
        /// </summary>
        public decimal? diasppinformativo
        {
            get => this.ContainsKey("diasppinformativo") ? (decimal?)this["diasppinformativo"] : null;
            set => this["diasppinformativo"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'ref_empleado'.
        /// </summary>
        public int ref_empleado
        {
            // 0 stands for "no employee" when the key is absent; because the type is int, a stored
            // null throws.
            get => this.ContainsKey("ref_empleado") ? (int)this["ref_empleado"] : 0;
            set => this["ref_empleado"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'ref_puesto'.
        /// </summary>
        public int ref_puesto
        {
            get => this.ContainsKey("ref_puesto") ? (int)this["ref_puesto"] : 0;
            set => this["ref_puesto"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'notas'.
        /// </summary>
        public string notas
        {
            get => this.ContainsKey("notas") ? (string)this["notas"] : null;
            set => this["notas"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'idarchivo'.
        /// </summary>
        public string idarchivo
        {
            get => this.ContainsKey("idarchivo") ? (string)this["idarchivo"] : null;
            set => this["idarchivo"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'fechavencimiento'.
        /// </summary>
        public DateTime? fechavencimiento
        {
            get => this.ContainsKey("fechavencimiento") ? (DateTime?)this["fechavencimiento"] : null;
            set => this["fechavencimiento"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sat_banco'.
        /// </summary>
        public string sat_banco
        {
            get => this.ContainsKey("sat_banco") ? (string)this["sat_banco"] : null;
            set => this["sat_banco"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'CLABE'.
        /// </summary>
        public string CLABE
        {
            get => this.ContainsKey("CLABE") ? (string)this["CLABE"] : null;
            set => this["CLABE"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'referencia'.
        /// </summary>
        public string referencia
        {
            get => this.ContainsKey("referencia") ? (string)this["referencia"] : null;
            set => this["referencia"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'ffirma'.
        /// </summary>
        public DateTime? ffirma
        {
            get => this.ContainsKey("ffirma") ? (DateTime?)this["ffirma"] : null;
            set => this["ffirma"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'horasvariables'.
        /// </summary>
        public bool? horasvariables
        {
            get => this.ContainsKey("horasvariables") ? (bool?)this["horasvariables"] : null;
            set => this["horasvariables"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'activo'.
        /// </summary>
        public bool activo
        {
            // Absence reads as false, so an unloaded record looks inactive.
            get => this.ContainsKey("activo") ? (bool)this["activo"] : false;
            set => this["activo"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'promediohorasdia'.
        /// </summary>
        public decimal? promediohorasdia
        {
            get => this.ContainsKey("promediohorasdia") ? (decimal?)this["promediohorasdia"] : null;
            set => this["promediohorasdia"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'pagoxhora'.
        /// </summary>
        public bool? pagoxhora
        {
            get => this.ContainsKey("pagoxhora") ? (bool?)this["pagoxhora"] : null;
            set => this["pagoxhora"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sueldoxunidaddepago'.
        /// </summary>
        public decimal? sueldoxunidaddepago
        {
            get => this.ContainsKey("sueldoxunidaddepago") ? (decimal?)this["sueldoxunidaddepago"] : null;
            set => this["sueldoxunidaddepago"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'diasxsemana'.
        /// </summary>
        public decimal? diasxsemana
        {
            get => this.ContainsKey("diasxsemana") ? (decimal?)this["diasxsemana"] : null;
            set => this["diasxsemana"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'septimodia'.
        /// </summary>
        public bool? septimodia
        {
            get => this.ContainsKey("septimodia") ? (bool?)this["septimodia"] : null;
            set => this["septimodia"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sat_tipojornada'.
        /// </summary>
        public string sat_tipojornada
        {
            get => this.ContainsKey("sat_tipojornada") ? (string)this["sat_tipojornada"] : null;
            set => this["sat_tipojornada"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sat_sindicalizado'.
        /// </summary>
        public bool? sat_sindicalizado
        {
            get => this.ContainsKey("sat_sindicalizado") ? (bool?)this["sat_sindicalizado"] : null;
            set => this["sat_sindicalizado"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'asimiladosal'.
        /// </summary>
        public bool? asimiladosal
        {
            get => this.ContainsKey("asimiladosal") ? (bool?)this["asimiladosal"] : null;
            set => this["asimiladosal"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sbc'.
        /// </summary>
        public decimal? sbc
        {
            get => this.ContainsKey("sbc") ? (decimal?)this["sbc"] : null;
            set => this["sbc"] = value;
        }

		/// <summary>
        /// Lista de campos de clase Sys dee esta tabla.
        /// </summary>
        public new static string _Sys_Fields
        { 
            get => "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver"; 
        }

		/// <summary>
        /// Lista de campos actualizables de esta tabla.
        /// </summary>
        public new static string _Updatable_Fields
        { 
            // This list includes every property of the class; a property added without being
            // listed here is not written back.
            get => "status,sueldomensualbruto,sdi,fdi,fechabaja,notabaja,fechainicio,tipo,diasppinformativo,ref_empleado,ref_puesto,notas,idarchivo,fechavencimiento,sat_banco,CLABE,referencia,ffirma,horasvariables,activo,promediohorasdia,pagoxhora,sueldoxunidaddepago,diasxsemana,septimodia,sat_tipojornada,sat_sindicalizado,sbc,asimiladosal"; 
        }

		/// <summary>
        /// Lista de campos solo de lectura de esta tabla.
        /// </summary>
        public new static string _ReadOnly_Fields
        { 
            // Empty means no column of this table is treated as read-only.
            get => ""; 
        }
    }
}
