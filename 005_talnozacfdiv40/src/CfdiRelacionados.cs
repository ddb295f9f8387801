/*
 * Lists CfdiRelacionado items under a cfdi:CfdiRelacionados node, which also carries the validated
 * TipoRelacion attribute.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class CfdiRelacionados : ComplexElement<CfdiRelacionado>
    {
        public static string tagName { get { return "cfdi:CfdiRelacionados"; } }
        public CfdiRelacionados()
        {
            Init();
        }

        public CfdiRelacionados(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        #region TipoRelacion
        public string TipoRelacion
        {
            get { return GetAttribute("TipoRelacion", null); }
            set
            {
                // Accepts only the two-digit strings 01 through 09; "1", "10" and null all throw,
                // leaving the previous value in place.
                if (value != "01" && value != "02" && value != "03" && value != "04" && value != "05" && value != "06" && value != "07" && value != "08" && value != "09")
                {
                    throw new System.Exception("El valor de Tipo Relación no es válido, debe ser alguno de los siguientes:01, 02, ...09");
                }
                SetAttribute("TipoRelacion", value);
            }
        }
        #endregion
    }
}
