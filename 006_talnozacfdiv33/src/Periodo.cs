/*
 * Holds the start month, end month and fiscal year of a retenciones document as string attributes,
 * read and written as integers.
 */
using System;


namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Representa el nodo Periodo del comprobante.
    /// </summary>
    public class Periodo : ElementCFDI
    {

        public Periodo()
        {
            this.Prefix = "retenciones";
            this.Id = "Periodo";
            this.Attributes.Add( "MesIni" );
            this.Attributes.Add( "MesFin" );
            this.Attributes.Add( "Ejerc" );
        }

        public int MesIni
        {
            get
            {
                int Valor;
                // TryParse leaves Valor at 0 when the attribute is null or not an integer, so bad
                // data reads as 0 instead of throwing. No 1–12 range is checked, so "13" reads as
                // 13.
                Int32.TryParse( this.Attributes[ "MesIni" ], out Valor );
                return Valor;
            }
            set
            {
                this.Attributes[ "MesIni" ] = value.ToString();
            }
        }

        public int MesFin
        {
            get
            {
                int Valor;
                Int32.TryParse( this.Attributes[ "MesFin" ], out Valor );
                return Valor;
            }
            set
            {
                this.Attributes[ "MesFin" ] = value.ToString();
            }
        }

        /// <summary>
        /// Exposed as Ejercicio but stored under the shorter attribute key "Ejerc".
        /// </summary>
        public int Ejercicio
        {
            get
            {
                int Valor;
                Int32.TryParse( this.Attributes[ "Ejerc" ], out Valor );
                return Valor;
            }
            set
            {
                this.Attributes[ "Ejerc" ] = value.ToString();
            }
        }

    }
}
