using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.valesdedespensa
{
    /// <summary>Constructs.</summary>
    public class Concepto : Element
    {
        /// <summary> Tag name complete: valesdedespensa:Concepto. </summary>
        new public static string tagName { get { return "valesdedespensa:Concepto"; } }
        /// <summary> Constructs a new empty element with a tagName: valesdedespensa:Concepto. </summary>
        public Concepto() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public Concepto(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: valesdedespensa:Concepto. </summary>
        public override void Init()
        {
            // Init only sets the tag, so attributes loaded through the dictionary constructor are
            // kept.
            TagName = tagName;
        }
//***** Attributes **************************
        /// <summary> Atributo requerido para expresar el identificador único para la generación del vale. El complementario
        /// de monederos electrónicos requiere que este atributo tenga un mínimo de una longitud de caracteres y un máximo
        /// de 20. </summary>
        public string identificador
        {
            get
            {
                return GetAttribute(@"identificador");
            }
            set
            {
                if (value.Length < 1 || value.Length > 20 )
                {
                    throw new System.Exception(@"El valor de Identificador no es válido, la longitud máxima permitida es de 20 caracteres y mínima de 1");
                }
                SetAttribute("identificador", value);
            }
        }

        /// <summary> Atributo requerido para expresar la fecha de generación del vale. Se expresa en la forma aaaa-mm-ddThh:mm:ss 
        /// de acuerdo con la especificación ISO 8601. </summary>
        public System.DateTime fecha
        {
            get
            {
                return GetAttribute<System.DateTime>(@"fecha");
            }
            set
            {
                // The value is written with no offset or "Z" suffix, so any Kind or time zone
                // information on the DateTime is dropped.
                SetAttribute("fecha", value.ToString(@"yyyy-MM-ddTHH:mm:ss"));
            }
        }

        /// <summary> Atributo requerido para expresar el RFC del contribuyente pagador
        /// al cual se le esta expidiendo el vale de despesa. Este atributo requiere una longitud mínima de 12 carácteres
        /// y máxima de 13. </summary>
        public string rfc
        {
            get
            {
                return GetAttribute(@"rfc");
            }
            set
            {
                // The pattern has no anchors, so it only needs to match somewhere in the value.
                // Length 12 to 13 is enforced separately. The commas inside the brackets are
                // literal characters that the pattern accepts.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[A-Z,Ñ,&]{3,4}[0-9]{2}[0-1][0-9][0-3][0-9][A-Z,0-9]?[A-Z,0-9]?[0-9,A-Z]?") || value.Length < 12 || value.Length > 13)
                {
                    throw new System.Exception(@"El valor de Rfc no es válido, debe contener entre 12 y 13 carcateres válidos para RFC");
                }
                SetAttribute("rfc", value);
            }
        }

        /// <summary> Atributo requerido para expresar la clave única de registro de población del contribuyente
        /// al cual se le esta expidiendo el vale de despesa. </summary>
        public string curp
        {
            get
            {
                return GetAttribute(@"curp");
            }
            set
            {
                // The pattern is unanchored, so the exact length of 18 is what rules out extra
                // characters. Commas in the classes are matched literally.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[A-Z][A,E,I,O,U,X][A-Z]{2}[0-9]{2}[0-1][0-9][0-3][0-9][M,H][A-Z]{2}[B,C,D,F,G,H,J,K,L,M,N,Ñ,P,Q,R,S,T,V,W,X,Y,Z]{3}[0-9,A-Z][0-9]") || value.Length != 18)
                {
                    throw new System.Exception(@"El valor de CURP no es válido, debe contener 18 carcateres válidos para CURP");
                }
                SetAttribute("curp", value);
            }
        }

        /// <summary> Atributo requerido para expresar el nombre completo del contribuyente al cual se le esta expidiendo el vale de despesa.
        /// Este atributo puede tener una longitud minima de 1 carácter y máxima de 100. </summary>
        public string nombre
        {
            get
            {
                return GetAttribute(@"nombre");
            }
            set
            {
                if (value.Length < 1 || value.Length > 100)
                {
                    throw new System.Exception(@"El valor de Nombre no es válido, la longitud máxima permitida es de 100 caracteres y mínima de 1");
                }
                SetAttribute("nombre", value);
            }
        }

        /// <summary> Atributo requerido para expresar el número de seguridad social del contribuyente al cual se le esta expidiendo el vale de despesa. </summary>
        public string numSeguridadSocial
        {
            get
            {
                return GetAttribute(@"numSeguridadSocial");
            }
            set
            {
                if (value.Length < 1 || value.Length > 15)
                {
                    throw new System.Exception(@"El valor de Num. Seguridad Social no es válido, la longitud máxima permitida es de 15 caracteres y mínima de 1");
                }
                SetAttribute("numSeguridadSocial", value);
            }
        }

        /// <summary> Atributo requerido para expresar el monto original total del vale de despesa. No puede contener enteros superiores a 999,999.99. </summary>
        public decimal importe
        {
            get
            {
                return GetAttribute<decimal>(@"importe");
            }
            set
            {
                // An example: 1234.565 becomes "1234.57" with AwayFromZero. Because of "0.00", 0.5
                // becomes "0.50" with its leading zero, and 0 becomes "0.00". The upper limit in the
                // summary is not checked here.
                SetAttribute("importe", Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString(@"0.00"));
            }
        }
    }
}
