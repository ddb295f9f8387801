/*
 * Wraps an EntidadSNCF element with the nomina12 prefix, exposing its OrigenRecurso text attribute
 * and its MontoRecursoPropio amount, which is kept as invariant-culture text.
 */
using System;
using System.Xml.XPath;
using System.Xml.Schema;

namespace talnoza.cfdi.v33.complementos
{
    public class Nomina12EntidadSNCF: ElementCFDI
    {
        public Nomina12EntidadSNCF() : 
            base()
        {
            this.Prefix = "nomina12";
            this.Id = "EntidadSNCF";
        }

        public String OrigenRecurso
        {
            get
            {
                return this.Attribute("OrigenRecurso");
            }
            set
            {
                this.Attribute("OrigenRecurso", value);
            }
        }

        public Decimal MontoRecursoPropio
        {
            get
            {
                return System.Convert.ToDecimal(this.Attribute("MontoRecursoPropio"), System.Globalization.CultureInfo.InvariantCulture);
            }
            set
            {
                // Rounds to two places with the default to-even midpoint rule, so 12.345 is stored
                // as "12.34" and 5 as "5.00".
                this.Attribute("MontoRecursoPropio", Math.Round(value, 2).ToString("#0.00", System.Globalization.CultureInfo.InvariantCulture));
            }
        }   
    }
}
