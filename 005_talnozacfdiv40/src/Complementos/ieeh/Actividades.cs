/*
 * Models the gceh:Actividades element on top of Element. It holds an ActividadRelacionada code,
 * checked against a fixed list before it is stored, and a SubActividades child that GetChildByType
 * reaches by that class's static tagName.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class Actividades : Element
    {
        public static String tagName { get { return "gceh:Actividades"; } }

        public Actividades() { Init(); }

        public Actividades(IDictionary<string, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        
        public String ActividadRelacionada { get { return GetAttribute("ActividadRelacionada"); }
            set
            {
                // Only the exact strings "01" to "05" pass. "5" or "06" throw before the attribute
                // is written.
                if (value != "01" && value != "02" && value != "03" && value != "04" && value != "05") throw new Exception("El valor de Actividad Relacionada no es v\u00e1lido, se esperaba: 01, 02, ...05");
                this.SetAttribute("ActividadRelacionada", value);
            }
        }


        private SubActividades _SubActividades;

        public SubActividades SubActividades
        {
            // The generic type argument fixes the child class, and the field goes by ref so
            // GetChildByType can assign it.
            get { return GetChildByType<SubActividades>(SubActividades.tagName, ref _SubActividades); }
        
        }
    }
}
