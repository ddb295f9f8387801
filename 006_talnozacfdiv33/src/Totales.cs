/*
 * Holds the totals of a retenciones document: four amounts stored as string attributes and read
 * back as decimals, plus a set of ImpRetenidos children. One ImpRetenidos child exists from
 * construction, and more are appended through agregarImpRetenidos.
 */
using System;
using System.Linq;


namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Representa el nodo Totales del comprobante.
    /// </summary>
    public class Totales : ElementCFDI
    {

        public Totales()
        {
            this.Prefix = "retenciones";
            this.Id = "Totales";
            this.Attributes.Add( "montoTotOperacion" );
            this.Attributes.Add( "montoTotGrav" );
            this.Attributes.Add( "montoTotExent" );
            this.Attributes.Add( "montoTotRet" );
            // This default child occupies the key "ImpRetenidos" and counts toward Childs.Count,
            // which the numbered keys added later depend on.
            this.Childs.Add( "ImpRetenidos", new ImpRetenidos() );
        }

        public decimal montoTotOperacion
        {
            get
            {
                // A null value reads as zero. Other text is parsed by Convert.ToDecimal in the
                // current culture and throws FormatException if it is not numeric. The other three
                // totals follow the same pattern.
                if ( this.Attributes[ "montoTotOperacion" ] != null )
                {
                    return Convert.ToDecimal( this.Attributes[ "montoTotOperacion" ] );
                }
                else
                {
                    return decimal.Zero;
                }
            }
            set
            {
                this.Attributes[ "montoTotOperacion" ] = value.ToString();
            }
        }

        public decimal montoTotGrav
        {
            get
            {
                if ( this.Attributes[ "montoTotGrav" ] != null )
                {
                    return Convert.ToDecimal( this.Attributes[ "montoTotGrav" ] );
                }
                else
                {
                    return decimal.Zero;
                }
            }
            set
            {
                this.Attributes[ "montoTotGrav" ] = value.ToString();
            }
        }

        public decimal montoTotExent
        {
            get
            {
                if ( this.Attributes[ "montoTotExent" ] != null )
                {
                    return Convert.ToDecimal( this.Attributes[ "montoTotExent" ] );
                }
                else
                {
                    return decimal.Zero;
                }
            }
            set
            {
                this.Attributes[ "montoTotExent" ] = value.ToString();
            }
        }

        public decimal montoTotRet
        {
            get
            {
                if ( this.Attributes[ "montoTotRet" ] != null )
                {
                    return Convert.ToDecimal( this.Attributes[ "montoTotRet" ] );
                }
                else
                {
                    return decimal.Zero;
                }
            }
            set
            {
                this.Attributes[ "montoTotRet" ] = value.ToString();
            }
        }

        public void agregarImpRetenidos( ImpRetenidos ImpRetenidos )
        {
            // The key suffix is the child count at call time. With only the default child present,
            // the first added entry becomes "ImpRetenidos_1" and the next "ImpRetenidos_2". Keys
            // stay distinct only while children are added and never removed.
            this.Childs.Add( string.Format( "ImpRetenidos_{0}", this.Childs.Count ), ImpRetenidos );
        }
    }
}
