/*
 * Builds a lookup from each value of the nested enum to an EnumItem carrying its display label, so
 * code can go from an integer code to a readable name. Each instance fills its entries in its
 * constructor.
 */
using talnoza.API.DB;

using System.Collections;
using System.Collections.Generic;


namespace serie.e {
	public class _Enum_rh_edo_civil: Enumeration<_Enum_rh_edo_civil.Enumeration>

		, IDictionary<_Enum_rh_edo_civil.Enumeration, EnumItem<_Enum_rh_edo_civil.Enumeration>>
	{
		public _Enum_rh_edo_civil(){
			this.Add(Enumeration._0_Desconocido, new EnumItem<Enumeration>(Enumeration._0_Desconocido, "Desconocido"));
			this.Add(Enumeration._1_Soltero, new EnumItem<Enumeration>(Enumeration._1_Soltero, "Soltero"));
			this.Add(Enumeration._2_Casado, new EnumItem<Enumeration>(Enumeration._2_Casado, "Casado"));
			this.Add(Enumeration._3_Divorciado, new EnumItem<Enumeration>(Enumeration._3_Divorciado, "Divorciado"));
			this.Add(Enumeration._4_Uni_n_Libre, new EnumItem<Enumeration>(Enumeration._4_Uni_n_Libre, "Unión Libre"));
			this.Add(Enumeration._5_Viudo, new EnumItem<Enumeration>(Enumeration._5_Viudo, "Viudo"));
		}

		/// <summary>
		/// Values run from 0 to 5 with no gaps, and the numeric prefix of each member name matches
		/// its value.
		/// </summary>
		public enum Enumeration {
			_0_Desconocido = 0,
			_1_Soltero = 1,
			_2_Casado = 2,
			_3_Divorciado = 3,
			_4_Uni_n_Libre = 4,
			_5_Viudo = 5,
		}

	}


}
