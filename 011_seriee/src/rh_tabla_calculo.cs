/*
 * Exposes a record as a string-keyed dictionary with two string properties, nombre and datos. They
 * read and write entries of the same names, and a missing key reads as null.
 */
using talnoza.API.DB;

using System.Collections;
using System.Collections.Generic;


namespace serie.e {
	public class rh_tabla_calculo: Record

		, IDictionary<string, object>
	{

		public rh_tabla_calculo() {}


		public string nombre {
			get {
				if (this.ContainsKey("nombre")) {
					return (string)this["nombre"];
				}

				return default(string);
			}

			set {
				this["nombre"] = value;
			}
		}

		public string datos {
			get {
				if (this.ContainsKey("datos")) {
					return (string)this["datos"];
				}

				return default(string);
			}

			set {
				this["datos"] = value;
			}
		}


		#region System properties

		public static string _Sys_Fields {
			get {
				return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver";
			}
		}

		/// <summary>
		/// Lists the two keys the properties use. The system columns named in _Sys_Fields are kept
		/// apart and have no typed property.
		/// </summary>
		public static string _Updatable_Fields {
			get {
				return "nombre,datos";
			}
		}

		public static string _ReadOnly_Fields {
			get {
				return "";
			}
		}

		#endregion
	}


}
