/*
 * Wraps one fuel-consumption concept as an element whose values are stored as attribute strings
 * through GetAttribute and SetAttribute. Each setter checks or formats its value before storing
 * it, and each getter reads the attribute back, converted to DateTime or Decimal where the
 * property is typed. Both constructors call Init after any base construction, so the tag name is
 * set last. A setter that rejects a value throws a plain Exception with a Spanish message before
 * SetAttribute, so the stored attribute stays as it was. The Determinados child is reached through
 * GetChildByType with a backing field passed by reference.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.consumodecombustibles11
{
    public class ConceptoConsumoDeCombustibles : Element
    {
        public ConceptoConsumoDeCombustibles() { Init(); }
        public static string tagName { get { return "consumodecombustibles11:ConceptoConsumoDeCombustibles"; } }

        public ConceptoConsumoDeCombustibles(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String identificador
        {
            get { return this.GetAttribute("identificador"); }
            set
            {
                // Any string of one or more characters passes. A null value makes value.Length
                // throw NullReferenceException before the custom message is reached.
                if (value.Length < 1)
                {
                    throw new Exception("El valor de Identificador no es válido, debe contener al menos 1 carácter");
                }

                this.SetAttribute("identificador", value); 
            }
        }
        public DateTime fecha
        {
            get { return this.GetAttribute<DateTime>("fecha"); }
            // No offset or zone designator is written, so the DateTime's Kind is not kept in the
            // attribute.
            set { this.SetAttribute("fecha", value.ToString("yyyy-MM-ddTHH:mm:ss")); }
        }
        public String rfc
        {
            get { return this.GetAttribute("rfc"); }
            set
            {
                // The "&amp;" inside the character class lets the letters a, m, p and ";" through
                // as well as "&". There is no length check, and the pattern is unanchored.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[A-Z&amp;Ñ]{3,4}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[A-Z0-9]{2}[0-9A]"))
                {
                    throw new Exception("El valor de Rfc no es válido, debe contener un rfc válido. ejemplo: XAXX010101000");
                }

                this.SetAttribute("rfc", value);
            }
        }
        public String claveEstacion
        {
            get { return this.GetAttribute("claveEstacion"); }
            set
            {
                // Both bounds are inclusive: lengths 1 through 10 pass, and an 11-character key
                // throws. Null throws NullReferenceException from value.Length.
                if (value.Length < 1 || value.Length > 10)
                {
                    throw new Exception("El valor de clave Estación no es válido, debe contener al menos 1 carácter como mínimo y máximo 10");
                }

                this.SetAttribute("claveEstacion", value);
            }
        }
        public String tipoCombustible
        {
            get { return this.GetAttribute("tipoCombustible"); }
            set
            {
                // Only the exact one-character strings "1" to "5" pass. "01", " 1" and null all
                // throw.
                if (value != "1" && value != "2" && value != "3" && value != "4" && value != "5")
                {
                    throw new Exception("El valor de tipo Combustible no es válido, se esperaba: 1, 2, ...5");
                }

                this.SetAttribute("tipoCombustible", value);
            }
        }
        public Decimal cantidad
        {
            get { return this.GetAttribute<Decimal>("cantidad"); }
            set 
            {
                // Allows an optional "." followed by one to three digits in the invariant form; with a
                // comma decimal separator the "." wildcard still matches. The value must be at
                // least 0.001.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,14}(.([0-9]{1,3}))?") || value < Convert.ToDecimal(0.001))
                {
                    throw new Exception("El valor de Cantidad no es válido, debe contener ser mayor o igual a 0.001, puede contener hasta 14 cifras antes del punto decimal y 3 despues del punto");
                }

                // The value is stored with plain ToString and no rounding, so the decimal's own
                // scale shows: 5.10m writes "5.10" and 5.1m writes "5.1".
                this.SetAttribute("cantidad", value.ToString()); 
            }
        }
        public String nombreCombustible
        {
            get { return this.GetAttribute("nombreCombustible"); }
            set
            {
                // The range is 1 to 300 characters inclusive. Null throws NullReferenceException
                // from value.Length instead of the custom message.
                if (value.Length < 1 || value.Length > 300)
                {
                    throw new Exception("El valor de Nombre Combustible no es válido, debe contener al menos 1 carácter como mínimo y máximo 300");
                }

                this.SetAttribute("nombreCombustible", value);
            }
        }
        public String folioOperacion
        {
            get { return this.GetAttribute("folioOperacion"); }
            set
            {
                if (value.Length < 1)
                {
                    throw new Exception("El valor de Folio Operación no es válido, debe contener al menos 1 carácter");
                }

                this.SetAttribute("folioOperacion", value);
            }
        }
        public Decimal valorUnitario
        {
            get { return this.GetAttribute<Decimal>("valorUnitario"); }
            // Rounds half away from zero, so 2.345 becomes "2.35"; the "0" format turns 0.5 into
            // "0.50".
            set { this.SetAttribute("valorUnitario", Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString("0.00")); }
        }
        /// <summary>
        /// Uses the same two-decimal, half-away-from-zero formatting as valorUnitario. Neither
        /// setter checks range, so negative amounts are stored as given.
        /// </summary>
        public Decimal importe 
        { 
            get { return this.GetAttribute<Decimal>("importe"); }
            set { this.SetAttribute("importe", Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString("0.00")); }
        }
        
        /// <summary>
        /// Backing field for the Determinados child. It is passed by reference so GetChildByType
        /// can fill it, and it is not assigned anywhere else in this class.
        /// </summary>
        Determinados _Determinados;
        public Determinados Determinados { get { return this.GetChildByType(Determinados.tagName, ref _Determinados); } } 
    }
}
