/*
 * Holds one related task as the TareaRelacionada attribute. The setter does no checking, so any
 * string or null is passed to SetAttribute, and Init only sets the tag name.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class Tareas : Element
    {
        public Tareas() { Init(); }
        public static string tagName { get { return "gceh:Tareas"; } }

        public Tareas(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String TareaRelacionada
        {
            get { return this.GetAttribute("TareaRelacionada"); }
            set { this.SetAttribute("TareaRelacionada", value); }
        }
    }
}
