/*
 * Models a non-business trust complement as a root with three child nodes under the
 * fideicomisonoempresarial prefix; the first child holds its own IntegracIngresos child. The
 * parameterless root constructor creates the children and exposes them through casting properties.
 * The five-argument constructor writes only the version and namespace attributes, sets stNamespace
 * and stxsd, and adds no children. IngresosOEntradas keeps three amounts as invariant-culture
 * decimal text, and IntegracIngresos keeps one text concept.
 */
using System;
using System.Globalization;

namespace talnoza.cfdi.v33.complementos.retenciones
{
    /// <summary>
    /// The default constructor stores a DeduccOSalidas instance under DeduccOSalidas, so the
    /// DeduccOSalidas getter's cast succeeds.
    /// </summary>
    public class FideicomisoNoEmpresarial : Complemento
    {
        private ElementCFDI oIngresosOEntradas = new ElementCFDI();
        private ElementCFDI oDeduccOSalidas = new ElementCFDI();
        private RetEfectFideicomiso oRetEfectFideicomiso = new RetEfectFideicomiso();

        public FideicomisoNoEmpresarial()
        {
            Prefix = "fideicomisonoempresarial";
            Id = "Fideicomisonoempresarial";

            Attributes.Add("Version", "1.0");

            IngresosOEntradas ingresosoentradas = new IngresosOEntradas();
            DeduccOSalidas deduccosalidas = new DeduccOSalidas();
            RetEfectFideicomiso retefectfideic = new RetEfectFideicomiso();

            // These keys must match the ones the properties index, or the getters will not find
            // their children.
            Childs.Add("IngresosOEntradas", ingresosoentradas);
            Childs.Add("DeduccOSalidas", deduccosalidas);
            Childs.Add("RetEfectFideicomiso", retefectfideic);
        }

        public FideicomisoNoEmpresarial(string id, string prefix, string version, string xmlns, string xsd)
        {
            Id = id;
            Prefix = prefix;
            Attributes.Add("version", version);
            Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            Attributes.Add("xmlns:" + prefix, xmlns);

            stNamespace = xmlns;
            stxsd = xsd;
        }
        /// <summary>
        /// A child stored under this key must be an IngresosOEntradas for the cast to succeed; the
        /// setter replaces the whole subtree, including its IntegracIngresos.
        /// </summary>
        public IngresosOEntradas IngresosOEntradas
        {
            get { return (IngresosOEntradas)Childs["IngresosOEntradas"]; }
            set { Childs["IngresosOEntradas"] = value; }
        }
        public DeduccOSalidas DeduccOSalidas
        {
            get { return (DeduccOSalidas)Childs["DeduccOSalidas"]; }
            set { Childs["DeduccOSalidas"] = value; }
        }

        /// <summary>
        /// Returns the object the parameterless constructor created, or whatever the setter stored
        /// last.
        /// </summary>
        public RetEfectFideicomiso RetEfectFideicomiso
        {
            get { return (RetEfectFideicomiso)Childs["RetEfectFideicomiso"]; }
            set { Childs["RetEfectFideicomiso"] = value; }
        }
    }

    public class IngresosOEntradas : ElementCFDI
    {
        /// <summary>
        /// The constructor places this same instance in Childs, so the field and the
        /// IntegracIngresos property share one object until the property's setter stores a
        /// different one.
        /// </summary>
        private IntegracIngresos oIntegracIngresos = new IntegracIngresos();

        public IngresosOEntradas()
        {
            Prefix = "fideicomisonoempresarial";
            Id = "IngresosOEntradas";

            Attributes.Add("MontTotEntradasPeriodo", null);
            Attributes.Add("PartPropAcumDelFideicom", null);
            Attributes.Add("PropDelMontTot", null);

            Childs.Add("IntegracIngresos", oIntegracIngresos);
        }

        /// <summary>
        /// Parsed and written with the invariant culture; an unset amount reads as 0, and a set one
        /// keeps the decimal's scale, so 5.0m is stored as "5.0".
        /// </summary>
        public decimal MontTotEntradasPeriodo
        {
            get { if (Attributes["MontTotEntradasPeriodo"] != null) return Convert.ToDecimal(Attributes["MontTotEntradasPeriodo"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["MontTotEntradasPeriodo"] = value.ToString(CultureInfo.InvariantCulture); }
        }
        public decimal PartPropAcumDelFideicom
        {
            get { if (Attributes["PartPropAcumDelFideicom"] != null) return Convert.ToDecimal(Attributes["PartPropAcumDelFideicom"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["PartPropAcumDelFideicom"] = value.ToString(CultureInfo.InvariantCulture); }
        }
        public decimal PropDelMontTot
        {
            get { if (Attributes["PropDelMontTot"] != null) return Convert.ToDecimal(Attributes["PropDelMontTot"], CultureInfo.InvariantCulture); else return 0; }
            set { Attributes["PropDelMontTot"] = value.ToString(CultureInfo.InvariantCulture); }
        }

        public IntegracIngresos IntegracIngresos
        {
            get { return (IntegracIngresos)Childs["IntegracIngresos"]; }
            set { Childs["IntegracIngresos"] = value; }
        }
    }

    public class IntegracIngresos : ElementCFDI
    {
        public IntegracIngresos()
        {
            Prefix = "fideicomisonoempresarial";
            Id = "IntegracIngresos";

            // Concepto starts as null and is stored as plain text with no parsing.
            Attributes.Add("Concepto", null); 
        }

        public string Concepto
        {
            get { return Attributes["Concepto"]; }
            set { Attributes["Concepto"] = value; }
        }
    }
}
