using talnoza.API.DB;

namespace serie.e
{
    /// <summary>
    /// Definición de una fila de la tabla rh_concepto_nomina.
    /// </summary>
    public class rh_concepto_nomina : Record
    {
        // Métodos

		/// <summary>
        /// Convierte el registro en texto.
        /// </summary>
        public override string ToString()
        {
            // String concatenation turns null parts into empty text, so a record with neither
            // field prints " - ".
            return this.codigo + " - " + this.descripcion;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public rh_concepto_nomina() { }


        // Propiedades

		/// <summary>
        /// Acceso a la propiedad 'codigo'.
        /// </summary>
        public string codigo
        {
            get => this.ContainsKey("codigo") ? (string)this["codigo"] : null;
            set => this["codigo"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'descripcion'.
        /// </summary>
        public string descripcion
        {
            get => this.ContainsKey("descripcion") ? (string)this["descripcion"] : null;
            set => this["descripcion"] = value;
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
        /// Acceso a la propiedad 'formula'.
        /// </summary>
        public string formula
        {
            get => this.ContainsKey("formula") ? (string)this["formula"] : null;
            set => this["formula"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'tipo'.
        /// </summary>
        public int tipo
        {
            // A stored null makes the unboxing cast to int throw; 0 is returned only when the key
            // is absent.
            get => this.ContainsKey("tipo") ? (int)this["tipo"] : 0;
            set => this["tipo"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'gravable'.
        /// </summary>
        public bool? gravable
        {
            // Tri-state: null means the value was never set, which is distinct from false.
            get => this.ContainsKey("gravable") ? (bool?)this["gravable"] : null;
            set => this["gravable"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'especie'.
        /// </summary>
        public bool? especie
        {
            get => this.ContainsKey("especie") ? (bool?)this["especie"] : null;
            set => this["especie"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sat_elemento'.
        /// </summary>
        public int sat_elemento
        {
            // Unlike most of the settings here this is a non-nullable int, so a stored null throws
            // and an absent key reads as 0.
            get => this.ContainsKey("sat_elemento") ? (int)this["sat_elemento"] : 0;
            set => this["sat_elemento"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'sat_clave'.
        /// </summary>
        public string sat_clave
        {
            get => this.ContainsKey("sat_clave") ? (string)this["sat_clave"] : null;
            set => this["sat_clave"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'cuenta_contable'.
        /// </summary>
        public string cuenta_contable
        {
            get => this.ContainsKey("cuenta_contable") ? (string)this["cuenta_contable"] : null;
            set => this["cuenta_contable"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'contra_cuenta'.
        /// </summary>
        public string contra_cuenta
        {
            get => this.ContainsKey("contra_cuenta") ? (string)this["contra_cuenta"] : null;
            set => this["contra_cuenta"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'tipo_asiento'.
        /// </summary>
        public int? tipo_asiento
        {
            // Nullable, so a concept may carry no posting type; callers must check HasValue.
            get => this.ContainsKey("tipo_asiento") ? (int?)this["tipo_asiento"] : null;
            set => this["tipo_asiento"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'ref_tiponomina'.
        /// </summary>
        public int? ref_tiponomina
        {
            get => this.ContainsKey("ref_tiponomina") ? (int?)this["ref_tiponomina"] : null;
            set => this["ref_tiponomina"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'manual'.
        /// </summary>
        public bool? manual
        {
            get => this.ContainsKey("manual") ? (bool?)this["manual"] : null;
            set => this["manual"] = value;
        }

		/// <summary>
        /// Acceso a la propiedad 'polizadetallada'.
        /// </summary>
        public bool? polizadetallada
        {
            get => this.ContainsKey("polizadetallada") ? (bool?)this["polizadetallada"] : null;
            set => this["polizadetallada"] = value;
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
            // The names must match the property keys exactly; this list covers every property of
            // the class.
            get => "codigo,descripcion,notas,formula,tipo,gravable,especie,sat_elemento,sat_clave,cuenta_contable,contra_cuenta,tipo_asiento,ref_tiponomina,manual,polizadetallada"; 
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
