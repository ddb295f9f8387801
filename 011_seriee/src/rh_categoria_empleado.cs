using talnoza.API.DB;

namespace serie.e
{
    /// <summary>
    /// Definición de una fila de la tabla rh_categoria_empleado.
    /// </summary>
    public class rh_categoria_empleado : Record
    {
        // Métodos

		/// <summary>
        /// Convierte el registro en texto.
        /// </summary>
        public override string ToString()
        {
            // Returns null when no 'nombre' key is stored, so callers that concatenate or display
            // the text must handle null.
            return this.nombre;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public rh_categoria_empleado() { }


        // Propiedades

		/// <summary>
        /// Acceso a la propiedad 'nombre'.
        /// </summary>
        public string nombre
        {
            // A missing key yields null rather than throwing; a stored value that is not a string
            // makes the cast throw InvalidCastException.
            get => this.ContainsKey("nombre") ? (string)this["nombre"] : null;
            set => this["nombre"] = value;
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
        /// Lista de campos de clase Sys dee esta tabla.
        /// </summary>
        public new static string _Sys_Fields
        { 
            // The "new" modifier hides the base member, so only code that refers to this type
            // statically sees this list.
            get => "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver"; 
        }

		/// <summary>
        /// Lista de campos actualizables de esta tabla.
        /// </summary>
        public new static string _Updatable_Fields
        { 
            // Every name here must match a property key exactly, or that value is left out of
            // updates.
            get => "nombre,notas"; 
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
