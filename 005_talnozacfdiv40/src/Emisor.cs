/*
 * Wraps the cfdi:Emisor node, validating Nombre, RegimenFiscal and FacAtrAdquiriente in their
 * setters while storing Rfc as given. A rejected value throws before SetAttribute, so the previous
 * value stays in the data.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class Emisor : Element
    {
        public static string tagName { get { return "cfdi:Emisor"; } }
        public Emisor()
        {
            Init();
        }

        public Emisor(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        #region Rfc
        public string Rfc
        {
            get { return GetAttribute("Rfc", null); }
            // Null removes Rfc; no format check is made.
            set { SetAttribute("Rfc", value); }
        }
        #endregion

        #region Nombre
        public string Nombre
        {
            get { return GetAttribute("Nombre", null); }
            set
            {
                // Any '|' or a length outside 1 to 254 throws; null makes Regex.IsMatch throw
                // ArgumentNullException.
                if (System.Text.RegularExpressions.Regex.IsMatch(value, @"[|]{1,254}") || value.Length < 1 || value.Length > 254)
                {
                    throw new System.Exception("El valor de Nombre no es válido, debe contener como mínimo 1 carácter, máximo 254 y no debe contener |");
                }
                SetAttribute("Nombre", value);
            }
        }
        #endregion

        #region Regimen
        public string RegimenFiscal
        {
            get { return GetAttribute("RegimenFiscal", null); }
            set
            {
                // Same accepted set as ACuentaTerceros: only the exact strings 601 to 630, so null
                // or padded codes throw.
                if (
                value != "601" && value != "602" && value != "603" && value != "604" && value != "605"
                && value != "606" && value != "607" && value != "608" && value != "609" && value != "610"
                && value != "611" && value != "612" && value != "613" && value != "614" && value != "615"
                && value != "616" && value != "617" && value != "618" && value != "619" && value != "620"
                && value != "621" && value != "622" && value != "623" && value != "624" && value != "625"
                && value != "626" && value != "627" && value != "628" && value != "629" && value != "630"
                )
                {
                    throw new System.Exception("El valor de Regimen Fiscal no es válido, debe ser alguno de los siguientes: 601, 602, ...630");
                }
                SetAttribute("RegimenFiscal", value);
            }
        }
        #endregion
        #region FacAtrAdquiriente
        public string FacAtrAdquiriente
        {

            get { return GetAttribute("FacAtrAdquiriente", null); }
            set
            {
                // Requires exactly ten characters, all digits: "0123456789" passes, while
                // "012345678X" and "01234567890" throw.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[0-9]{10}") || value.Length != 10)
                {
                    throw new System.Exception("El valor de Fac. Atr. Adquiriente no es válido, debe tener una longitud de 10 carácteres numéricos");
                }
                SetAttribute("FacAtrAdquiriente", value);
            }
        }
        #endregion
    }
}
