/*
 * Exposes a record as a string-keyed dictionary whose two int properties read and write entries of
 * the same names. Each returns 0 when its key is absent.
 */
using talnoza.API.DB;

using System.Collections;
using System.Collections.Generic;


namespace serie.e {
	public class rh_tipo_contrato_nominas_extra: Record

		, IDictionary<string, object>
	{

		public rh_tipo_contrato_nominas_extra() {}


		/// <summary>
		/// Unboxes the entry, so a value that is not an int, or is null, throws. A missing key and
		/// a stored 0 both read as 0.
		/// </summary>
		public int ref_tipo_contrato {
			get {
				if (this.ContainsKey("ref_tipo_contrato")) {
					return (int)this["ref_tipo_contrato"];
				}

				return default(int);
			}

			set {
				this["ref_tipo_contrato"] = value;
			}
		}

		public int ref_tipo_nomina {
			get {
				if (this.ContainsKey("ref_tipo_nomina")) {
					return (int)this["ref_tipo_nomina"];
				}

				return default(int);
			}

			set {
				this["ref_tipo_nomina"] = value;
			}
		}


		#region System properties

		public static string _Sys_Fields {
			get {
				return "sys_pk,sys_guid,sys_dtcreated,sys_timestamp,sys_lock,sys_deleted,sys_recver";
			}
		}

		public static string _Updatable_Fields {
			get {
				return "ref_tipo_contrato,ref_tipo_nomina";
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
