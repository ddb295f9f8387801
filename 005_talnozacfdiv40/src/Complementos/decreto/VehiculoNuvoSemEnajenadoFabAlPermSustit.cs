/*
 * Carries the same four checked attributes as the renewal variant (year, model, plate number and
 * RFC) for the child of DecretoSustitVehicular. Each setter validates its value and then writes it
 * as text through SetAttribute. Its tag name string is the same as
 * VehiculoNuvoSemEnajenadoFabAlPermRenov's, so the two classes differ only in which parent
 * property returns them.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace talnoza.cfdi.v40.Complementos.decreto
{
    public class VehiculoNuvoSemEnajenadoFabAlPermSustit : Element
    {
        public static string tagName { get { return "decreto:VehiculoNuvoSemEnajenadoFabAlPerm"; } }

        public VehiculoNuvoSemEnajenadoFabAlPermSustit() { Init(); }

        public VehiculoNuvoSemEnajenadoFabAlPermSustit(IDictionary<string, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public Int32 Año
        {
            // The 0 argument gives GetAttribute an Int32 type to return.
            get { return GetAttribute("Año", 0); }
            set
            {
                // The lower bound is 1900, inclusive, and there is no upper bound. A value of 1900
                // is stored as "1900".
                if (value < 1900) throw new Exception("El valor de A\u00f1o no es v\u00e1lido, debe ser mayor o igual al a\u00f1o 1900");
                SetAttribute("Año", value.ToString());
            }
        }

        public String Modelo
        {
            get { return GetAttribute("Modelo"); }
            set
            {
                // Modelo is written through without any check.
                SetAttribute("Modelo", value);
            }
        }

        public String NumPlacas
        {
            get { return GetAttribute("NumPlacas"); }
            set
            {
                // The plate length must be from 1 to 10. "ABC1234" with 7 characters passes.
                if (value.Length < 1 || value.Length > 10) throw new Exception("El valor de Num. Placas no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 10");
                SetAttribute("NumPlacas", value);
            }
        }

        public String RFC
        {
            get { return GetAttribute("RFC"); }
            set
            {
                // Two tests must both hold: the unanchored pattern must match somewhere in the
                // value, and the total length must be 12 or 13. A 14-character string throws even
                // if it contains a match.
                if (!Regex.IsMatch(value, @"[A-Z,Ñ,&]{3,4}[0-9]{2}[0-1][0-9][0-3][0-9][A-Z,0-9][A-Z,0-9][0-9,A-Z]") || value.Length < 12 || value.Length > 13) throw new Exception("El valor de RFC no es v\u00e1lido, debe contener entre 12 y 13 carcateres v\u00e1lidos para RFC");
                SetAttribute("RFC", value);
            }
        }
    }
}
