/*
 * Wraps the cce11:ComercioExterior complement as attributes held by the BaseComplemento parent.
 * Each setter checks its value and then writes a string through SetAttribute. Each getter reads
 * the same key back through GetAttribute, with null as the fallback. Five child elements (Emisor,
 * Propietario, Receptor, Destinatario and Mercancias) are reached by tag name through
 * GetChildByType, each with its own private field. A rejected value throws a plain Exception with
 * a Spanish message before SetAttribute runs, so the attribute keeps whatever it held before.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.cce11
{
    public class ComercioExterior : BaseComplemento
    {
        public static string tagName => "cce11:ComercioExterior";
        /// <summary>
        /// Read-only here; Init writes the "Version" attribute, so this getter reads the same key
        /// that Init sets.
        /// </summary>
        public string Version { get { return GetAttribute("Version", null); } }
        /// <summary>
        /// Only the six codes listed pass. Any other string throws, including null or a code with
        /// surrounding spaces.
        /// </summary>
        public string MotivoTraslado
        {
            get { return GetAttribute("MotivoTraslado", null); }
            set
            {
                if (!(value == "01" || value == "02" || value == "03" || value == "04" || value == "05" || value == "99")) throw new Exception("El valor de Motivo Traslado no es válido, se esperaba: 01, 02, ...03");

                SetAttribute("MotivoTraslado", value);
            }
        }
        /// <summary>
        /// Only the exact string "2" is accepted; every other value, null included, throws before
        /// anything is written.
        /// </summary>
        public string TipoOperacion
        {
            get { return GetAttribute("TipoOperacion", null); }
            set
            {
                if (!(value == "2")) throw new Exception("El valor de Tipo Operación no es válido, se esperaba: 2");

                SetAttribute("TipoOperacion", value);
            }
        }
        /// <summary>
        /// Only "A1" is accepted, compared case-sensitively, so "a1" throws.
        /// </summary>
        public string ClaveDePedimento
        {
            get { return GetAttribute("ClaveDePedimento", null); }
            set
            {
                if (!(value == "A1")) throw new Exception("El valor de Clave De Pedimento no es válido, se esperaba: A1");
                SetAttribute("ClaveDePedimento", value);
            }
        }
        /// <summary>
        /// The property is nullable on read, but the setter accepts only 0 or 1. Null fails both
        /// comparisons and throws. An accepted value is stored as the text "0" or "1".
        /// </summary>
        public int? CertificadoOrigen
        {
            get { return GetAttribute<int?>("CertificadoOrigen", null); }
            set
            {
                if (!(value == 0 || value == 1)) throw new Exception("El valor de Certificado Origen no es válido, se esperaba: 0 ó 1");
                SetAttribute("CertificadoOrigen", value.HasValue ? value.ToString() : null);
            }
        }
        /// <summary>
        /// The length must be from 6 to 40 characters. A null value throws inside Regex.IsMatch
        /// before the length test is reached.
        /// </summary>
        public string NumCertificadoOrigen
        {
            get { return GetAttribute("NumCertificadoOrigen", null); }
            set
            {
                if (Regex.IsMatch(value, @"[|]{6,40}") || value.Length < 6 || value.Length > 40) 
                    throw new Exception("El valor de Num. Certificado Origen no es válido, debe contener 6 caracteres como mínimo, máximo 40 y no debe contener |");

                SetAttribute("NumCertificadoOrigen", value);
            }
        }
        public string NumeroExportadorConfiable
        {
            get { return GetAttribute("NumeroExportadorConfiable", null); }
            set
            {
                // The pattern matches a single '|' anywhere, so "AB|C" is rejected even though its
                // length is within 1 to 50. An empty string fails the length test.
                if (Regex.IsMatch(value, @"[|]{1,50}") || value.Length < 1 || value.Length > 50) 
                    throw new Exception("El valor de Numero Exportador Confiable no es válido, debe contener 1 carácter como mínimo, máximo 50 y no debe contener |");

                SetAttribute("NumeroExportadorConfiable", value);
            }
        }
        /// <summary>
        /// Only the sixteen three-letter codes in the list are accepted, compared case-sensitively,
        /// so "fob" throws while "FOB" is stored.
        /// </summary>
        public string Incoterm
        {
            get { return GetAttribute("Incoterm", null); }
            set
            {
                if (!(value == "CFR" || value == "CIF" || value == "CPT" || value == "CIP" || value == "DAF" || value == "DAP" || value == "DAT" || value == "DES" || value == "DEQ" || value == "DDU" || value == "DDP" || value == "EXW" || value == "FCA" || value == "FAS" || value == "FOB" || value=="DPU")) 
                    throw new Exception("El valor de Incoterm no es válido, se esperaba: 01, 02, ...03");

                SetAttribute("Incoterm", value);
            }
        }
        public int? Subdivision
        {
            get { return GetAttribute<int?>("Subdivision", null); }
            set
            {
                // This uses the same rule as CertificadoOrigen: only 0 or 1 pass, and each is
                // written as its one-digit text.
                if (!(value == 0 || value == 1)) throw new Exception("El valor de Subdivisión no es válido, se esperaba: 0 ó 1");
                SetAttribute("Subdivision", value.HasValue ? value.ToString() : null);
            }
        }
        public string Observaciones
        {
            get { return GetAttribute("Observaciones", null); }
            set
            {
                // The value must be 1 to 300 characters with no '|'. An empty string fails on
                // length, and "a|b" fails on the pipe.
                if (Regex.IsMatch(value, @"[|]{1,300}") || value.Length < 1 || value.Length > 300)
                    throw new Exception("El valor de Observaciones no es válido, debe contener 1 carácter como mínimo, máximo 300 y no debe contener |");

                SetAttribute("Observaciones", value);
            }
        }
        public decimal? TipoCambioUSD
        {
            get { return GetAttribute<decimal?>("TipoCambioUSD", null); }
            set
            {
                // A negative rate throws, and null skips the check entirely. A value such as
                // 19.1234567 is rounded to six places before formatting, giving "19.123457".
                if (value.HasValue && (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?") || value < 0))
                    throw new Exception("El valor de Tipo Cambio USD no es válido, el valor mínimo aceptado es: 0.00, máximo 18 digitos antes del punto decimal y 6 como máximo despues del punto.");

                // Always written with six decimals, for example 19.5 becomes "19.500000"; the "0"
                // format keeps a zero integer part, so 0.5 becomes "0.500000".
                SetAttribute("TipoCambioUSD", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null);
            }
        }
        public decimal? TotalUSD
        {
            get { return GetAttribute<decimal?>("TotalUSD", null); }
            set
            {
                // Only negatives are rejected; null compares false with 0 and passes through.
                // Rounding here is away from zero, unlike the default rounding used for the rate
                // above, so 10.125 is stored as "10.13".
                if (value < 0)
                    throw new Exception("El valor de Total USD no es válido, no se permiten valores negativos");

                SetAttribute("TotalUSD", value.HasValue ? Math.Round(value.Value, 2, MidpointRounding.AwayFromZero).ToString("0.00") : null);
            }
        }
        /// <summary>
        /// Each child accessor hands its private field by reference to GetChildByType, along with
        /// the child's tag name. No other member of this class touches these fields.
        /// </summary>
        private Emisor _Emisor;
        public Emisor Emisor => GetChildByType(Emisor.tagName, ref _Emisor);
        private Propietario _Propietario;
        public Propietario Propietario => GetChildByType(Propietario.tagName, ref _Propietario);
        private Receptor _Receptor;
        public Receptor Receptor => GetChildByType(Receptor.tagName, ref _Receptor);
        private Destinatario _Destinatario;
        public Destinatario Destinatario => GetChildByType(Destinatario.tagName, ref _Destinatario);
        private Mercancias _Mercancias;
        public Mercancias Mercancias => GetChildByType(Mercancias.tagName, ref _Mercancias);
        /// <summary>
        /// Init runs in both constructors, so loading an existing element also overwrites "Version"
        /// with "1.1".
        /// </summary>
        public ComercioExterior() { Init(); } public ComercioExterior(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; SetAttribute("Version", "1.1"); }
    }
}
