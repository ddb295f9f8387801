/*
 * Models the foreign-currency complement as a Complemento whose attributes are fixed at version
 * 1.0 plus tipoOperacion. It is built either empty or from an xPathNode, and that node's prefix
 * map must bind 'divisas' for the XPath in the reading constructor to resolve.
 */
namespace talnoza.cfdi.v33.complementos
{
        public class Divisas : Complemento
        {


                public Divisas() : base("Divisas", "divisas", "http://www.sat.gob.mx/divisas", "http://www.sat.gob.mx/sitio_internet/cfd/divisas/Divisas.xsd")
                {
                        this.Init();
                }
                
                public Divisas(xPathNode node) : base("Divisas", "divisas", "http://www.sat.gob.mx/divisas", "http://www.sat.gob.mx/sitio_internet/cfd/divisas/Divisas.xsd")
                {
                        this.Init();
                        // A missing attribute comes back from getValue as an empty string, not as
                        // null.
                        this.tipoOperacion = node.getValue("divisas:Divisas/@tipoOperacion");
                }
                
                private void Init()
                {
                        this.Attributes.Add("version", "1.0");
                        this.Attributes.Add("tipoOperacion", null);
                        this.SetGlobalNameSpace = true;
                }
                
                public string tipoOperacion
                {
                        get { return this.Attributes["tipoOperacion"]; }
                        set { this.Attributes["tipoOperacion"] = value; }
                }



        }
}
