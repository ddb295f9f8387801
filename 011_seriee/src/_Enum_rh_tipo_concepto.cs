/*
 * Maps each of the four codes in the nested enum to an EnumItem holding its label, and the
 * constructor adds every entry.
 */
using talnoza.API.DB;

using System.Collections;
using System.Collections.Generic;


namespace serie.e {
	public class _Enum_rh_tipo_concepto: Enumeration<_Enum_rh_tipo_concepto.Enumeration>

		, IDictionary<_Enum_rh_tipo_concepto.Enumeration, EnumItem<_Enum_rh_tipo_concepto.Enumeration>>
	{
		public _Enum_rh_tipo_concepto(){
			this.Add(Enumeration._0_Percepci_n, new EnumItem<Enumeration>(Enumeration._0_Percepci_n, "Percepción"));
			this.Add(Enumeration._1_Deducci_n, new EnumItem<Enumeration>(Enumeration._1_Deducci_n, "Deducción"));
			this.Add(Enumeration._2_Obligaci_n, new EnumItem<Enumeration>(Enumeration._2_Obligaci_n, "Obligación"));
			this.Add(Enumeration._3_Indicador, new EnumItem<Enumeration>(Enumeration._3_Indicador, "Indicador"));
		}

		/// <summary>
		/// Codes 0 to 3 are contiguous, and each member's numeric prefix matches its value.
		/// </summary>
		public enum Enumeration {
			_0_Percepci_n = 0,
			_1_Deducci_n = 1,
			_2_Obligaci_n = 2,
			_3_Indicador = 3,
		}

	}


}
