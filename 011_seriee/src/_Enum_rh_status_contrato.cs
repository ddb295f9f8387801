/*
 * Maps the status codes of the nested enum to EnumItem labels. Each instance builds its own five
 * entries in the constructor, and lookups then go by enum key.
 */
using talnoza.API.DB;

using System.Collections;
using System.Collections.Generic;


namespace serie.e {
	public class _Enum_rh_status_contrato: Enumeration<_Enum_rh_status_contrato.Enumeration>

		, IDictionary<_Enum_rh_status_contrato.Enumeration, EnumItem<_Enum_rh_status_contrato.Enumeration>>
	{
		public _Enum_rh_status_contrato(){
			this.Add(Enumeration._0_Borrador, new EnumItem<Enumeration>(Enumeration._0_Borrador, "Borrador"));
			this.Add(Enumeration._1_Activo, new EnumItem<Enumeration>(Enumeration._1_Activo, "Activo"));
			this.Add(Enumeration._2_Rescindido, new EnumItem<Enumeration>(Enumeration._2_Rescindido, "Rescindido"));
			this.Add(Enumeration._3_Completado, new EnumItem<Enumeration>(Enumeration._3_Completado, "Completado"));
			this.Add(Enumeration._4_Cancelado, new EnumItem<Enumeration>(Enumeration._4_Cancelado, "Cancelado"));
		}

		/// <summary>
		/// Values 0 to 4 are contiguous. An integer code is read as the member with that value, so
		/// renumbering a member changes which label that code gets.
		/// </summary>
		public enum Enumeration {
			_0_Borrador = 0,
			_1_Activo = 1,
			_2_Rescindido = 2,
			_3_Completado = 3,
			_4_Cancelado = 4,
		}

	}


}
