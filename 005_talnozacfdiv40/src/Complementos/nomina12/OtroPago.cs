using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Devkron.Serialize;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Represents one other-payment entry as a nomina12:OtroPago element. It carries a type code,
    /// key, concept and amount, and has optional SubsidioAlEmpleo and CompensacionSaldosAFavor
    /// children. Setters reject invalid input with an Exception before writing a string attribute
    /// through the Element base. Child getters hand a private backing field by reference to
    /// GetChildByType with the child's static tagName. Init, run from both constructors, sets the
    /// tag name.
    /// </summary>
    public class OtroPago : Element
    {
        public static string tagName { get { return "nomina12:OtroPago"; } }

        public OtroPago()
        {
            Init();
        }

        public OtroPago(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        public string TipoOtroPago
        {
            get
            {
                return GetAttribute<string>("TipoOtroPago");
            }
            set
            {
                // The accepted codes are 001 through 009 and 999 as exact strings. So "1", "010"
                // and null all throw.
                if (!(value == "001" || value == "002" || value == "003" || value == "004" || value == "005" ||
                    value == "006" || value == "007" || value == "008" || value == "009" || value == "999"))
                    throw new Exception("El valor de Tipo Otro Pago no es válido, se esperaba: 001, 002, ...009 ó 999");

                SetAttribute("TipoOtroPago", value);
            }
        }

        public string Clave
        {
            get
            {
                return GetAttribute<string>("Clave");
            }
            set
            {
                // A pipe anywhere rejects the value, as does a length outside 3 to 15. A null
                // value makes Regex.IsMatch throw ArgumentNullException before the length is
                // checked.
                if (Regex.IsMatch(value, @"[|]") || value.Length < 3 || value.Length > 15)
                    throw new Exception("El valor de Clave no es válido, debe contener 3 caracteres como mínimo, máximo 15 y no debe contener |");

                SetAttribute("Clave", value);
            }
        }

        public string Concepto
        {
            get
            {
                return GetAttribute<string>("Concepto");
            }
            set
            {
                // A single pipe already matches the {1,100} quantifier, so any pipe is rejected.
                // The length must be 1 to 100, which means the empty string also fails.
                if (Regex.IsMatch(value, @"[|]{1,100}") || value.Length < 1 || value.Length > 100)
                    throw new Exception("El valor de Concepto no es válido, debe contener 1 carácter como mínimo, máximo 100 y no debe contener |");

                SetAttribute("Concepto", value);
            }
        }

        public decimal Importe
        {
            get
            {
                return GetAttribute("Importe", new decimal());
            }
            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Importe no contiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // The amount is rounded half-to-even to two places and padded, so 0.005m becomes
                // "0.00" and 3m becomes "3.00".
                SetAttribute("Importe", Math.Round(value, 2).ToString("0.00"));
            }
        }

        private SubsidioAlEmpleo _SubsidioAlEmpleo;
        public SubsidioAlEmpleo SubsidioAlEmpleo
        {
            get
            {
                // The child is looked up by its static tag name, and the backing field is passed
                // by reference so the lookup can fill it.
                return GetChildByType(SubsidioAlEmpleo.tagName, ref _SubsidioAlEmpleo);
            }
        }

        private CompensacionSaldosAFavor _CompensacionSaldosAFavor;
        public CompensacionSaldosAFavor CompensacionSaldosAFavor
        {
            get
            {
                return GetChildByType(CompensacionSaldosAFavor.tagName, ref _CompensacionSaldosAFavor);
            }
        }
    }
}
