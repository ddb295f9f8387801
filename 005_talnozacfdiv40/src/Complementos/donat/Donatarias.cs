/*
 * Complement element that sets its tag and version 1.1 in Init, which both constructors call, and
 * exposes authorization number, date and legend attributes.
 */
using System;
using System.Collections.Generic;
using Devkron;

namespace talnoza.cfdi.v40.Complementos.donat
{
    public class Donatarias : BaseComplemento
    {
        public static string tagName { get { return "donat:Donatarias"; } }

        public Donatarias() { Init(); }
        public Donatarias(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
            this.SetAttribute("version", "1.1");
        }

        public string Version { get { return this.GetAttribute("version", (string)null); } }

        public string noAutorizacion { get { return this.GetAttribute("noAutorizacion", (string)null); } set { SetAttribute("noAutorizacion", value); } }

        /// <summary>
        /// Only the date part is written, as year-month-day, so any time of day is lost when the
        /// value is stored.
        /// </summary>
        public DateTime fechaAutorizacion { get { return this.GetAttribute<DateTime>("fechaAutorizacion", default(DateTime)); } set { SetAttribute("fechaAutorizacion", value.ToString("yyyy-MM-dd")); } }

        /// <summary>
        /// An empty legend throws with the message below; a null one fails earlier on Length with a
        /// NullReferenceException.
        /// </summary>
        public string leyenda { get { return this.GetAttribute("leyenda", (string)null); } set { if(value.Length<1) throw new Exception("El valor de Leyenda no es válido, debe contener al menos 1 carácter"); SetAttribute("leyenda", value); } }
    }
}
