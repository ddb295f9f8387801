/*
 * Models the issuer and the tax block of a CFDI as ElementCFDI nodes whose XML attributes live as
 * strings in the inherited Attributes map. Each constructor sets Id and the cfdi Prefix and
 * registers its attribute keys with null values, and typed properties convert between those
 * strings and decimals, enum codes or text. Impuestos creates two container children, Retenciones
 * and Traslados, in its constructor; AgregarTraslado and AgregarRetencion append nodes under them,
 * and the Traslados and Retenciones lists read them back. Amounts are written with the number of
 * decimals in each instance's Decimales.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Keeps issuer data as three text attributes that the properties read and write directly, with
    /// no parsing.
    /// </summary>
    public class Emisor : ElementCFDI
    {
        public Emisor()
        {
            Id = "Emisor";
            Prefix = "cfdi";

            // The keys start as null, so each property returns null until a value is assigned.
            Attributes.Add("Rfc", null);
            Attributes.Add("Nombre", null);
            Attributes.Add("RegimenFiscal", null);
        }

        public string Rfc
        {
            get { return Attributes["Rfc"]; }
            set { Attributes["Rfc"] = value; }
        }
        public string Nombre
        {
            get { return Attributes["Nombre"]; }
            set { Attributes["Nombre"] = value; }
        }
        public string RegimenFiscal
        {
            get { return Attributes["RegimenFiscal"]; }
            set { Attributes["RegimenFiscal"] = value; }
        }
    }


    public class Impuestos : ElementCFDI
    {
        /// <summary>
        /// Sets the decimals for the total setters' format and the getters' rounding; it is read at
        /// each call, so changing it affects only later reads and writes.
        /// </summary>
        public int Decimales { get; set; }

        // Indica si los totales de impuestos trasladados y retenidos es opcional.
        // Cuando son opcionales no se muestran dentro del xml si no se declaro totales diferentes de 0
        public static bool NoForzarTotalImpuestosTrasladados { get; set; }

        public Impuestos()
        {
            Decimales = 2;

            // The static flag is read here, at construction, so changing
            // NoForzarTotalImpuestosTrasladados affects only Impuestos objects created afterwards;
            // TotalImpuestosRetenidos is always registered this way, TotalImpuestosTrasladados
            // only when the flag is true.
            AddConditionalNumAttribute("TotalImpuestosRetenidos");
            if (NoForzarTotalImpuestosTrasladados)
                AddConditionalNumAttribute("TotalImpuestosTrasladados");

            Id = "Impuestos";
            Prefix = "cfdi";

            Attributes.Add("TotalImpuestosRetenidos", null);
            Attributes.Add("TotalImpuestosTrasladados", null);

            //Elementos hijos de impuestos
            ElementCFDI Retenciones = new ElementCFDI();
            Retenciones.Id = "Retenciones";
            Retenciones.Prefix = "cfdi";
            // Both containers must exist before any Agregar, Vaciar or list call, since those
            // index Childs by these exact keys.
            Childs.Add("Retenciones", Retenciones);

            ElementCFDI Traslados = new ElementCFDI();
            Traslados.Id = "Traslados";
            Traslados.Prefix = "cfdi";
            Childs.Add("Traslados", Traslados);
        }

        public decimal totalImpuestosRetenidos
        {
            get
            {
                // An unset total reads as 0; stored text is parsed with the current culture and
                // rounded half to even, so 2.345 with Decimales 2 reads as 2.34.
                if (Attributes["TotalImpuestosRetenidos"] != null)
                    return Math.Round(Convert.ToDecimal(Attributes["TotalImpuestosRetenidos"]), Decimales);
                else
                    return 0;
            }
            // The format keeps at least one integer digit and exactly Decimales decimals, rounding
            // the value: with Decimales 2, 1234.5 becomes "1234.50" and 0.5 becomes "0.50"; the
            // decimal separator follows the current culture.
            set { Attributes["TotalImpuestosRetenidos"] = value.ToString("#######0." + new string('0', Decimales)); }
        }

        public decimal totalImpuestosTrasladados
        {
            get
            {
                if (Attributes["TotalImpuestosTrasladados"] != null)
                    return Math.Round(Convert.ToDecimal(Attributes["TotalImpuestosTrasladados"]), Decimales);
                else
                    return 0;
            }
            set { Attributes["TotalImpuestosTrasladados"] = value.ToString("#######0." + new string('0', Decimales)); }
        }


        /// <summary>
        /// Función para listar todos los traslados del nodo Impuestos
        /// </summary>
        /// <returns></returns>
        public List<Traslado> Traslados { get { return enlistTraslados(); } }
        /// <summary>
        /// Función para listar todos las retenciones del nodo Impuestos
        /// </summary>
        /// <returns></returns>
        public List<Retencion> Retenciones { get { return enlistRetenciones(); } }
        /// <summary>
        /// The key is the container's current child count, so the first traslado is stored as
        /// Traslado0 and the next as Traslado1; after VaciarTraslados the numbering starts again at
        /// 0.
        /// </summary>
        public void AgregarTraslado(Traslado Traslado)
        { Childs["Traslados"].Childs.Add(string.Format("Traslado{0}", Childs["Traslados"].Childs.Count), Traslado); }
        /// <summary>
        /// Retention keys carry an underscore, giving Retencion_0, Retencion_1 and so on.
        /// </summary>
        public void AgregarRetencion(Retencion Retencion)
        { Childs["Retenciones"].Childs.Add(string.Format("Retencion_{0}", Childs["Retenciones"].Childs.Count), Retencion); }

        /// <summary>
        /// Clears only the container's children; the Traslados node itself stays, so later calls
        /// still find it.
        /// </summary>
        public void VaciarTraslados() { Childs["Traslados"].Childs.Clear(); }
        public void VaciarRetenciones() { Childs["Retenciones"].Childs.Clear(); }

        #region Funciones privadas de Impuestos...
        /// <summary>
        /// Builds a new list on each call that holds the same node objects, so adding to or
        /// removing from the list does not change the element; a child that is not a Traslado
        /// appears as null because of the as cast.
        /// </summary>
        private List<Traslado> enlistTraslados()
        {
            List<Traslado> nodos = new List<Traslado>();

            foreach (KeyValuePair<string, ElementCFDI> traslado in this.Childs["Traslados"].Childs)
            {
                nodos.Add(traslado.Value as Traslado);
            }

            return nodos;
        }

        private List<Retencion> enlistRetenciones()
        {
            List<Retencion> nodos = new List<Retencion>();

            foreach (KeyValuePair<string, ElementCFDI> retencion in this.Childs["Retenciones"].Childs)
            {
                nodos.Add(retencion.Value as Retencion);
            }

            return nodos;
        }

        #endregion
    }

    public class Traslado : ElementCFDI
    {
        public int Decimales { get; set; }

        public Traslado()
        {
            Decimales = 2;

            Id = "Traslado";
            Prefix = "cfdi";
            Attributes.Add("Impuesto", null);
            Attributes.Add("TipoFactor", null);
            Attributes.Add("TasaOCuota", null);
            Attributes.Add("Importe", null);
        }

        /// <summary>
        /// "001" reads as ISR, "002" as IVA and "003" as IEPS; null or any other text also reads as
        /// IVA.
        /// </summary>
        public ImpuestosTrasladados impuesto
        {
            get
            {
                switch (Attributes["Impuesto"])
                {
                    case "001": return ImpuestosTrasladados.ISR;
                    case "002": return ImpuestosTrasladados.IVA;
                    case "003": return ImpuestosTrasladados.IEPS;
                    default: return ImpuestosTrasladados.IVA;
                }
            }
            set
            {
                switch (value)
                {
                    case ImpuestosTrasladados.IVA: Attributes["Impuesto"] = "002"; break;
                    // ISH is rejected with an exception rather than stored; enum values not listed
                    // fall back to "002".
                    case ImpuestosTrasladados.ISH: throw new Exception("Impuesto definido no válido");
                    case ImpuestosTrasladados.IEPS: Attributes["Impuesto"] = "003"; break;
                    case ImpuestosTrasladados.ISR: Attributes["Impuesto"] = "001"; break;
                    default: Attributes["Impuesto"] = "002"; break;
                }
            }
        }
        public string TipoFactor
        {
            get { return Attributes["TipoFactor"]; }
            set { Attributes["TipoFactor"] = value; }
        }
        public decimal TasaOCuota
        {
            get
            {
                if (Attributes["TasaOCuota"] != null)
                    return Convert.ToDecimal(Attributes["TasaOCuota"]);
                else
                    return 0;
            }
            // Always six decimals, whatever Decimales is: 0.16 becomes "0.160000".
            set { Attributes["TasaOCuota"] = value.ToString("#######0.000000"); }
        }
        public decimal Importe
        {
            get
            {
                if (Attributes["Importe"] != null)
                    return Convert.ToDecimal(Attributes["Importe"]);
                else
                    return 0;
            }
            // Uses Decimales like the totals, but the getter does not round; it only parses the
            // text with the current culture.
            set { Attributes["Importe"] = value.ToString("#0." + new string('0', Decimales)); }
        }
    }

    public class Retencion : ElementCFDI
    {
        public int Decimales { get; set; }

        public Retencion()
        {
            Decimales = 2;

            Id = "Retencion";
            Prefix = "cfdi";
            Attributes.Add("Impuesto", null);
            Attributes.Add("Importe", null);
        }
        public ImpuestosRetenidos impuesto
        {
            get
            {
                switch (Attributes["Impuesto"])
                {
                    case "001": return ImpuestosRetenidos.ISR;
                    case "002": return ImpuestosRetenidos.IVA;
                    case "003": return ImpuestosRetenidos.IEPS;
                    default: return ImpuestosRetenidos.IVA;
                }
            }
            set
            {
                string imp;
                switch (value)
                {
                    case ImpuestosRetenidos.ISR: imp = "001"; break;
                    case ImpuestosRetenidos.IVA: imp = "002"; break;
                    case ImpuestosRetenidos.IEPS: imp = "003"; break;
                    // Unlike Traslado's setter, any other value throws before Attributes is
                    // written, leaving the previous code in place.
                    default: throw new Exception("Impuesto de retención no definido");
                }
                Attributes["Impuesto"] = imp;
            }
        }
        public decimal importe
        {
            get
            {
                if (Attributes["Importe"] != null)
                    return Convert.ToDecimal(Attributes["Importe"]);
                else
                    return 0;
            }
            // Keeps at least one integer digit and Decimales decimals, so 7 becomes "7.00" with
            // the default of 2.
            set { Attributes["Importe"] = value.ToString("##0." + new string('0', Decimales)); }
        }
    }
}
