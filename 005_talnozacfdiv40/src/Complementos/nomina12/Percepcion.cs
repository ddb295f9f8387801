using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Devkron.Serialize;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Represents one payroll perception line as a nomina12:Percepcion element, typed as a
    /// ComplexElement of HorasExtra. It stores the perception type, key, concept and the taxed and
    /// exempt amounts as attributes. It also exposes AccionesOTitulos and HorasExtra children
    /// through GetChildByType, using a private backing field per child. Init is called from both
    /// constructors to set the tag name. Setters throw an Exception with a Spanish message when a
    /// value fails its check.
    /// </summary>
    public class Percepcion : ComplexElement<HorasExtra>
    {
        public static string tagName { get { return "nomina12:Percepcion"; } }

        public Percepcion()
        {
            Init();
        }

        public Percepcion(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        public string TipoPercepcion
        {
            get
            {
                return GetAttribute<string>("TipoPercepcion");
            }
            set
            {
                // The perception type is written as given, with no check, unlike the other string
                // setters in this class.
                SetAttribute("TipoPercepcion", value);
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
                // Any pipe in the key rejects it, as does a length outside 3 to 15. For example,
                // "001" passes and "01" throws.
                if (Regex.IsMatch(value, @"[|]") || value.Length < 3 || value.Length > 15)
                    throw new Exception("El valor de Clave no es válido, se esperaba un mínimo de 3 caracteres, máximo 15 y no debe contener |");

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
                // Any pipe rejects the concept, and its length must be between 1 and 100
                // characters.
                if (Regex.IsMatch(value, @"[|]{1,100}") || value.Length < 1 || value.Length > 100)
                    throw new Exception("El valor de Concepto no es válido, se esperaba un mínimo de 1 carácter, máximo 100 y no debe contener |");

                SetAttribute("Concepto", value);
            }
        }

        // number
        public decimal ImporteGravado
        {
            get
            {
                return GetAttribute("ImporteGravado", new decimal());
            }
            set
            {
                // This compares the decimal's text form with the empty string before the pattern
                // check runs.
                if (value.ToString() == "")
                    throw new Exception("El valor de Importe grabado es requerido");

                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Importe Gravado no contiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // The amount is rounded half-to-even to two places and always written with two
                // decimals, so 1234.5m becomes "1234.50".
                SetAttribute("ImporteGravado", Math.Round(value, 2).ToString("0.00"));
            }
        }

        // number
        public decimal ImporteExento
        {
            get
            {
                return GetAttribute("ImporteExento", new decimal());
            }
            set
            {
                if (value.ToString() == "")
                    throw new Exception("El valor de importe exento es requerido");

                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Importe Exento no contiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // This uses the same two-decimal normalisation as ImporteGravado. For example, 0m
                // is written as "0.00".
                SetAttribute("ImporteExento", Math.Round(value, 2).ToString("0.00"));
            }
        }

        private AccionesOTitulos _AccionesOTitulos;
        public AccionesOTitulos AccionesOTitulos
        {
            get
            {
                return GetChildByType(AccionesOTitulos.tagName, ref _AccionesOTitulos);
            }
        }

        private HorasExtra _HorasExtra;
        public HorasExtra HorasExtra
        {
            get
            {
                // The child is looked up by HorasExtra's static tag name, and the backing field is
                // passed by reference so the lookup can fill it.
                return GetChildByType(HorasExtra.tagName, ref _HorasExtra);
            }
        }
    }
}
