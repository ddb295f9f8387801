/*
 * Maps the status codes of the nested enum to EnumItem labels. The constructor of each instance
 * fills these entries.
 */
using talnoza.API.DB;

using System.Collections;
using System.Collections.Generic;


namespace serie.e {
	public class _Enum_rh_status_nomina: Enumeration<_Enum_rh_status_nomina.Enumeration>

		, IDictionary<_Enum_rh_status_nomina.Enumeration, EnumItem<_Enum_rh_status_nomina.Enumeration>>
	{
		public _Enum_rh_status_nomina(){
			this.Add(Enumeration._0_Borrador, new EnumItem<Enumeration>(Enumeration._0_Borrador, "Borrador"));
			this.Add(Enumeration._1_En_proceso, new EnumItem<Enumeration>(Enumeration._1_En_proceso, "En proceso"));
			this.Add(Enumeration._2_Procesada, new EnumItem<Enumeration>(Enumeration._2_Procesada, "Procesada"));
			this.Add(Enumeration._3_Cancelada, new EnumItem<Enumeration>(Enumeration._3_Cancelada, "Cancelada"));
			this.Add(Enumeration._99_Error, new EnumItem<Enumeration>(Enumeration._99_Error, "Error"));
		}

		/// <summary>
		/// Values 0 to 3 are followed by 99. Code that loops from 0 to count-1, or checks range
		/// against the highest contiguous value, would miss the last entry.
		/// </summary>
		public enum Enumeration {
			_0_Borrador = 0,
			_1_En_proceso = 1,
			_2_Procesada = 2,
			_3_Cancelada = 3,
			_99_Error = 99,
		}

	}


}
