/*
 * Models cce11:Receptor, holding a NumRegIdTrib attribute and a Domicilio child wrapped as
 * DomicilioReceptor.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.cce11
{
    public class Receptor : Element
    {
        public static string tagName => "cce11:Receptor";
        
        public string NumRegIdTrib
        {
            get { return GetAttribute("NumRegIdTrib", null); }
            set
            {
                // This is the same 6 to 40 length rule as Propietario and Destinatario, with no
                // character test. Null fails on Length.
                if (value.Length < 6 || value.Length > 40)
                    throw new Exception("El valor de Num. Reg. Id Trib. no es válido, debe contener una longitud mínima de 6 caracteres y máxima de 40");
                SetAttribute("NumRegIdTrib", value);
            }
        }
        private DomicilioReceptor _DomicilioReceptor;
        public DomicilioReceptor DomicilioReceptor => GetChildByType(DomicilioReceptor.tagName, ref _DomicilioReceptor);
        public Receptor() { Init(); } public Receptor(IDictionary<string, object> element) : base(element) { Init(); } public override void Init() { TagName = tagName; }

    }
}
