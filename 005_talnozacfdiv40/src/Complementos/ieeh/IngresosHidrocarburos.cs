/*
 * Root of the hydrocarbon income complement, tagged under the ieeh prefix unlike the gceh elements
 * beside it. Init fixes Version at "1.0", and the contract number follows the pipe and length
 * rule. The operator's consideration is stored with six decimals and the share with three, and a
 * DocumentoRelacionado child is reached through GetChildByType.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class IngresosHidrocarburos : BaseComplemento
    {
        public static string tagName { get { return "ieeh:IngresosHidrocarburos"; } }
        public IngresosHidrocarburos() { Init(); }

        public IngresosHidrocarburos(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
            base.SetAttribute("Version", "1.0");
        }

        public String version
        {
            get { return this.GetAttribute("Version"); }
        }
        public String NumeroContrato
        {
            get { return this.GetAttribute("NumeroContrato"); }
            set
            {
                // Rejects any "|" and any length outside 1 to 50. Null throws
                // ArgumentNullException from Regex.IsMatch.
                if (Regex.IsMatch(value, @"[|]{1,50}") || value.Length < 1 || value.Length > 50)
                {
                    throw new Exception("El valor de Numero Contrato no es válido, debe contener 1 carácter como mínimo, máxmo 50 y no debe contener |");
                }

                this.SetAttribute("NumeroContrato", value);
            }
        }
        public Decimal ContraprestacionPagadaOperador
        {
            get { return this.GetAttribute<Decimal>("ContraprestacionPagadaOperador"); }
            set
            {
                // Rounds half to even to six decimals. The value is non-nullable, so every set
                // writes it.
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?"))
                {
                    throw new Exception("El valor de Contraprestación Pagada Operador no es válido, puede ingresar hasta 18 digitos antes del punto decimal y 6 como máximo despues del punto.");
                }

                this.SetAttribute("ContraprestacionPagadaOperador", Math.Round(value, 6).ToString("0.000000"));
            }
        }
        public Decimal Porcentaje
        {
            get { return this.GetAttribute<Decimal>("Porcentaje"); }
            set
            {
                // The upper bound here is 100 inclusive, so 100 is written as "100.000". Values
                // are checked before rounding, so 0.0009 throws while 0.0015 passes and, rounded
                // half to even, becomes "0.002".
                if (value < Convert.ToDecimal(0.001) || value > Convert.ToDecimal(100.0))
                {
                    throw new Exception("El valor de Porcentaje no es válido, el mínimo aceptado es 0.001 y como máximo 100.000");
                }

                this.SetAttribute("Porcentaje", Math.Round(value, 3).ToString("0.000"));
            }
        }

        DocumentoRelacionado _DocumentoRelacionado;
        public DocumentoRelacionado DocumentoRelacionado { get { return this.GetChildByType(DocumentoRelacionado.tagName, ref _DocumentoRelacionado); } }
    }
}
