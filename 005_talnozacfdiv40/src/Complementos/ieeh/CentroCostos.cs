/*
 * Models the gceh:CentroCostos element on top of Element. It stores a Campo attribute after a
 * length check and a check for the pipe character, and it exposes a Yacimientos child through
 * GetChildByType, keyed by that class's static tagName.
 */
using talnoza.cfdi.v40.Complementos.ieeh;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class CentroCostos : Element
    {
        public static String tagName { get { return "gceh:CentroCostos"; } }

        public CentroCostos() { Init(); }

        public CentroCostos(IDictionary<string, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String Campo { get { return GetAttribute("Campo"); }
            set
            {
                // The pattern matches any single "|", so a value that contains a pipe anywhere is
                // refused. The length must also be 1 to 50. For example, "Norte" passes and
                // "Nor|te" throws.
                if(Regex.IsMatch(value, @"[|]{1,50}")|| value.Length < 1 || value.Length > 50) throw new Exception("El valor de Campo no es v\u00e1lido, debe contener 1 car\u00e1cter como m\u00ednimo, m\u00e1xmo 50 y no debe contener |");
                this.SetAttribute("Campo", value);
            }
        }

        private Yacimientos _Yacimientos;

        public Yacimientos Yacimientos
        {
            // The Yacimientos backing field is passed by ref so GetChildByType can assign it.
            get { return GetChildByType<Yacimientos>(Yacimientos.tagName, ref _Yacimientos); }
        }
       
    }
}
