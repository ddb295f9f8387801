/*
 * Wraps the cfdi:Impuestos child of a Concepto and gives access to its transfer and withholding
 * lists; each property appends its child node on first read when it is missing.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class ImpuestosConcepto : Element
    {
        private TrasladosConcepto _TransladosConcepto;
        private RetencionesConcepto _RetencionesConcepto; 

        public static string tagName { get { return "cfdi:Impuestos"; } }
        public ImpuestosConcepto()
        {
            Init();
        }

        public ImpuestosConcepto(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// Both cached shells are rebound to the current child dictionary on every read.
        /// </summary>
        public TrasladosConcepto TransladosConcepto
        {
            get
            {
                return this.GetChildByType<TrasladosConcepto>(TrasladosConcepto.tagName, ref _TransladosConcepto);
            }
        }
        public RetencionesConcepto RetencionesConcepto
        {
            get
            {
                return this.GetChildByType<RetencionesConcepto>(RetencionesConcepto.tagName, ref _RetencionesConcepto);
            }
        }
    }
}
