/*
 * Maps each code of the nested enum to an EnumItem holding its label. A new instance is filled by
 * its constructor and then serves lookups by enum key.
 */
using talnoza.API.DB;

using System.Collections;
using System.Collections.Generic;


namespace serie.e {
	public class _Enum_rh_nvl_escolaridad: Enumeration<_Enum_rh_nvl_escolaridad.Enumeration>

		, IDictionary<_Enum_rh_nvl_escolaridad.Enumeration, EnumItem<_Enum_rh_nvl_escolaridad.Enumeration>>
	{
		/// <summary>
		/// Adds one entry per enum member, keyed by the member and labelled with its text. A member
		/// added to the enum without a matching line here has no entry.
		/// </summary>
		public _Enum_rh_nvl_escolaridad(){
			this.Add(Enumeration._0_Sin_instrucci_n, new EnumItem<Enumeration>(Enumeration._0_Sin_instrucci_n, "Sin instrucción"));
			this.Add(Enumeration._1_B_sica, new EnumItem<Enumeration>(Enumeration._1_B_sica, "Básica"));
			this.Add(Enumeration._2_Medio_superior, new EnumItem<Enumeration>(Enumeration._2_Medio_superior, "Medio superior"));
			this.Add(Enumeration._3_Licenciatura, new EnumItem<Enumeration>(Enumeration._3_Licenciatura, "Licenciatura"));
			this.Add(Enumeration._4_Maestr_a_o_especialidad, new EnumItem<Enumeration>(Enumeration._4_Maestr_a_o_especialidad, "Maestría o especialidad"));
			this.Add(Enumeration._5_Doctorado, new EnumItem<Enumeration>(Enumeration._5_Doctorado, "Doctorado"));
			this.Add(Enumeration._6_Post_doctorado, new EnumItem<Enumeration>(Enumeration._6_Post_doctorado, "Post-doctorado"));
		}

		/// <summary>
		/// Codes 0 to 6 are contiguous, and each member's numeric prefix matches its value.
		/// </summary>
		public enum Enumeration {
			_0_Sin_instrucci_n = 0,
			_1_B_sica = 1,
			_2_Medio_superior = 2,
			_3_Licenciatura = 3,
			_4_Maestr_a_o_especialidad = 4,
			_5_Doctorado = 5,
			_6_Post_doctorado = 6,
		}

	}


}
