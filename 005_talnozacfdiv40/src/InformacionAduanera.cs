/*
 * Wraps a cfdi:InformacionAduanera node that holds only NumeroPedimento.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class InformacionAduanera : Element
    {
        public static string tagName { get { return "cfdi:InformacionAduanera"; } }
        public InformacionAduanera()
        {
            Init();  
        }

        public InformacionAduanera(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }
        #region NumeroPedimento
        public string NumeroPedimento
        {
            get { return GetAttribute("NumeroPedimento", null); }
            set
            {
                // The value must contain digit groups of 2, 2, 4 and 7 separated by two spaces
                // each, such as "23  47  3009  0001234"; null makes Regex.IsMatch throw.
                if (!System.Text.RegularExpressions.Regex.IsMatch(value, @"[0-9]{2}  [0-9]{2}  [0-9]{4}  [0-9]{7}"))
                {
                    throw new System.Exception("El valor de Numero Pedimento no es válido, debe tener el formato: [0-9]{2}  [0-9]{2}  [0-9]{4}  [0-9]{7}");
                }
                SetAttribute("NumeroPedimento", value);
            }
        }
        #endregion
    }
}
