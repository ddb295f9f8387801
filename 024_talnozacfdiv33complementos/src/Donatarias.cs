/*
 * Models the donee complement, version 1.1, with noAutorizacion, fechaAutorizacion and leyenda
 * held as strings in Attributes. It is built empty or read from an xPathNode whose prefix map
 * binds 'donat'. The date property converts between DateTime and the stored text.
 */
using System;

namespace talnoza.cfdi.v33.complementos
{
        public class Donatarias : Complemento
        {
                public Donatarias() : base("Donatarias", "donat", "http://www.sat.gob.mx/donat", "http://www.sat.gob.mx/sitio_internet/cfd/donat/donat11.xsd")
                {
                        init();
                }

                public Donatarias(xPathNode node) : base("Donatarias", "donat", "http://www.sat.gob.mx/donat", "http://www.sat.gob.mx/sitio_internet/cfd/donat/donat11.xsd")
                {
                        init();
                        this.noAutorizacion = node.getValue("donat:Donatarias/@noAutorizacion");
                        this.leyenda = node.getValue("donat:Donatarias/@leyenda");
                        // If fechaAutorizacion is absent, getValue yields an empty string and
                        // DateTime.Parse throws a FormatException; FabricaComplementos catches it
                        // and returns null instead of a Donatarias.
                        this.fechaAutorizacion = System.DateTime.Parse( node.getValue("donat:Donatarias/@fechaAutorizacion") );
                }


                private void init()
                {
                        this.Attributes.Add("version", "1.1");
                        this.Attributes.Add("noAutorizacion", null);
                        this.Attributes.Add("fechaAutorizacion", null);
                        this.Attributes.Add("leyenda", null);
                }

                public string noAutorizacion
                {
                        get { return this.Attributes["noAutorizacion"]; }
                        set { this.Attributes["noAutorizacion"] = value; }
                }

                public System.DateTime fechaAutorizacion
                {
                        // While the attribute is still null, Convert.ToDateTime returns
                        // DateTime.MinValue rather than throwing.
                        get { return Convert.ToDateTime( this.Attributes["fechaAutorizacion"] ); }
                        // Only the date is stored, in yyyy-MM-dd form, so any time of day in the
                        // value is dropped.
                        set { this.Attributes["fechaAutorizacion"] = value.ToString("yyyy-MM-dd"); }
                }

                public string leyenda
                {
                        get { return this.Attributes["leyenda"]; }
                        set { this.Attributes["leyenda"] = value; }
                }
        }
}
