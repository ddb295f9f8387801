using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.ecc12
{
    /// <summary>Constructs.</summary>
    public class ConceptoEstadoDeCuentaCombustible : Element
    {
        /// <summary> Tag name complete: ecc12:ConceptoEstadoDeCuentaCombustible. </summary>
        new public static string tagName { get { return "ecc12:ConceptoEstadoDeCuentaCombustible"; } }
        /// <summary> Constructs a new empty element with a tagName: ecc12:ConceptoEstadoDeCuentaCombustible. </summary>
        public ConceptoEstadoDeCuentaCombustible() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public ConceptoEstadoDeCuentaCombustible(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: ecc12:ConceptoEstadoDeCuentaCombustible. </summary>
        public override void Init()
        {
            // Init only assigns the tag name, so values from the dictionary constructor survive.
            TagName = tagName;
        }
//***** Attributes **************************
        /// <summary> Atributo requerido para expresar el identificador único para la generación de la nota de consumo.
        /// Este atributo requiere una longitud mínima de un carácter. </summary>
        public string Identificador
        {
            get
            {
                return GetAttribute(@"Identificador");
            }
            set
            {
                // Only the minimum is enforced. Any length of 1 or more is accepted.
                if (value.Length < 1)
                {
                    throw new System.Exception(@"El valor de Identificador no es válido, debe contener 1 carácter como mínimo");
                }
                SetAttribute("Identificador", value);
            }
        }

        /// <summary> Atributo requerido para expresar la fecha de la nota de consumo.
        /// Se expresa en la forma aaaa-mm-ddThh:mm:ss, de acuerdo con la especificación ISO 8601 . </summary>
        public DateTime Fecha
        {
            get
            {
                return GetAttribute<System.DateTime>(@"Fecha");
            }
            set
            {
                SetAttribute("Fecha", value.ToString(@"yyyy-MM-ddTHH:mm:ss"));
            }
        }

        /// <summary> Atributo requerido para expresar el RFC del emisor de la nota de consumo. La expresión
        /// regular para validar a este se tiene en el anexo 20. </summary>
        public string Rfc
        {
            get
            {
                return GetAttribute(@"Rfc");
            }
            set
            {
                // This is an unanchored match, so a longer string containing a valid RFC passes,
                // and no length check exists. "&amp;" sits inside the character class, so the
                // characters '&', 'a', 'm', 'p' and ';' are each allowed in the letter part.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[A-Z&amp;Ñ]{3,4}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[A-Z0-9]{2}[0-9A]"))
                {
                    throw new System.Exception(@"El valor de Rfc no es válido, debe ingresar una cadena válida de RFC.");
                }
                SetAttribute("Rfc", value);
            }
        }

        /// <summary> Atributo requerido para expresar la clave de la estación de servicio.
        /// Este atributo requiere una longitud máxima de 10 carácteres y mínima de 1. </summary>
        public string ClaveEstacion
        {
            get
            {
                return GetAttribute(@"ClaveEstacion");
            }
            set
            {
                if (value.Length < 1 || value.Length > 10)
                {
                    throw new System.Exception(@"El valor de Clave Estación no es válido, la longitud máxima permitida es de 10 caracteres y mínima de 1");
                }
                SetAttribute("ClaveEstacion", value);
            }
        }

        /// <summary> Atributo requerido para expresar la cantidad del concepto de la nota de consumo.
        /// Este atributo puede tener como valor mínimo uno 0.001. </summary>
        public decimal Cantidad
        {
            get
            {
                return GetAttribute<decimal>(@"Cantidad");
            }
            set
            {
                // decimal.ToString depends on the current culture, so with a comma decimal
                // separator the "." in the pattern still matches any character. The pattern is
                // unanchored and the decimal part is optional, so a whole number such as 5 passes,
                // as does 5.0.
                if(!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,14}(.([0-9]{1,3}))?") || (double)value < 0.001 ) 
                {
                    throw new System.Exception(@"El valor de Cantidad no es válido, el valor mínimo permitido es 0.001, puede ingresar hasta 14 digitos antes del punto decimal y 3 como máximo despues del punto.");
                }
                // Rounded to three places with AwayFromZero. For example, 1.2345 becomes "1.235"
                // and 0.5 becomes "0.500".
                SetAttribute("Cantidad", Math.Round(value, 3, MidpointRounding.AwayFromZero).ToString(@"0.000"));
            }
        }

        /// <summary> Atributo requerido para expresar la clave del combustible del concepto de la nota de consumo,
        /// forma parte del catálogo de c_TipoCombustible. </summary>
        public string TipoCombustible
        {
            get
            {
                return GetAttribute(@"TipoCombustible");
            }
            set
            {
                // This is an exact string match on "1" through "5". " 1" or "01" throws.
                if (!(value=="1") && !(value=="2") && !(value=="3") && !(value=="4") && !(value=="5"))
                {
                    throw new System.Exception(@"El valor de Tipo Combustible no es válido, se esperaba: 1, 2, ...5");
                }
                SetAttribute("TipoCombustible", value);
            }
        }

        /// <summary> Atributo requerido para expresar la unidad de medida que identifica el concepto de la nota de
        /// consumo. Este atributo tiene una longitud máxima de 25 carácteres y mínima de 1. </summary>
        public string Unidad
        {
            get
            {
                return GetAttribute(@"Unidad");
            }
            set
            {
                if (value.Length < 1 || value.Length > 25)
                {
                    throw new System.Exception(@"El valor de Unidad no es válido, la longitud máxima permitida es de 25 caracteres y mínima de 1");
                }
                SetAttribute("Unidad", value);
            }
        }

        /// <summary> Atributo requerido para expresar el nombre del combustible del concepto de la nota de consumo.
        /// Este atributo tiene una longitud máxima de 300 carácteres y mínima de 1.  </summary>
        public string NombreCombustible
        {
            get
            {
                return GetAttribute(@"NombreCombustible");
            }
            set
            {
                if (value.Length < 1 || value.Length > 300)
                {
                    throw new System.Exception(@"El valor de Nombre Combustible no es válido, la longitud máxima permitida es de 300 caracteres y mínima de 1");
                }
                SetAttribute("NombreCombustible", value);
            }
        }

        /// <summary> Atributo requerido para expresar el folio de la operación del concepto de la nota de consumo.
        /// Este atributo tiene una longitud máxima de 50 carácteres y mínima de 1 </summary>
        public string FolioOperacion
        {
            get
            {
                return GetAttribute(@"FolioOperacion");
            }
            set
            {
                if (value.Length < 1 || value.Length > 50)
                {
                    throw new System.Exception(@"El valor de Folio Operación no es válido, la longitud máxima permitida es de 50 caracteres y mínima de 1");
                }
                SetAttribute("FolioOperacion", value);
            }
        }

        /// <summary> Atributo requerido para expresar el valor unitario sin impuestos del concepto de la nota de consumo.
        /// Puede tener un valor mínimo de 0.001</summary>
        public decimal ValorUnitario
        {
            get
            {
                return GetAttribute<decimal>(@"ValorUnitario");
            }
            set
            {
                // Same culture and unanchored-pattern rules as Cantidad, with the same minimum of
                // 0.001 before rounding to three places.
                if(!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,14}(.([0-9]{1,3}))?") || (double)value < 0.001 ) 
                {
                    throw new System.Exception(@"El valor de Valor Unitario no es válido, el valor mínimo permitido es 0.001, puede ingresar hasta 14 digitos antes del punto decimal y 3 como máximo despues del punto.");
                }
                SetAttribute("ValorUnitario", Math.Round(value, 3, MidpointRounding.AwayFromZero).ToString(@"0.000"));
            }
        }

        /// <summary> Atributo requerido para expresar el importe total del concepto en la nota de consumo.
        /// no puede superar los 14 caracteres antes del punto y el número máximo de decimales
        /// aceptados para la cifra es de 2.  </summary>
        public decimal Importe
        {
            get
            {
                return GetAttribute<decimal>(@"Importe");
            }
            set
            {
                // There is no minimum here, unlike Cantidad. A value such as 3 without a decimal
                // part passes the pattern, as does 3.00. 2.005 is stored as "2.01".
                if(!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,14}(.([0-9]{1,2}))?")) 
                {
                    throw new System.Exception(@"El valor de Importe no es válido, debe ingresar hasta 14 digitos antes del punto decimal y 2 como máximo despues del punto.");
                }
                SetAttribute("Importe", Math.Round(value, 2, MidpointRounding.AwayFromZero).ToString(@"0.00"));
            }
        }
//***** Childs **************************’
        private Traslados _Traslados;
        /// <summary> Elemento opcional para expresar los ingesos obtenidos por la prestación de servicios realizados en el concepto de la
        /// nota de consumo. </summary>
        public Traslados Traslados
        {
            get
            {
                // The optional Traslados child is created or found by tag name and cached in
                // _Traslados.
                return GetChildByType(talnoza.cfdi.v40.Complementos.ecc12.Traslados.tagName, ref _Traslados);
            }
        }
    }
}
