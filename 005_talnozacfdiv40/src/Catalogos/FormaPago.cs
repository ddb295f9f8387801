/*
 * Catalogue entry with many typed properties over Base's dictionary: yes/no/optional flags go
 * through GetAttAsSiNoOpcional, pattern texts through GetAtt, and every setter stores the value's
 * ToString under the same key it reads. ToString shows the Clave and Valor members joined by a
 * spaced dash.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Catalogos
{
    public class FormaPago : Base<FormaPago> 
    {
        public FormaPago() : base() { }

        public FormaPago(string clave, string valor) : base(clave, valor) { }

        /// <summary>
        /// These read the dictionary entries keyed clave and valor through GetAtt; ToString uses
        /// the Clave and Valor members instead.
        /// </summary>
        public string Clave_ { get { return this.GetAtt("clave"); } set { this.Dictionary["clave"] = value.ToString(); } }
        public string Descripcion { get { return this.GetAtt("valor"); } set { this.Dictionary["valor"] = value.ToString(); } }

        public SiNoOpcional Bancarizado { get { return this.GetAttAsSiNoOpcional("bancarizado"); } set { this.Dictionary["bancarizado"] = value.ToString(); } }
        /// <summary>
        /// The key keeps its accented ó, so it must be spelled exactly as here to find the entry.
        /// </summary>
        public SiNoOpcional NumOperacion { get { return this.GetAttAsSiNoOpcional("numerodeoperación"); } set { this.Dictionary["numerodeoperación"] = value.ToString(); } }
        public SiNoOpcional RFCOrdenante { get { return this.GetAttAsSiNoOpcional("rfcdelemisor"); } set { this.Dictionary["rfcdelemisor"] = value.ToString(); } }
        public SiNoOpcional CuentaOrdenante { get { return this.GetAttAsSiNoOpcional("cuentaordenante"); } set { this.Dictionary["cuentaordenante"] = value.ToString(); } }
        public string PatronCuentaOrdenante { get { return this.GetAtt("patronparacuentaordenante"); } set { this.Dictionary["patronparacuentaordenante"] = value.ToString(); } }
        public SiNoOpcional RFCBeneficiario { get { return this.GetAttAsSiNoOpcional("rfcdelemisor"); } set { this.Dictionary["rfcdelemisor"] = value.ToString(); } }
        public SiNoOpcional CuentaBeneficiario { get { return this.GetAttAsSiNoOpcional("cuentaordenante"); } set { this.Dictionary["cuentaordenante"] = value.ToString(); } }
        public string PatronCuentaBeneficiario { get { return this.GetAtt("formato"); } set { this.Dictionary["formato"] = value.ToString(); } }
        public SiNoOpcional TipoCadenaPago { get { return this.GetAttAsSiNoOpcional("tipocadenapago"); } set { this.Dictionary["tipocadenapago"] = value.ToString(); } }
        /// <summary>
        /// The key is the full run-together name; any other spelling reads a different entry.
        /// </summary>
        public SiNoOpcional NombreBancoOrdenanteExtranjero { get { return this.GetAttAsSiNoOpcional("nombredelbancoemisordelacuentaordenanteencasodeextranjero"); } set { this.Dictionary["nombredelbancoemisordelacuentaordenanteencasodeextranjero"] = value.ToString(); } }


        public override string ToString()
        {
            return Clave + " - " + Valor;
        }
    }
}
