/*
 * Holds a new vehicle's year, model, plate number and RFC as attributes of one element, and each
 * setter checks its value before SetAttribute stores it as text. The tag name is the same string
 * that VehiculoNuvoSemEnajenadoFabAlPermSustit uses, so the XML alone does not tell the two apart.
 * The parent property that requests the child chooses the class.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace talnoza.cfdi.v40.Complementos.decreto
{
    public class VehiculoNuvoSemEnajenadoFabAlPermRenov : Element
    {
        public static string tagName { get { return "decreto:VehiculoNuvoSemEnajenadoFabAlPerm"; } }

        public VehiculoNuvoSemEnajenadoFabAlPermRenov() { Init(); }

        public VehiculoNuvoSemEnajenadoFabAlPermRenov(IDictionary<string, Object> element) : base(element) { Init(); }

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
                // Any year from 1900 up is accepted, with no upper limit. For example, 2021 is
                // stored as the text "2021", while 1899 throws.
                if (value < 1900) throw new Exception("El valor de A\u00f1o no es v\u00e1lido, debe ser mayor o igual al a\u00f1o 1900");
                SetAttribute("Año", value.ToString());
            }
        }

        public String Modelo
        {
            get { return GetAttribute("Modelo"); }
            set
            {
                // Modelo is stored exactly as given, with no length or format check.
                SetAttribute("Modelo", value);
            }
        }

        public String NumPlacas
        {
            get { return GetAttribute("NumPlacas"); }
            set
            {
                // The plate must have 1 to 10 characters, so both "" and an 11-character value
                // throw.
                if (value.Length < 1 || value.Length > 10) throw new Exception("El valor de Num. Placas no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 10");
                SetAttribute("NumPlacas", value);
            }
        }

        public String RFC
        {
            get { return GetAttribute("RFC"); }
            set
            {
                // The pattern is not anchored and only needs to match somewhere, while the length
                // test keeps the whole string at 12 or 13 characters. For example, "ABC010101AB1"
                // passes: three letters, "01", then "0", "1", "0", "1", then "A", "B", "1", for 12
                // characters in all.
                if (!Regex.IsMatch(value, @"[A-Z,Ñ,&]{3,4}[0-9]{2}[0-1][0-9][0-3][0-9][A-Z,0-9][A-Z,0-9][0-9,A-Z]") || value.Length < 12 || value.Length > 13) throw new Exception("El valor de RFC no es v\u00e1lido, debe contener entre 12 y 13 carcateres v\u00e1lidos para RFC");
                SetAttribute("RFC", value);
            }
        }
    }
}
