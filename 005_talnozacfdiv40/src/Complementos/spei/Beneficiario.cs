using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.spei
{
    /// <summary>Constructs.</summary>
    public class Beneficiario : Element
    {
        /// <summary> Tag name complete: spei:Beneficiario. </summary>
        new public static string tagName { get { return "spei:Beneficiario"; } }
        /// <summary> Constructs a new empty element with a tagName: spei:Beneficiario. </summary>
        public Beneficiario() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public Beneficiario(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: spei:Beneficiario. </summary>
        public override void Init()
        {
            // Only the tag name is set, and loaded attributes stay untouched.
            TagName = tagName;
        }
//***** Attributes **************************
        /// <summary> Atributo requerido para seleccionar el nombre del banco del beneficiario. </summary>
        public string BancoReceptor
        {
            get
            {
                return GetAttribute(@"BancoReceptor");
            }
            set
            {
                if (value.Length < 1 || value.Length > 40)
                {
                    throw new System.Exception(@"El valor de BancoReceptor no es válido, la longitud máxima permitida es de 40 caracteres y mínima de 1");
                }
                SetAttribute("BancoReceptor", value);
            }
        }

        /// <summary> Atributo condicional para capturar el nombre del beneficiario. </summary>
        public string Nombre
        {
            get
            {
                return GetAttribute(@"Nombre");
            }
            set
            {
				// Only a maximum is enforced, so an empty name is accepted.
				if ( value.Length > 40 )
				{
					throw new System.Exception(@"El valor de Nombre no es válido, la longitud máxima permitida es de 40 caracteres");
				}
                SetAttribute("Nombre", value);
            }
        }

        /// <summary> Atributo requerido para indicar el tipo de cuenta del beneficiario. Esta debe estar compuesta
        /// de exactamente dos caráteres numéricos. </summary>
        public decimal TipoCuenta
        {
            get
            {
                return GetAttribute<decimal>(@"TipoCuenta");
            }
            set
            {
                // The printed value is padded with leading zeros to two digits, so 5 yields "05";
                // values with decimals throw.
                string digitos = value.ToString().PadLeft(2, '0');
                if(!System.Text.RegularExpressions.Regex.IsMatch(digitos, @"^[0-9]{2}$"))
                {
                    throw new System.Exception(@"El valor de Tipo Cuenta no es válido, debe contener únicamente 2 caracteres numéricos");
                }
                SetAttribute("TipoCuenta", digitos);
            }
        }

        /// <summary> Atributo requerido para capturar el número de cuenta del beneficiario. Esta debe estar compuesta
        /// de exactamente veinte caracteres numéricos. </summary>
        public decimal Cuenta
        {
            get
            {
                return GetAttribute<decimal>(@"Cuenta");
            }
            set
            {
                // The printed value is padded with leading zeros to 20 digits; values with decimals
                // or more than 20 digits fail. decimal can hold up to about 7.9e28, which is
                // enough for 20 digits.
                string digitos = value.ToString().PadLeft(20, '0');
                if(!System.Text.RegularExpressions.Regex.IsMatch(digitos, @"^[0-9]{20}$"))
                {
                    throw new System.Exception(@"El valor de Cuenta no es válido, debe contener únicamente 20 caracteres numéricos");
                }
                SetAttribute("Cuenta", digitos);
            }
        }

        /// <summary> Atributo condicional para capturar el RFC del beneficiario. Este atributo requiere una longitud de
        /// carácteres mínima de 2 y máxima de 18. </summary>
        public string RFC
        {
            get
            {
                return GetAttribute(@"RFC");
            }
            set
            {
                // Length 2 to 18 is the only check here. No RFC pattern is applied.
                if (value.Length < 2 || value.Length > 18)
                {
                    throw new System.Exception(@"El valor de RFC no es válido, la longitud máxima permitida es de 18 caracteres y mínima de 2");
                }
                SetAttribute("RFC", value);
            }
        }

        /// <summary> Atributo condicional para especificar el concepto u objetivo de la operación con una
        /// longitud máxima de 40. </summary>
        public string Concepto
        {
            get
            {
                return GetAttribute(@"Concepto");
            }
            set
            {
				// The maximum is 40 and there is no minimum, so "" is stored.
				if ( value.Length > 40 )
				{
					throw new System.Exception(@"El valor de Concepto no es válido, la longitud máxima permitida es de 40 caracteres");
				}
                SetAttribute("Concepto", value);
            }
        }

        /// <summary> Atributo condicional para capturar el monto de IVA para el beneficiario. No es posible
        /// ingresar un valor inferior a 1 y superior a 9,999,999,999,999,999.99. </summary>
        public decimal IVA
        {
            get
            {
                return GetAttribute<decimal>(@"IVA");
            }
            set
            {
                // The cast to double is used only for the upper bound. The comparison is strict,
                // so exactly 1e16 passes. The check runs on the unrounded value.
                if(value < 1 || (double)value > 10000000000000000.00)
                {
                    throw new System.Exception(@"El valor de IVA no es válido, debe ser mayor a 0 e igual o menor a 9,999,999,999,999,999.99");
                }
                SetAttribute("IVA", Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString(@"0.00"));
            }
        }

        /// <summary> Atributo requerido para indicar el monto que percibirá el beneficiario. No es posible
        /// ingresar un valor inferior a 1. </summary>
        public decimal MontoPago
        {
            get
            {
                return GetAttribute<decimal>(@"MontoPago");
            }
            set
            {
                // The minimum of 1 applies before rounding. There is no upper bound, and "0.00"
                // gives, for example, 1234.5 as "1234.50".
                if(value < 1)
                {
                    throw new System.Exception(@"El valor de Monto Pago no es válido, el mínimo permitido es 1");
                }
                SetAttribute("MontoPago", Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString(@"0.00"));
            }
        }

    }
}
