using System.Collections.Generic;
using System;
namespace talnoza.cfdi.v40.Complementos.spei
{
    /// <summary>Constructs.</summary>
    public class SPEI_Tercero : Element
    {
        /// <summary> Tag name complete: spei:SPEI_Tercero. </summary>
        new public static string tagName { get { return "spei:SPEI_Tercero"; } }
        /// <summary> Constructs a new empty element with a tagName: spei:SPEI_Tercero. </summary>
        public SPEI_Tercero() { Init(); }
        /// <summary> Constructs a new element and initializes it with the key-value pairs. </summary>
        public SPEI_Tercero(System.Collections.Generic.IDictionary<string, object> element) : base(element) { Init(); }
        /// <summary> Initializes new empty 
        /// element with a tagName: spei:SPEI_Tercero. </summary>
        public override void Init()
        {
            // The tag name is set. Ordenante and Beneficiario children are created on demand by
            // their getters.
            TagName = tagName;
        }
//***** Attributes **************************
        /// <summary> Atributo requerido para capturar la fecha en la que se ejecutó la transferencia. El formato
        /// esperado es aaaa-mm-dd de acuerdo con la especificación ISO 8601. </summary>
        public DateTime FechaOperacion
        {
            get
            {
                return GetAttribute<DateTime>(@"FechaOperacion");
            }
            set
            {
                // The regex and the bounds cover every value a DateTime can hold. The time part is
                // discarded when storing, so 2023-05-01 14:30 is stored as "2023-05-01".
                if(!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(@"yyyy-MM-dd"), @"((000[1-9])|(00[1-9][0-9])|(0[1-9][0-9]{2})|([1-9][0-9]{3}))-((0[1-9])|(1[012]))-((0[1-9])|([12][0-9])|(3[01]))") || value < Convert.ToDateTime(@"0001-01-01") ||  value > Convert.ToDateTime(@"9999-12-31"))
                {
                    throw new System.Exception(@"El valor de Fecha Operación no es válido, debe ser superior al año 0001-01-01 e inferior a 9999-12-31");
                }
                SetAttribute("FechaOperacion", value.ToString(@"yyyy-MM-dd"));
            }
        }

        /// <summary> Atributo requerido para expresar la hora en que se ejecutó la transferencia. Debe cumplir la
        /// siguiente expresión regular HH:mm:ss. El rango aceptado es 00:00:00 al 23:59:59.  </summary>
        public DateTime Hora
        {
            get
            {
                return GetAttribute<DateTime>(@"Hora");
            }
            set
            {
                // Formatting with "HH:mm:ss" always yields a 24-hour time that matches, and the
                // date part is dropped when storing.
                if(!System.Text.RegularExpressions.Regex.IsMatch(value.ToString("HH:mm:ss"), @"(([01][0-9])|(2[0-3]))(:[0-5][0-9]){2}(\.[0-9]+)?"))
                {
                    throw new System.Exception(@"El valor de Hora no es válido, debe ingresar un horario siguiendo el formato: HH:mm:ss");
                }
                SetAttribute("Hora", value.ToString("HH:mm:ss"));
            }
        }

        /// <summary> Atributo requerido para establecer la clave con la que una institución se identifica ante el
        /// SPEI, debe contener únicamente cinco caracteres numéricos.  </summary>
        public int ClaveSPEI
        {
            get
            {
                return GetAttribute<int>(@"ClaveSPEI");
            }
            set
            {
                // int.ToString has no leading zeros, so only 10000 to 99999 pass, and negatives
                // fail on the "-" sign.
                if(!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"^[0-9]{5}$"))
                {
                    throw new System.Exception(@"El valor de Clave SPEI no es válido, debe contener únicamente 5 caracteres numéricos");
                }
                SetAttribute("ClaveSPEI", value.ToString());
            }
        }

        /// <summary> Atributo requerido para registrar la firma digital de la transferencia a realizar. </summary>
        public string sello
        {
            get
            {
                return GetAttribute(@"sello");
            }
            set
            {
                // This is stored as given, with no length or format check. A null value is passed
                // straight to SetAttribute.
                SetAttribute("sello", value);
            }
        }

        /// <summary> Atributo requerido para capturar el número del certificado requerido para la
        /// realización de la transferencia SPEI. Este debe contener hasta 20 caracteres. </summary>
        public string numeroCertificado
        {
            get
            {
                return GetAttribute(@"numeroCertificado");
            }
            set
            {
                // Only the maximum of 20 is checked, and an empty string passes.
                if (value.Length > 20)
                {
                    throw new System.Exception(@"El valor de Número Certificado no es válido, la longitud máxima permitida es de 20 caracteres");
                }
                SetAttribute("numeroCertificado", value);
            }
        }

        /// <summary> Atributo requerido para capturar la cadena CDA obtenida de la firma escaneada. Soporta hasta
        /// 841 caracteres. </summary>
        public string cadenaCDA
        {
            get
            {
                return GetAttribute(@"cadenaCDA");
            }
            set
            {
                // The upper limit is 841 characters and there is no minimum.
                if (value.Length > 841)
                {
                    throw new System.Exception(@"El valor de cadena CDA no es válido, la longitud máxima permitida es de 841 caracteres");
                }
                SetAttribute("cadenaCDA", value);
            }
        }
//***** Childs **************************’
        private Ordenante _Ordenante;
        /// <summary> Elemento requerido para expresar los datos del Ordenante o Beneficiario involucrado
        /// en la operación SPEI. </summary>
        public Ordenante Ordenante
        {
            get
            {
                // The Ordenante child is found or created by tag name and cached in _Ordenante.
                return GetChildByType(talnoza.cfdi.v40.Complementos.spei.Ordenante.tagName, ref _Ordenante);
            }
        }
        /// <summary>
        /// A separate backing field is kept so the Beneficiario cache is independent of Ordenante.
        /// </summary>
        private Beneficiario _Beneficiario;
        /// <summary> Elemento requerido para expresar los datos del Beneficiario o Beneficiario involucrado en
        /// la operación SPEI. </summary>
        public Beneficiario Beneficiario
        {
            get
            {
                return GetChildByType(talnoza.cfdi.v40.Complementos.spei.Beneficiario.tagName, ref _Beneficiario);
            }
        }
    }
}
