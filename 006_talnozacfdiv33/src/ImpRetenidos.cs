/*
 * Holds one retained-tax entry of a retenciones document as string attributes. The two amounts are
 * exposed as decimals and converted on every read and write.
 */
using System;


namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Representa el nodo ImpRetenidos del comprobante.
    /// </summary>
    public class ImpRetenidos : ElementCFDI
    {

        public ImpRetenidos()
        {
            this.Prefix = "retenciones";
            this.Id = "ImpRetenidos";
            // Registers the four attribute names up front; the typed properties below only read
            // and assign these keys.
            this.Attributes.Add( "BaseRet" );
            this.Attributes.Add( "Impuesto" );
            this.Attributes.Add( "montoRet" );
            this.Attributes.Add( "TipoPagoRet" );
        }

        public decimal BaseRet
        {
            get
            {
                // A null stored value reads as zero. Any other string goes to Convert.ToDecimal,
                // which uses the current culture and throws FormatException on non-numeric text.
                if ( this.Attributes[ "BaseRet" ] != null )
                {
                    return Convert.ToDecimal( this.Attributes[ "BaseRet" ] );
                }
                else
                {
                    return decimal.Zero;
                }
            }
            set
            {
                // Stored with decimal.ToString under the current culture; for example, 1500.50m
                // becomes "1500.50" where the period is the separator, so values read back
                // correctly in that same culture.
                this.Attributes[ "BaseRet" ] = value.ToString();
            }
        }

        public string Impuesto
        {
            get
            {
                return this.Attributes[ "Impuesto" ];
            }
            set
            {
                this.Attributes[ "Impuesto" ] = value;
            }
        }

        public decimal montoRet
        {
            get
            {
                if ( this.Attributes[ "montoRet" ] != null )
                {
                    return Convert.ToDecimal( this.Attributes[ "montoRet" ] );
                }
                else
                {
                    return decimal.Zero;
                }
            }
            set
            {
                this.Attributes[ "montoRet" ] = value.ToString();
            }
        }

        public string TipoPagoRet
        {
            get
            {
                return this.Attributes[ "TipoPagoRet" ];
            }
            set
            {
                this.Attributes[ "TipoPagoRet" ] = value;
            }
        }
    }
}
