using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    /// <summary>
    /// Its child elements are typed as InformacionAduaneraPartsOComp through the generic base.
    /// </summary>
    public class Parte : ComplexElement<InformacionAduaneraPartsOComp>
    {

        #region tagName
        /// <summary>
        /// Bloque para expresar información de las partes y componentes (conceptos) amparados en el CFDI
        /// </summary>
        public static string tagName
        {
            get
            {
                return "terceros:Parte";
            }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// Bloque para expresar información de las partes y componentes (conceptos) amparados en el CFDI
        /// </summary>
        public Parte()
        {
            Init();
        }

        /// <summary>
        /// Bloque para expresar información de las partes y componentes (conceptos) amparados en el CFDI
        /// </summary>
        public Parte(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        /// <summary>
        /// Bloque para expresar información de las partes y componentes (conceptos) amparados en el CFDI
        /// </summary>
        public override void Init()
        {
            TagName = tagName;
        }

        #endregion Constructores

        #region Propiedades
        /// <summary>
        /// Atributo requerido para amparar la cantidad o volumen de bienes.
        /// </summary>
        public decimal cantidad
        {
            get
            {
                return GetAttribute<decimal>("cantidad", new decimal());
            }
            set
            {
                // Written with the current culture and with no rounding, unlike the money fields.
                SetAttribute("cantidad", value.ToString());
            }
        }
        /// <summary>
        /// Unidad en que se empaca el bien. Si no existe la unidad, deberán proporcionar una que ampare el bien o servicio para las claves genéricas "OTR" u "OTRO", según el catálogo c_ClaveUnidad del SAT.
        /// </summary>
        public string unidad
        {
            get
            {
                return GetAttribute("unidad", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Unidad no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("unidad", value);
            }
        }
        /// <summary>
        /// Información del número de serie o el que se tenga para identificar el bien amparado en el CFDI.
        /// </summary>
        public string noIdentificacion
        {
            get
            {
                return GetAttribute("noIdentificacion", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de No. Identificación no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("noIdentificacion", value);
            }
        }
        /// <summary>
        /// Campo requerido para la descripción detallada del concepto
        /// </summary>
        public string descripcion
        {
            get
            {
                return GetAttribute("descripcion", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Descripción no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("descripcion", value);
            }
        }

        /// <summary>
        /// Campo requerido que especifica el importe unitario ($)
        /// </summary>
        public decimal? valorUnitario
        {
            get
            {
                // Unlike the vehicle-sale Parte, this returns null when the attribute is absent.
                return GetAttribute<decimal?>("valorUnitario", null);
            }
            set
            {
                // Rounded to six places and printed as "0.000000", for example 0.5 becomes
                // "0.500000". A null value is passed on as null.
                SetAttribute("valorUnitario", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null);
            }
        }

        /// <summary>
        /// Campo requerido que especifica el importe total ($)
        /// </summary>
        public decimal? importe
        {
            get
            {
                return GetAttribute<decimal?>("importe", null);
            }
            set
            {
                SetAttribute("importe", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null);
            }
        }
        #endregion Propiedades
    }
}
