/*
 * Pairs each housing-type value with a readable label by filling the base enumeration collection
 * once, in the constructor, so code can look up the text for a stored value.
 */
namespace serie.e
{
    public class _Enum_rh_tipo_vivienda : talnoza.API.DB.Enumeration<_Enum_rh_tipo_vivienda.Enumeration>
    {
        /// <summary>
        /// Values are fixed at 0 through 4, with 0 meaning unknown and also the default of the enum
        /// type.
        /// </summary>
        public enum Enumeration { 
            _0_Desconocido = 0,
            _1_Vivienda_propia = 1,
            _2_Vivienda_rentada = 2,
            _3_Vivienda_familiar = 3,
            _4_Vivienda_prestada = 4,
        };
        /// <summary>
        /// Each Add keys the item by its own enum value, so a new member needs its own line here to
        /// be registered.
        /// </summary>
        public _Enum_rh_tipo_vivienda(): base()
        {
            this.Add(_Enum_rh_tipo_vivienda.Enumeration._0_Desconocido, new talnoza.API.DB.EnumItem<_Enum_rh_tipo_vivienda.Enumeration>(_Enum_rh_tipo_vivienda.Enumeration._0_Desconocido, "Desconocido"));
            this.Add(_Enum_rh_tipo_vivienda.Enumeration._1_Vivienda_propia, new talnoza.API.DB.EnumItem<_Enum_rh_tipo_vivienda.Enumeration>(_Enum_rh_tipo_vivienda.Enumeration._1_Vivienda_propia, "Vivienda propia"));
            this.Add(_Enum_rh_tipo_vivienda.Enumeration._2_Vivienda_rentada, new talnoza.API.DB.EnumItem<_Enum_rh_tipo_vivienda.Enumeration>(_Enum_rh_tipo_vivienda.Enumeration._2_Vivienda_rentada, "Vivienda rentada"));
            this.Add(_Enum_rh_tipo_vivienda.Enumeration._3_Vivienda_familiar, new talnoza.API.DB.EnumItem<_Enum_rh_tipo_vivienda.Enumeration>(_Enum_rh_tipo_vivienda.Enumeration._3_Vivienda_familiar, "Vivienda familiar"));
            this.Add(_Enum_rh_tipo_vivienda.Enumeration._4_Vivienda_prestada, new talnoza.API.DB.EnumItem<_Enum_rh_tipo_vivienda.Enumeration>(_Enum_rh_tipo_vivienda.Enumeration._4_Vivienda_prestada, "Vivienda prestada"));
        }
    };
}
