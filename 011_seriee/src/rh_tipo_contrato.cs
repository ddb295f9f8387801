using talnoza.API.DB;

namespace serie.e
{
    /// <summary>
    /// Definición de una fila de la tabla rh_tipo_contrato.
    /// </summary>
    public class rh_tipo_contrato : Record
    {
        // Métodos

		/// <summary>
        /// Convierte el registro en texto.
        /// </summary>
        public override string ToString()
        {
            // Returns null when the record has no 'nombre' stored.
            return this.nombre;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public rh_tipo_contrato() { }


        // Propiedades

		/// <summary>
        /// Acceso a la propiedad 'nombre'.
        /// </summary>
        public string nombre
        {
            get => this.ContainsKey("nombre") ? (string)this["nombre"] : null;
            set => this["nombre"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'texto'.
        /// </summary>
        public string texto
        {
            get => this.ContainsKey("texto") ? (string)this["texto"] : null;
            set => this["texto"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sat_tipocontrato'.
        /// </summary>
        public string sat_tipocontrato
        {
            get => this.ContainsKey("sat_tipocontrato") ? (string)this["sat_tipocontrato"] : null;
            set => this["sat_tipocontrato"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'ref_tipo_nominaordinaria'.
        /// </summary>
        public int? ref_tipo_nominaordinaria
        {
            // Nullable so a contract type can exist with no ordinary payroll type linked.
            get => this.ContainsKey("ref_tipo_nominaordinaria") ? (int?)this["ref_tipo_nominaordinaria"] : null;
            set => this["ref_tipo_nominaordinaria"] = value;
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
            // The names must match the property keys exactly, because values are stored under
            // those keys.
            get => "nombre,texto,sat_tipocontrato,ref_tipo_nominaordinaria"; 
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
