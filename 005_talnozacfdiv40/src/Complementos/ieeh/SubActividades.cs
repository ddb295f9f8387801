/*
 * Holds one related sub-activity as an unchecked string attribute. Its Tareas child is reached
 * through GetChildByType, with the child's backing field passed by reference.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class SubActividades : Element
    {
        public SubActividades() { Init(); }
        public static string tagName { get { return "gceh:SubActividades"; } }

        public SubActividades(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String SubActividadRelacionada
        {
            get { return this.GetAttribute("SubActividadRelacionada"); }
            // Any value, null included, is handed straight to SetAttribute.
            set { this.SetAttribute("SubActividadRelacionada", value); }
        }

        Tareas _Tareas;
        public Tareas Tareas { get { return this.GetChildByType(Tareas.tagName, ref _Tareas); } }
    }
}
