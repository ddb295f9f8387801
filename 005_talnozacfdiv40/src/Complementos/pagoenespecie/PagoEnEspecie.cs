using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.pagoenespecie
{
    /// <summary>
    /// Complemento para Recepción de Pagos en Especie del Sector Primario por Concepto de Donativo
    /// </summary>
    public class PagoEnEspecie : BaseComplemento
    {
        #region tagName

        /// <summary>
        /// Complemento para Recepción de Pagos en Especie del Sector Primario por Concepto de Donativo
        /// </summary>
        public static string tagName
        {
            get
            {
                return "pagoenespecie:PagoEnEspecie";
            }
        }

        #endregion tagName

        #region Constructores

        /// <summary>
        /// Complemento para Recepción de Pagos en Especie del Sector Primario por Concepto de Donativo
        /// </summary>
        public PagoEnEspecie()
        {
            Init();
        }

        /// <summary>
        /// Complemento para Recepción de Pagos en Especie del Sector Primario por Concepto de Donativo
        /// </summary>
        public PagoEnEspecie(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        #endregion Constructores

        #region Init

        /// <summary>Inicializa el elemento</summary>
        public override void Init()
        {
            TagName = tagName;
            // Init overwrites any loaded Version with 1.0.
            SetAttribute("Version", "1.0");
        }
        #endregion Init

        #region Propiedades
        /// <summary>
        /// Atributo requerido con el Número de Versión del Complemento Pagos en Especie del Sector Primario
        /// </summary>
        public string Version
        {
            get
            {
                return GetAttribute("Version", null);
            }
        }

        /// <summary>
        /// Atributo requerido con la Cve. PIC de la CFDI que se cancela
        /// </summary>
        public string CvePIC
        {
            get
            {
                return GetAttribute("CvePIC", null);
            }
            set
            {
                // The pattern is not anchored, so extra text around a matching key still passes.
                // "&amp;" inside the brackets adds the letters a, m, p and ';' to the allowed set,
                // and the commas are allowed as literal characters.
                if (!Regex.IsMatch(value, @"[A-Z,Ñ,&amp;]{3}[0-9]{2}[0-1][0-9][0-3][0-9][A-Z,0-9]?[A-Z,0-9]?[0-9,A-Z]-(18|19|20)\d\d(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])-[0-9]{3}"))
                {
                    // The example is shown with "&amp;" as written in the message text.
                    throw new System.Exception("El valor de Cve. PIC no es válido, debe proporcionar una CvePIC válida. Ejemplo: A&amp;C8317286A1-18000101-020");
                }
                SetAttribute("CvePIC", value);
            }
        }

        /// <summary>
        /// Atributo requerido con el Folio de la Solicitud de Donativo
        /// </summary>
        public string FolioSolDon
        {
            get
            {
                return GetAttribute("FolioSolDon", null);
            }
            set
            {
                // The unanchored pattern is paired with a length of exactly 11, which together
                // accept only "PE-dd-ddddd", for example PE-53-78436.
                if (!Regex.IsMatch(value, @"PE-[0-9]{2}-[0-9]{5}") || value.Length != 11)
                {
                    throw new System.Exception("El valor de Folio Sol Don no es válido, debe proporcionar un FolioSolDon válido. Ejemplo: PE-53-78436");
                }
                SetAttribute("FolioSolDon", value);
            }
        }

        /// <summary>
        /// Atributo requerido con el Nombre de las Piezas Artísticas donadas
        /// </summary>
        public string PzaArtNombre
        {
            get
            {
                return GetAttribute("PzaArtNombre", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Pza. Art. Nombre no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("PzaArtNombre", value);
            }
        }

        /// <summary>
        /// Atributo requerido con la Técnica de las Piezas Artísticas donadas
        /// </summary>
        public string PzaArtTecn
        {
            get
            {
                return GetAttribute("PzaArtTecn", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Pza. Art. Tecn. no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("PzaArtTecn", value);
            }
        }

        /// <summary>
        /// Atributo requerido con el Año en que se elaboraron las Piezas Artísticas donadas
        /// </summary>
        public string PzaArtAProd
        {
            get
            {
                return GetAttribute("PzaArtAProd", null);
            }
            set
            {
                // The pattern is not anchored, so any value containing four digits in a row
                // passes.
                if (!Regex.IsMatch(value, @"[0-9]{4}"))
                {
                    throw new System.Exception("El valor de Pza. Art. A Prod. no es válido, debe contener 4 caracteres numéricos");
                }

                SetAttribute("PzaArtAProd", value);
            }
        }

        /// <summary>
        /// Atributo requerido con las Dimensiones de las Piezas Artísticas donadas
        /// </summary>
        public string PzaArtDim
        {
            get
            {
                return GetAttribute("PzaArtDim", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Pza. Art. Dim no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("PzaArtDim", value);
            }
        }
        #endregion Propiedades
    }
}
