using talnoza.API.DB;

namespace serie.e
{
    /// <summary>
    /// Definición de una fila de la tabla rh_folios_recibos.
    /// </summary>
    public class rh_folios_recibos : Record
    {
        // Métodos

		/// <summary>
        /// Convierte el registro en texto.
        /// </summary>
        public override string ToString()
        {
            // Returns null when no 'serie' is stored.
            return this.serie;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public rh_folios_recibos() { }


        // Propiedades

		/// <summary>
        /// Acceso a la propiedad 'serie'.
        /// </summary>
        public string serie
        {
            get => this.ContainsKey("serie") ? (string)this["serie"] : null;
            set => this["serie"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'ultimo'.
        /// </summary>
        public int ultimo
        {
            // Reads 0 when the key is absent; a stored null throws because the type is int.
            get => this.ContainsKey("ultimo") ? (int)this["ultimo"] : 0;
            set => this["ultimo"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'NumCertificado'.
        /// </summary>
        public string NumCertificado
        {
            get => this.ContainsKey("NumCertificado") ? (string)this["NumCertificado"] : null;
            set => this["NumCertificado"] = value;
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
            // 'ultimo' is updatable like any other field, so this record does nothing on its own
            // to order concurrent changes to it.
            get => "serie,ultimo,NumCertificado"; 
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
