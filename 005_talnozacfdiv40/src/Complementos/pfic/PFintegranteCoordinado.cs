/*
 * Represents a complement on top of BaseComplemento whose Init, run by both constructors, sets the
 * tag name and a fixed Version of "1.0". Its three attributes are validated in their setters
 * before SetAttribute is called. Two only need at least one character, while RFCPF must match a
 * pattern and have 12 or 13 characters.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.pfic
{
    public class PFintegranteCoordinado : BaseComplemento
    {
        public static string tagName
        {
            get
            {
                return "pfic:PFintegranteCoordinado";
            }
        }
        public PFintegranteCoordinado() { Init(); }
        public PFintegranteCoordinado(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
            SetAttribute("Version", "1.0");
        }

        public string Version
        {
            get
            {
                return GetAttribute<string>("Version", null);
            }
        }

        public string ClaveVehicular
        {
            get
            {
                return GetAttribute<string>("ClaveVehicular", null);
            }
            set
            {
                // There is no upper limit: any non-empty string passes, and null throws
                // NullReferenceException on value.Length.
                if(value.Length < 1)
                {
                    throw new Exception("El valor de Clave Vehicular no es válido, la longitud mínima permitida es de 1 carácter");
                }
                SetAttribute("ClaveVehicular", value);
            }
        }

        public string Placa
        {
            get
            {
                return GetAttribute<string>("Placa", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new Exception("El valor de Placa no es válido, la longitud mínima permitida es de 1 carácter");
                }
                SetAttribute("Placa", value);
            }
        }

        public string RFCPF
        {
            get
            {
                return GetAttribute<string>("RFCPF", null);
            }
            set
            {
                // Both conditions must hold. "ABCD010203XYZ" has 13 characters and fits four
                // letters, six digits within the pattern's ranges and three trailing symbols, so
                // it passes. A 10-character value throws on length even if it matches, and
                // Regex.IsMatch throws ArgumentNullException for null.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[A-Z,Ñ,&]{3,4}[0-9]{2}[0-1][0-9][0-3][0-9][A-Z,0-9]?[A-Z,0-9]?[0-9,A-Z]?") || value.Length < 12 || value.Length > 13)
                {
                    throw new Exception("El valor de RFCPF no es válido, debe contener entre 12 y 13 carcateres válidos para RFC");
                }
                SetAttribute("RFCPF", value);
            }
        }
    }
}
