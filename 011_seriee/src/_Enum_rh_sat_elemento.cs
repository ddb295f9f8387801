/*
 * Maps each code of the nested enum to an EnumItem holding its label. The constructor of each
 * instance fills these entries.
 */
using talnoza.API.DB;

using System.Collections;
using System.Collections.Generic;


namespace serie.e {
	public class _Enum_rh_sat_elemento: Enumeration<_Enum_rh_sat_elemento.Enumeration>

		, IDictionary<_Enum_rh_sat_elemento.Enumeration, EnumItem<_Enum_rh_sat_elemento.Enumeration>>
	{
		public _Enum_rh_sat_elemento(){
			this.Add(Enumeration._0_Percepciones, new EnumItem<Enumeration>(Enumeration._0_Percepciones, "Percepciones"));
			this.Add(Enumeration._1_Deducciones, new EnumItem<Enumeration>(Enumeration._1_Deducciones, "Deducciones"));
			this.Add(Enumeration._2_Otros_pagos, new EnumItem<Enumeration>(Enumeration._2_Otros_pagos, "Otros pagos"));
			this.Add(Enumeration._3_Incapacidades, new EnumItem<Enumeration>(Enumeration._3_Incapacidades, "Incapacidades"));
			this.Add(Enumeration._99_No_fiscal, new EnumItem<Enumeration>(Enumeration._99_No_fiscal, "No fiscal"));
		}

		/// <summary>
		/// Codes are 0 to 3 plus 99, so they can't be used as array indexes. Casting an integer
		/// such as 4 gives an enum value that has no entry here.
		/// </summary>
		public enum Enumeration {
			_0_Percepciones = 0,
			_1_Deducciones = 1,
			_2_Otros_pagos = 2,
			_3_Incapacidades = 3,
			_99_No_fiscal = 99,
		}

	}


}
