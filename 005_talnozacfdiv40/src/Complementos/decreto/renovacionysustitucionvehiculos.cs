/*
 * Builds the decreto:renovacionysustitucionvehiculos complement on top of BaseComplemento. Init
 * fixes its tag name and a Version attribute of "1.0", TipoDeDecreto holds a checked code, and the
 * DecretoRenovVehicular and DecretoSustitVehicular children are reached through GetChildByType.
 */
using talnoza.cfdi.v40.Complementos.ecc12;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

namespace talnoza.cfdi.v40.Complementos.decreto
{
    public class renovacionysustitucionvehiculos : BaseComplemento
    {
        public static string tagName { get { return "decreto:renovacionysustitucionvehiculos"; } }

        public renovacionysustitucionvehiculos() { Init(); }

        public renovacionysustitucionvehiculos(IDictionary<string, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            // Both constructors run Init, and the dictionary constructor runs it only after the
            // base constructor has processed element.
            this.TagName = tagName;
            // Version is set here on every construction, and the class offers no setter for it.
            this.SetAttribute("Version", "1.0");
        }

        public String Version { get { return GetAttribute("Version"); } }

        public String TipoDeDecreto
        {
            get { return GetAttribute("TipoDeDecreto"); }
            set
            {
                // Only "01" and "02" are accepted. Any other text throws before SetAttribute, so
                // the old code stays in place.
                if (value != "01" && value != "02") throw new Exception("El valor de Tipo De Decreto no es v\u00e1lido, se esperaba: 01 \u00f3 02");
                SetAttribute("TipoDeDecreto", value);
            }
        }

        private DecretoRenovVehicular _DecretoRenovVehicular;

        public DecretoRenovVehicular DecretoRenovVehicular
        {
            // The backing field is passed by ref so GetChildByType can assign it, with the child's
            // static tagName as the lookup key.
            get { return GetChildByType(DecretoRenovVehicular.tagName, ref _DecretoRenovVehicular); }
        }

        private DecretoSustitVehicular _DecretoSustitVehicular;

        public DecretoSustitVehicular DecretoSustitVehicular
        {
            get { return GetChildByType(DecretoSustitVehicular.tagName, ref _DecretoSustitVehicular); }
        }
    }
}
