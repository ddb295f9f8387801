/*
 * Models the decreto:DecretoSustitVehicular XML element on top of Element. Init sets its tag name,
 * VehEnaj is a checked attribute, and two children are reached through GetChildByType: a single
 * VehiculoUsadoEnajenadoPermAlFab and a VehiculoNuvoSemEnajenadoFabAlPermSustit. Both constructors
 * call Init, so a dictionary-built instance also gets this tag name.
 */
using talnoza.cfdi.v40.Complementos.pfic;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace talnoza.cfdi.v40.Complementos.decreto
{
    public class DecretoSustitVehicular : Element
    {
        public static string tagName { get { return "decreto:DecretoSustitVehicular"; } }

        public DecretoSustitVehicular() { Init(); }

        public DecretoSustitVehicular(IDictionary<string, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public String VehEnaj
        {
            get { return GetAttribute("VehEnaj"); }
            set
            {
                // Only the exact strings "01" and "02" pass. Any other text throws before the
                // attribute is touched.
                if (value != "01" && value != "02") throw new Exception("El valor de Veh. Enaj no es v\u00e1lido, se esperaba: 01 \u00f3 02");
                this.SetAttribute("VehEnaj", value);
            }
        }

        private VehiculoUsadoEnajenadoPermAlFab _VehiculoUsadoEnajenadoPermAlFab;

        public VehiculoUsadoEnajenadoPermAlFab VehiculoUsadoEnajenadoPermAlFab
        {
            // This uses the singular VehiculoUsadoEnajenadoPermAlFab class, whose TipoVeh accepts
            // 01 to 06, not the plural class used by DecretoRenovVehicular.
            get { return GetChildByType(VehiculoUsadoEnajenadoPermAlFab.tagName, ref _VehiculoUsadoEnajenadoPermAlFab); }
        }

        private VehiculoNuvoSemEnajenadoFabAlPermSustit _VehiculoNuvoSemEnajenadoFabAlPermSustit;

        public VehiculoNuvoSemEnajenadoFabAlPermSustit VehiculoNuvoSemEnajenadoFabAlPermSustit
        {
            // The backing field is passed by ref so GetChildByType can assign it, with the child's
            // static tagName as the key.
            get { return GetChildByType(VehiculoNuvoSemEnajenadoFabAlPermSustit.tagName, ref _VehiculoNuvoSemEnajenadoFabAlPermSustit); }
        }
    }
}
