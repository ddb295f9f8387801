/*
 * Wraps one record as a string-keyed dictionary and puts typed properties over it. Each getter
 * reads the entry named like the property, and each setter overwrites that entry. A missing key
 * reads as the type's default (DateTime.MinValue, 0 or null), so an unset date and a stored
 * minimum date look the same. The static field lists name the system columns and the thirteen
 * columns the properties cover.
 */
using talnoza.API.DB;

using System;
using System.Collections;
using System.Collections.Generic;


namespace serie.e {

	public class rh_nomina: Record

		, IDictionary<string, object>
	{

		public rh_nomina() {}


		/// <summary>
		/// Reading unboxes the stored object, so the entry must hold a DateTime. Any other type, or
		/// null, makes the cast throw.
		/// </summary>
		public DateTime inicio {
			get {
				if (this.ContainsKey("inicio")) {
					return (DateTime)this["inicio"];
				}

				return default(DateTime);
			}

			set {
				this["inicio"] = value;
			}
		}

		public DateTime fin {
			get {
				if (this.ContainsKey("fin")) {
					return (DateTime)this["fin"];
				}

				return default(DateTime);
			}

			set {
				this["fin"] = value;
			}
		}

		public int ref_tipo {
			get {
				if (this.ContainsKey("ref_tipo")) {
					return (int)this["ref_tipo"];
				}

				return default(int);
			}

			set {
				this["ref_tipo"] = value;
			}
		}

		public DateTime fpago {
			get {
				if (this.ContainsKey("fpago")) {
					return (DateTime)this["fpago"];
				}

				return default(DateTime);
			}

			set {
				this["fpago"] = value;
			}
		}

		public string notas {
			get {
				if (this.ContainsKey("notas")) {
					return (string)this["notas"];
				}

				return default(string);
			}

			set {
				this["notas"] = value;
			}
		}

		public decimal dias {
			get {
				if (this.ContainsKey("dias")) {
					return (decimal)this["dias"];
				}

				return default(decimal);
			}

			set {
				this["dias"] = value;
			}
		}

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

		/// <summary>
		/// This one is nullable, unlike inicio and fin, so a stored null reads back as null instead
		/// of throwing. fcancelada works the same way.
		/// </summary>
		public DateTime? fproceso {
			get {
				if (this.ContainsKey("fproceso")) {
					return (DateTime?)this["fproceso"];
				}

				return default(DateTime?);
			}

			set {
				this["fproceso"] = value;
			}
		}

		public DateTime? fcancelada {
			get {
				if (this.ContainsKey("fcancelada")) {
					return (DateTime?)this["fcancelada"];
				}

				return default(DateTime?);
			}

			set {
				this["fcancelada"] = value;
			}
		}

		/// <summary>
		/// The cast needs exactly a boxed int. A long or decimal in this entry throws
		/// InvalidCastException instead of being converted.
		/// </summary>
		public int status {
			get {
				if (this.ContainsKey("status")) {
					return (int)this["status"];
				}

				return default(int);
			}

			set {
				this["status"] = value;
			}
		}

		public string variables {
			get {
				if (this.ContainsKey("variables")) {
					return (string)this["variables"];
				}

				return default(string);
			}

			set {
				this["variables"] = value;
			}
		}

		public string error_log {
			get {
				if (this.ContainsKey("error_log")) {
					return (string)this["error_log"];
				}

				return default(string);
			}

			set {
				this["error_log"] = value;
			}
		}

		public string sat_entidad {
			get {
				if (this.ContainsKey("sat_entidad")) {
					return (string)this["sat_entidad"];
				}

				return default(string);
			}

			set {
				this["sat_entidad"] = value;
			}
		}


		#region System properties

		public static string _Sys_Fields {
			get {
				return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver";
			}
		}

		/// <summary>
		/// Lists the same thirteen keys the properties use, in the same order, separated by commas
		/// with no spaces. Adding or renaming a property means changing this string too.
		/// </summary>
		public static string _Updatable_Fields {
			get {
				return "inicio,fin,ref_tipo,fpago,notas,dias,nombre,fproceso,fcancelada,status,variables,error_log,sat_entidad";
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
