/*
 * Models the decreto:DecretoRenovVehicular XML element on top of Element. Init sets its tag name,
 * the VehEnaj setter checks the code before storing it as an attribute, and two child elements are
 * reached through GetChildByType: a VehiculosUsadosEnajenadoPermAlFab and a
 * VehiculoNuvoSemEnajenadoFabAlPermRenov. Both constructors call Init, so an instance built from a
 * dictionary still ends up with this tag name.
 */
using talnoza.cfdi.v40.Complementos.pfic;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace talnoza.cfdi.v40.Complementos.decreto
{
    public class DecretoRenovVehicular : Element
    {
        public static string tagName { get { return "decreto:DecretoRenovVehicular"; } }

        public DecretoRenovVehicular() { Init(); }

        public DecretoRenovVehicular(IDictionary<string, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public String VehEnaj
        {
            get { return GetAttribute("VehEnaj"); }
            set
            {
                // Only the exact strings "01" and "02" pass. "1" or " 01" throw before
                // SetAttribute runs, so the stored attribute keeps its old value.
                if (value != "01" && value != "02") throw new Exception("El valor de Veh. Enaj no es v\u00e1lido, se esperaba: 01 \u00f3 02");
                this.SetAttribute("VehEnaj", value);
            }
        }

        private VehiculosUsadosEnajenadoPermAlFab _VehiculosUsadosEnajenadoPermAlFab;

        public VehiculosUsadosEnajenadoPermAlFab VehiculosUsadosEnajenadoPermAlFab
        {
            // The child class's static tagName is the lookup key, and the backing field is passed
            // by ref so GetChildByType can assign it.
            get { return GetChildByType(VehiculosUsadosEnajenadoPermAlFab.tagName, ref _VehiculosUsadosEnajenadoPermAlFab); }
        }

        private VehiculoNuvoSemEnajenadoFabAlPermRenov _VehiculoNuvoSemEnajenadoFabAlPermRenov;

        public VehiculoNuvoSemEnajenadoFabAlPermRenov VehiculoNuvoSemEnajenadoFabAlPermRenov
        {
            // This child class shares its tag name with VehiculoNuvoSemEnajenadoFabAlPermSustit,
            // so the property asked decides which class comes back.
            get { return GetChildByType(VehiculoNuvoSemEnajenadoFabAlPermRenov.tagName, ref _VehiculoNuvoSemEnajenadoFabAlPermRenov); }
        }
    }
}
