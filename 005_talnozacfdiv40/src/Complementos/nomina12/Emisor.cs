using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Datos del patrón (emisor) del recibo de nómina.
    /// </summary>
    public class Emisor : Element
    {
        public static string tagName { get { return "nomina12:Emisor"; } }

        public Emisor()
        {
            Init();
        }

        public Emisor(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// CURP del patrón cuando es persona física.
        /// </summary>
        public string Curp
        {
            get { return GetAttribute("Curp"); }
            set
            {
                if (value != null && !Regex.IsMatch(value, @"^[A-Z][AEIOUX][A-Z]{2}[0-9]{2}(0[1-9]|1[0-2])(0[1-9]|[12][0-9]|3[01])[HM][A-Z]{5}[0-9A-Z][0-9]$"))
                    throw new Exception("El valor de Curp no es válido, debe contener 18 caracteres con el formato de la CURP");

                SetAttribute("Curp", value);
            }
        }

        /// <summary>
        /// Registro patronal ante el IMSS u otra institución de seguridad social.
        /// </summary>
        public string RegistroPatronal
        {
            get { return GetAttribute("RegistroPatronal"); }
            set
            {
                if (value != null && (value.Length < 1 || value.Length > 20))
                    throw new Exception("El valor de Registro Patronal no es válido, debe contener 1 carácter como mínimo y máximo 20");

                SetAttribute("RegistroPatronal", value);
            }
        }

        /// <summary>
        /// RFC de la persona que fungió como patrón cuando el pago lo hace un tercero.
        /// </summary>
        public string RfcPatronOrigen
        {
            get { return GetAttribute("RfcPatronOrigen"); }
            set { SetAttribute("RfcPatronOrigen", value); }
        }

        private EntidadSNCF _EntidadSNCF;
        public EntidadSNCF EntidadSNCF
        {
            get
            {
                return GetChildByType(EntidadSNCF.tagName, ref _EntidadSNCF);
            }
        }
    }

    /// <summary>
    /// Origen de los recursos de las entidades del Sistema Nacional de Coordinación Fiscal.
    /// </summary>
    public class EntidadSNCF : Element
    {
        public static string tagName { get { return "nomina12:EntidadSNCF"; } }

        public EntidadSNCF()
        {
            Init();
        }

        public EntidadSNCF(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// IP (ingresos propios), IF (ingresos federales) o IM (ingresos mixtos).
        /// </summary>
        public string OrigenRecurso
        {
            get { return GetAttribute("OrigenRecurso"); }
            set
            {
                if (!(value == "IP" || value == "IF" || value == "IM"))
                    throw new Exception("El valor de Origen Recurso no es válido, se esperaba: IP, IF ó IM");

                SetAttribute("OrigenRecurso", value);
            }
        }

        /// <summary>
        /// Importe pagado con recursos propios cuando el origen es mixto.
        /// </summary>
        public decimal? MontoRecursoPropio
        {
            get { return GetAttribute<decimal?>("MontoRecursoPropio"); }
            set { SetAttribute("MontoRecursoPropio", value.HasValue ? Math.Round(value.Value, 2).ToString("0.00") : null); }
        }
    }
}
