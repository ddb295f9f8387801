using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.spei
{
    /// <summary>Constructs.</summary>
    public class Ordenante : Element
    {
        /// <summary> Tag name complete: spei:Ordenante. </summary>
        new public static string tagName { get { return "spei:Ordenante"; } }
        /// <summary> Constructs a new empty element with a tagName: spei:Ordenante. </summary>
        public Ordenante() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public Ordenante(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: spei:Ordenante. </summary>
        public override void Init()
        {
            // Init only sets the tag, keeping dictionary-loaded attributes.
            TagName = tagName;
        }
//***** Attributes **************************
        /// <summary> Atributo requerido para seleccionar el nombre del banco que envía. </summary>
        public string BancoEmisor
        {
            get
            {
                return GetAttribute(@"BancoEmisor");
            }
            set
            {
                if (value.Length < 1 || value.Length > 40)
                {
                    throw new System.Exception(@"El valor de Banco Emisor no es válido, la longitud máxima permitida es de 40 caracteres y mínima de 1");
                }
                SetAttribute("BancoEmisor", value);
            }
        }

        /// <summary> Atributo requerido para capturar el nombre del ordenante. Este atributo requiere una
        /// longitud máxima de 40. </summary>
        public string Nombre
        {
            get
            {
                return GetAttribute(@"Nombre");
            }
            set
            {
				// Only the maximum length of 40 is checked, so an empty name passes even though
				// the attribute is required.
				if ( value.Length > 40 )
				{
					throw new System.Exception(@"El valor de Nombre no es válido, la longitud máxima permitida es de 40 caracteres");
				}
                SetAttribute("Nombre", value);
            }
        }

        /// <summary> Atributo requerido para indicar el tipo de cuenta del ordenante que debe estar compuesta
        /// de exactamente dos caráteres numéricos. </summary>
        public decimal TipoCuenta
        {
            get
            {
                return GetAttribute<decimal>(@"TipoCuenta");
            }
            set
            {
                // The printed value is padded with leading zeros to two digits; values with decimals
                // throw. In practice this accepts 0 to 99.
                string digitos = value.ToString().PadLeft(2, '0');
                if(!System.Text.RegularExpressions.Regex.IsMatch(digitos, @"^[0-9]{2}$"))
                {
                    throw new System.Exception(@"El valor de Tipo Cuenta no es válido, debe contener únicamente 2 caracteres numéricos");
                }
                SetAttribute("TipoCuenta", digitos);
            }
        }

        /// <summary> Atributo requerido para registrar el número de cuenta del ordenante que debe estar compuesta
        /// de exactamente veinte caracteres numéricos. </summary>
        public decimal Cuenta
        {
            get
            {
                return GetAttribute<decimal>(@"Cuenta");
            }
            set
            {
                // Exactly 20 printed digits are required. Leading zeros lost in a decimal are
                // restored by padding.
                string digitos = value.ToString().PadLeft(20, '0');
                if(!System.Text.RegularExpressions.Regex.IsMatch(digitos, @"^[0-9]{20}$"))
                {
                    throw new System.Exception(@"El valor de Cuenta no es válido, debe contener únicamente 20 caracteres numéricos");
                }
                SetAttribute("Cuenta", digitos);
            }
        }

        /// <summary> Atributo requerido para registrar el número RFC del ordenante. Este atributo requiere una longitud de
        /// carácteres mínima de 2 y máxima de 18. </summary>
        public string RFC
        {
            get
            {
                return GetAttribute(@"RFC");
            }
            set
            {
                // RFC is checked only by length, from 2 to 18 characters.
                if (value.Length < 2 || value.Length > 18)
                {
                    throw new System.Exception(@"El valor de RFC no es válido, la longitud máxima permitida es de 18 caracteres y mínima de 2");
                }
                SetAttribute("RFC", value);
            }
        }
    }
}
