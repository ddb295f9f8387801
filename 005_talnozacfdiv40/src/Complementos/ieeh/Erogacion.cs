/*
 * Models one expense of the hydrocarbon expenses complement. The expense type is limited to three
 * fixed words, and the amount and share are rounded to six and three decimals. The related
 * document, the activities and the cost centers are reached as child elements through
 * GetChildByType, with backing fields passed by reference.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class Erogacion : Element
    {
        public Erogacion() { Init(); }
        public static string tagName { get { return "gceh:Erogacion"; } }

        public Erogacion(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String TipoErogacion
        {
            get { return this.GetAttribute("TipoErogacion"); }
            set
            {
                // The match is case- and accent-sensitive, so "Inversion" without the accent
                // throws.
                if (value != "Costo" && value != "Gasto" && value != "Inversión")
                {
                    throw new Exception("El valor de Tipo Erogación no es válido, se esperaba: Costo, Gasto ó Inversión");
                }

                this.SetAttribute("TipoErogacion", value); 
            }
        }
        public Decimal MontocuErogacion
        {
            get { return this.GetAttribute<Decimal>("MontocuErogacion"); }
            set
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?"))
                {
                    throw new Exception("El valor de Monto Cu. Erogación no es válido, puede ingresar hasta 18 digitos antes del punto decimal y 6 como máximo despues del punto.");
                }

                // Rounds half to even to six decimals, so 2.0000005 writes "2.000000".
                this.SetAttribute("MontocuErogacion", Math.Round(value, 6).ToString("0.000000")); 
            }
        }
        public Decimal Porcentaje
        {
            get { return this.GetAttribute<Decimal>("Porcentaje"); }
            set
            {
                // Bounds are checked before rounding, so 99.9994 passes and is written as "99.999"
                // while 99.9995 throws. 0.001 and 99.999 themselves pass.
                if (value < Convert.ToDecimal(0.001) || value > Convert.ToDecimal(99.999))
                {
                    throw new Exception("El valor de Porcentaje no es válido, el mínimo aceptado es 00.001 y como máximo 99.999");
                }

                // Three decimals, for example 12.5 becomes "12.500"; values below 1 keep the
                // leading zero, 0.25 becomes "0.250".
                this.SetAttribute("Porcentaje", Math.Round(value, 3).ToString("0.000")); 
            }
        }

        DocumentoRelacionadoGastosConsorcio _DocumentoRelacionadoGastosConsorcio;
        public DocumentoRelacionadoGastosConsorcio DocumentoRelacionadoGastosConsorcio { get { return this.GetChildByType(DocumentoRelacionadoGastosConsorcio.tagName, ref _DocumentoRelacionadoGastosConsorcio); } }
        
        Actividades _Actividades;
        public Actividades Actividades { get { return this.GetChildByType(Actividades.tagName, ref _Actividades); } }

        CentroCostos _CentroCostos;
        public CentroCostos CentroCostos { get { return this.GetChildByType(CentroCostos.tagName, ref _CentroCostos); } }
    }
}
