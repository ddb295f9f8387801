using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.ventavehiculos
{
	public class Parte : Element
	{
		#region tagName

		/// <summary>Bloque para expresar información sobre partes y equipo (conceptos) amparados en el CFDI</summary>
		public static string tagName
		{
			get
			{
				return "ventavehiculos:Parte";
			}
		}

		#endregion tagName

		#region Constructores

		/// <summary>Bloque para expresar información sobre partes y equipo (conceptos) amparados en el CFDI</summary>
		public Parte()
		{
			Init();
		}

		/// <summary>Bloque para expresar información sobre partes y equipo (conceptos) amparados en el CFDI</summary>
		public Parte(IDictionary<string, object> element) : base(element)
		{
			Init();
		}

		#endregion Constructores

		#region Init

		/// <summary>Inicializa el elemento</summary>
		public override void Init()
		{
			TagName = tagName;
		}

		#endregion Init

		#region Propiedades

		/// <summary>Cantidad del bien</summary>
		public decimal cantidad
		{
			get
			{
				return GetAttribute<decimal>("cantidad", new decimal());
			}
			set
			{
				// A decimal always has a non-empty text form, so this check never throws.
				if (value.ToString() == "")
				{
					throw new System.Exception("La Cantidad es requerido");
				}

				// Written with the current culture, so on a culture using a comma separator 1.5 is
				// stored as "1,5".
				SetAttribute("cantidad", value.ToString());
			}
		}

		/// <summary>Unidad en que se empaca el bien. Si no existe la unidad, deberán proporcionar una que ampare el bien o servicio para las claves genéricas "OTR" u "OTRO", según el catálogo c_ClaveUnidad del SAT</summary>
		public string unidad
		{
			get
			{
				return GetAttribute("unidad", null);
			}
			set
			{
				SetAttribute("unidad", value);
			}
		}

		/// <summary>Información del número de serie o el que se tenga para identificar el bien</summary>
		public string noIdentificacion
		{
			get
			{
				return GetAttribute("noIdentificacion", null);
			}
			set
			{
				SetAttribute("noIdentificacion", value);
			}
		}

		/// <summary>Campo requerido para la descripción detallada de la refacción o equipo</summary>
		public string descripcion
		{
			get
			{
				return GetAttribute("descripcion", null);
			}
			set
			{
				SetAttribute("descripcion", value);
			}
		}

		/// <summary>Campo requerido que especifica el importe unitario ($)</summary>
		public decimal? valorUnitario
        {
			get
            {
				// When the attribute is absent this returns zero, not null, even though the
				// property type is nullable.
				return GetAttribute<decimal>("valorUnitario", new decimal());
            }
			set
            {
				// Rounds to six places and always prints six decimals: 12.3456789 becomes
				// "12.345679". A leading zero is kept, so 0.5 becomes "0.500000". A null
				// value is passed on as null.
				SetAttribute("valorUnitario", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null);
            }
        }

		/// <summary>Campo requerido del importe total ($)</summary>
		public decimal? importe
		{
			get
			{
				return GetAttribute<decimal>("importe", new decimal());
			}
			set
			{
				// Same rounding and format as valorUnitario: 100 becomes "100.000000".
				SetAttribute("importe", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null);
			}
		}

        #endregion Propiedades

        #region Elementos

        private InformacionAduanera _InformacionAduanera;
        /// <summary>Información aduanera de los vehículos</summary>
        public InformacionAduanera InformacionAduanera
        {
            get
            {
                // The child is looked up by tag name and the result is held in the backing field
                // between calls.
                return GetChildByType(InformacionAduanera.tagName, ref _InformacionAduanera);
            }
        }
        #endregion Elementos
    }
}
