/*
 * Defines CFDI 3.3 enumerations and a set of retention complement classes that keep their data in
 * the inherited Attributes map, keyed by attribute name, and their nested elements in the
 * inherited Childs map. Each parameterless constructor sets Prefix and Id and seeds its attribute
 * keys, mostly with null and some with Version "1.0". Typed properties then read and write those
 * keys: string properties pass the text through, and decimal properties format with ToString,
 * parse with Convert.ToDecimal and read a null entry as zero. Child elements are created in the
 * parameterless constructors and reached through casting properties. Each complement also has a
 * five-argument constructor that fills the version and XML namespace attributes and the
 * stNamespace and stxsd members instead.
 */
using System;

namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Kinds of voucher. The members take the implicit values 0 through 5 in declaration order
    /// (ingreso 0, Retencion 5), so reordering or inserting a member changes the number behind any
    /// stored or cast value while the names stay the same.
    /// </summary>
    public enum TipoDeComprobante
    {
        ingreso,
        egreso,
        traslado,
        Nomina,
        Pago,
        Retencion
    }

    /// <summary>
    /// Stamp state of a document, numbered sinSello 0, Sellado 1 and Timbrado 2 by declaration
    /// order. A numeric comparison such as status &gt;= Sellado depends on that order staying as
    /// written.
    /// </summary>
    public enum EstatusCFDI
    {
        sinSello,
        Sellado,
        Timbrado
    }

    /// <summary>
    /// Taxes that can be withheld. The members share names with ImpuestosTrasladados but belong to
    /// a separate type with different numbers: IVA is 1 here and 0 there. Converting between the
    /// two through an int cast therefore lands on the wrong tax, while converting by name keeps the
    /// meaning.
    /// </summary>
    public enum ImpuestosRetenidos
    {
        ISR,
        IVA,
        IEPS
    }

    /// <summary>
    /// Taxes that can be transferred. ISR is last here (3) but first (0) in ImpuestosRetenidos, and
    /// ISH has no counterpart by name in ImpuestosRetenidos, so a name-based conversion has no
    /// target for it.
    /// </summary>
    public enum ImpuestosTrasladados
    {
        IVA,
        ISH,
        IEPS,
        ISR
    }
}

#region complementos

namespace talnoza.cfdi.v33.complementos.retenciones
{
    /// <summary>
    /// Nested element written with the fideicomisonoempresarial prefix. It holds three decimal
    /// amounts and one IntegracEgresos child, and all four entries exist from construction. The
    /// amounts start as null, so their getters read zero until a value is set.
    /// </summary>
    public class DeduccOSalidas : ElementCFDI
    {
        /// <summary>
        /// Created at field initialization, which runs before the constructor body, so this is the
        /// exact instance the constructor registers in Childs. Replacing the child through the
        /// IntegracEgresos setter changes only the Childs entry; this field keeps pointing at the
        /// first instance.
        /// </summary>
        IntegracEgresos oIntegracEgresos = new IntegracEgresos();

        public DeduccOSalidas()
        {
            this.Prefix = "fideicomisonoempresarial";
            this.Id = "DeduccOSalidas";
            // Null marks an attribute as not yet given. The decimal getters turn that null into
            // zero rather than passing it to Convert.ToDecimal.
            this.Attributes.Add("MontTotEgresPeriodo", null);
            this.Attributes.Add("PartPropDelFideicom", null);
            this.Attributes.Add("PropDelMontTot", null);
            this.Childs.Add("IntegracEgresos", oIntegracEgresos);
        }
        /// <summary>
        /// Stored as text. The setter writes value.ToString() and the getter parses with
        /// Convert.ToDecimal, both under the current culture: 1234.5 is kept as "1234.5" under a
        /// dot-decimal culture and as "1234,5" under a comma-decimal one, and it reads back as
        /// 1234.5 while the culture stays the same. Text that is not a number makes the getter
        /// throw FormatException.
        /// </summary>
        public decimal MontTotEgresPeriodo
        {
            get
            {
                // This null check is the only thing that keeps an unset entry from reaching the
                // parse; an empty string is not null and still goes to Convert.ToDecimal.
                if (this.Attributes["MontTotEgresPeriodo"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotEgresPeriodo"]);
                else
                    return decimal.Zero;
            }
            set
            {
                // A decimal can never be null, so once this setter has run the entry is never null
                // again. Setting 0 stores "0", and the getter returns zero both when the value is
                // unset and when it is zero; only the raw Attributes entry tells the two apart.
                this.Attributes["MontTotEgresPeriodo"] = value.ToString();
            }
        }

        /// <summary>
        /// Same text round trip as MontTotEgresPeriodo; a null entry reads as zero.
        /// </summary>
        public decimal PartPropDelFideicom
        {
            get
            {
                if (this.Attributes["PartPropDelFideicom"] != null)
                    return Convert.ToDecimal(this.Attributes["PartPropDelFideicom"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["PartPropDelFideicom"] = value.ToString();
            }
        }

        public decimal PropDelMontTot
        {
            get
            {
                if (this.Attributes["PropDelMontTot"] != null)
                    return Convert.ToDecimal(this.Attributes["PropDelMontTot"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["PropDelMontTot"] = value.ToString();
            }
        }

        /// <summary>
        /// Exposes the child registered under "IntegracEgresos". The getter casts, so an object of
        /// another type stored under that key throws InvalidCastException, and a null stored
        /// through the setter comes back as null.
        /// </summary>
        public IntegracEgresos IntegracEgresos
        {
            get { return (IntegracEgresos)this.Childs["IntegracEgresos"]; }

            set { this.Childs["IntegracEgresos"] = value; }
        }

    }

    /// <summary>
    /// Child element of DeduccOSalidas with a single text attribute, ConceptoS, seeded as null.
    /// </summary>
    public class IntegracEgresos : ElementCFDI
    {
        public IntegracEgresos()
        {
            this.Prefix = "fideicomisonoempresarial";
            this.Id = "IntegracEgresos";
            this.Attributes.Add("ConceptoS", null);
        }
        /// <summary>
        /// No conversion or check: whatever string is set, including null or empty, is stored and
        /// returned as given, and setting null returns the entry to its initial state.
        /// </summary>
        public string ConceptoS
        {
            get
            {
                return this.Attributes["ConceptoS"];
            }
            set
            {
                this.Attributes["ConceptoS"] = value;
            }
        }
    }

    /// <summary>
    /// Nested element with the same fideicomisonoempresarial prefix, pairing a decimal amount with
    /// a free-text description.
    /// </summary>
    public class RetEfectFideicomiso : ElementCFDI
    {
        public RetEfectFideicomiso()
        {
            this.Prefix = "fideicomisonoempresarial";
            this.Id = "RetEfectFideicomiso";
            this.Attributes.Add("MontRetRelPagFideic", null);
            this.Attributes.Add("DescRetRelPagFideic", null);
        }
        /// <summary>
        /// Decimal kept as culture-formatted text; a null entry reads as zero.
        /// </summary>
        public decimal MontRetRelPagFideic
        {
            get
            {
                if (this.Attributes["MontRetRelPagFideic"] != null)
                    return Convert.ToDecimal(this.Attributes["MontRetRelPagFideic"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontRetRelPagFideic"] = value.ToString();
            }
        }

        /// <summary>
        /// Plain text with no length or content check.
        /// </summary>
        public string DescRetRelPagFideic
        {
            get
            {
                return this.Attributes["DescRetRelPagFideic"];
            }
            set
            {
                this.Attributes["DescRetRelPagFideic"] = value;
            }
        }
    }

}

namespace talnoza.cfdi.v33.complementos.retenciones
{
    #region complemet Intereses
    /// <summary>
    /// Interest complement. The parameterless constructor sets the prefix "intereses", adds Version
    /// "1.0", and seeds six data attributes as null: three strings and three decimals.
    /// </summary>
    public class Intereses : Complemento
    {
        public Intereses()
        {
            this.Prefix = "intereses";
            this.Id = "Intereses";
            this.Attributes.Add("Version", "1.0");
            this.Attributes.Add("SistFinanciero", null);
            this.Attributes.Add("RetiroAORESRetInt", null);
            this.Attributes.Add("OperFinancDerivad", null);
            this.Attributes.Add("MontIntNominal", null);
            this.Attributes.Add("MontIntReal", null);
            this.Attributes.Add("Perdida", null);
        }

        /// <summary>
        /// Builds the complement from an explicit id, prefix, version, namespace and schema file.
        /// It adds only the version, under the lowercase key "version", and the namespace
        /// declarations. The six data keys seeded by the parameterless constructor are not added
        /// here.
        /// </summary>
        public Intereses(string id, string prefix, string version, string xmlns, string xsd)
        {
            this.Id = id;
            this.Prefix = prefix;
            this.Attributes.Add("version", version);
            // Declares the xsi prefix for the standard XML Schema instance namespace, which gives
            // the schemaLocation attribute its meaning as a schema hint.
            this.Attributes.Add("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
            // schemaLocation holds the namespace and the schema location separated by one space:
            // for xmlns "urn:a" and xsd "a.xsd" the value is "urn:a a.xsd". A null xsd gives
            // "urn:a " with a trailing space, because string concatenation treats null as empty.
            this.Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            // Binds the chosen prefix to the namespace. The prefix "intereses" yields the key
            // "xmlns:intereses" with the namespace as its value, which lets elements written with
            // that prefix resolve to it.
            this.Attributes.Add("xmlns:" + prefix, xmlns);
            // The namespace and schema file are also kept in the inherited stNamespace and stxsd
            // members, separately from the attribute text above.
            this.stNamespace = xmlns;
            this.stxsd = xsd;
        }

        /// <summary>
        /// String attribute passed through unchanged; null or empty text is stored as given.
        /// </summary>
        public string SistFinanciero
        {
            get
            {
                return this.Attributes["SistFinanciero"];
            }
            set
            {
                this.Attributes["SistFinanciero"] = value;
            }
        }

        public string RetiroAORESRetInt
        {
            get
            {
                return this.Attributes["RetiroAORESRetInt"];
            }
            set
            {
                this.Attributes["RetiroAORESRetInt"] = value;
            }
        }

        public string OperFinancDerivad
        {
            get
            {
                return this.Attributes["OperFinancDerivad"];
            }
            set
            {
                this.Attributes["OperFinancDerivad"] = value;
            }
        }
        
        /// <summary>
        /// Decimal stored as text; null reads as zero and non-numeric text throws FormatException.
        /// </summary>
        public decimal MontIntNominal
        {
            get
            {
                if (this.Attributes["MontIntNominal"] != null)
                    return Convert.ToDecimal(this.Attributes["MontIntNominal"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontIntNominal"] = value.ToString();
            }
        }

        public decimal MontIntReal
        {
            get
            {
                if (this.Attributes["MontIntReal"] != null)
                    return Convert.ToDecimal(this.Attributes["MontIntReal"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontIntReal"] = value.ToString();
            }
        }

        /// <summary>
        /// Same text round trip. Nothing here limits the range, so a negative value such as -250.75
        /// is stored with its minus sign and read back negative.
        /// </summary>
        public decimal Perdida
        {
            get
            {
                if (this.Attributes["Perdida"] != null)
                    return Convert.ToDecimal(this.Attributes["Perdida"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["Perdida"] = value.ToString();
            }
        }
    }
    #endregion
    
    #region complemento intereses Hipotecario
    /// <summary>
    /// Mortgage-interest complement. Its Id is "Intereseshipotecarios", with a lowercase h and
    /// different from the class name. Two string fields (CreditoDeInstFinanc and NumContrato) and
    /// four decimal amounts are seeded as null next to Version "1.0".
    /// </summary>
    public class InteresesHipotecarios : Complemento
    {
        public InteresesHipotecarios()
        {
            this.Prefix = "intereseshipotecarios";
            this.Id = "Intereseshipotecarios";
            this.Attributes.Add("Version", "1.0");
            this.Attributes.Add("CreditoDeInstFinanc", null);
            this.Attributes.Add("SaldoInsoluto", null);
            this.Attributes.Add("PropDeducDelCredit", null);
            this.Attributes.Add("MontTotIntNominalesDev", null);
            this.Attributes.Add("MontTotIntNominalesDevYPag", null);
            this.Attributes.Add("MontTotIntRealPagDeduc", null);
            this.Attributes.Add("NumContrato", null);

        }

        /// <summary>
        /// Same pattern as the other five-argument constructors: the version under "version", the
        /// xsi and prefix namespace declarations, and schemaLocation as xmlns, a space, then xsd.
        /// None of the seven data keys are added here.
        /// </summary>
        public InteresesHipotecarios(string id, string prefix, string version, string xmlns, string xsd)
        {
            this.Id = id;
            this.Prefix = prefix;
            this.Attributes.Add("version", version);
            this.Attributes.Add("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
            this.Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            this.Attributes.Add("xmlns:" + prefix, xmlns);
            this.stNamespace = xmlns;
            this.stxsd = xsd;
        }
        /// <summary>
        /// Kept as text, so any string, including null, is accepted as given.
        /// </summary>
        public string CreditoDeInstFinanc
        {
            get
            {
                return this.Attributes["CreditoDeInstFinanc"];
            }
            set
            {
                this.Attributes["CreditoDeInstFinanc"] = value;
            }
        }

        /// <summary>
        /// Decimal round trip through current-culture text; a null entry reads as zero.
        /// </summary>
        public decimal SaldoInsoluto
        {
            get
            {
                if (this.Attributes["SaldoInsoluto"] != null)
                    return Convert.ToDecimal(this.Attributes["SaldoInsoluto"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["SaldoInsoluto"] = value.ToString();
            }
        }

        /// <summary>
        /// Stored and parsed like the other amounts. Nothing here ties it to SaldoInsoluto or to
        /// the interest totals below.
        /// </summary>
        public decimal PropDeducDelCredit
        {
            get
            {
                if (this.Attributes["PropDeducDelCredit"] != null)
                    return Convert.ToDecimal(this.Attributes["PropDeducDelCredit"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["PropDeducDelCredit"] = value.ToString();
            }
        }
        public decimal MontTotIntNominalesDev
        {
            get
            {
                if (this.Attributes["MontTotIntNominalesDev"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotIntNominalesDev"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotIntNominalesDev"] = value.ToString();
            }
        }

        public decimal MontTotIntNominalesDevYPag
        {
            get
            {
                if (this.Attributes["MontTotIntNominalesDevYPag"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotIntNominalesDevYPag"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotIntNominalesDevYPag"] = value.ToString();
            }
        }

        public decimal MontTotIntRealPagDeduc
        {
            get
            {
                if (this.Attributes["MontTotIntRealPagDeduc"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotIntRealPagDeduc"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotIntRealPagDeduc"] = value.ToString();
            }
        }

        /// <summary>
        /// Text rather than a number, so a value with leading zeros such as "00123" is kept exactly
        /// as set.
        /// </summary>
        public string NumContrato
        {
            get
            {
                return this.Attributes["NumContrato"];
            }
            set
            {
                this.Attributes["NumContrato"] = value;
            }
        }

    }
    #endregion

    #region Operaciones Con Derivados
    /// <summary>
    /// Derivatives complement with two decimal amounts. Both start as null and so read as zero
    /// until set.
    /// </summary>
    public class OperacionesConDerivados : Complemento
    {
        public OperacionesConDerivados()
        {
            this.Prefix = "operacionesconderivados";
            this.Id = "Operacionesconderivados";
            this.Attributes.Add("Version", "1.0");
            this.Attributes.Add("MontGanAcum", null);
            this.Attributes.Add("MontPerdDed", null);
        }

        /// <summary>
        /// Five-argument constructor: it adds only the version and namespace attributes, and no
        /// MontGanAcum or MontPerdDed keys.
        /// </summary>
        public OperacionesConDerivados(string id, string prefix, string version, string xmlns, string xsd)
        {
            this.Id = id;
            this.Prefix = prefix;
            this.Attributes.Add("version", version);
            this.Attributes.Add("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
            this.Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            this.Attributes.Add("xmlns:" + prefix, xmlns);
            this.stNamespace = xmlns;
            this.stxsd = xsd;
        }


        /// <summary>
        /// Decimal round trip through culture-formatted text; null reads as zero.
        /// </summary>
        public decimal MontGanAcum
        {
            get
            {
                if (this.Attributes["MontGanAcum"] != null)
                    return Convert.ToDecimal(this.Attributes["MontGanAcum"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontGanAcum"] = value.ToString();
            }
        }

        /// <summary>
        /// Independent of MontGanAcum; setting one never changes the other.
        /// </summary>
        public decimal MontPerdDed
        {
            get
            {
                if (this.Attributes["MontPerdDed"] != null)
                    return Convert.ToDecimal(this.Attributes["MontPerdDed"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontPerdDed"] = value.ToString();
            }
        }
    }
    #endregion

    #region Pagos A Extranjeros
    /// <summary>
    /// Payments-abroad complement. The parameterless constructor creates one NoBeneficiario and one
    /// Beneficiario and registers both under their type names, so both child elements exist from
    /// the start.
    /// </summary>
    public class PagosAExtranjeros : Complemento
    {
        public PagosAExtranjeros()
        {
            this.Prefix = "pagosaextranjeros";
            this.Id = "Pagosaextranjeros";
            NoBeneficiario b = new NoBeneficiario();
            Beneficiario s = new Beneficiario();
            this.Attributes.Add("Version", "1.0");
            this.Attributes.Add("EsBenefEfectDelCobro", null);
            this.Childs.Add("NoBeneficiario", b);
            this.Childs.Add("Beneficiario", s);
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one registers no children and no
        /// EsBenefEfectDelCobro key, only the version and namespace attributes.
        /// </summary>
        public PagosAExtranjeros(string id, string prefix, string version, string xmlns, string xsd)
        {
            this.Id = id;
            this.Prefix = prefix;
            this.Attributes.Add("version", version);
            this.Attributes.Add("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
            this.Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            this.Attributes.Add("xmlns:" + prefix, xmlns);
            this.stNamespace = xmlns;
            this.stxsd = xsd;
        }
        
        /// <summary>
        /// String passed through as given.
        /// </summary>
        public string EsBenefEfectDelCobro
        {
            get
            {
                return this.Attributes["EsBenefEfectDelCobro"];
            }
            set
            {
                this.Attributes["EsBenefEfectDelCobro"] = value;
            }
        }

        /// <summary>
        /// The getter casts the Childs entry to NoBeneficiario, so a different object under that
        /// key throws InvalidCastException. The setter replaces the entry, and a null is stored as
        /// null.
        /// </summary>
        public NoBeneficiario NoBeneficiario
        {
            get { return (NoBeneficiario)this.Childs["NoBeneficiario"]; }

            set { this.Childs["NoBeneficiario"] = value; }
        }

        /// <summary>
        /// Same casting access for the Beneficiario child.
        /// </summary>
        public Beneficiario Beneficiario
        {
            get { return (Beneficiario)this.Childs["Beneficiario"]; }

            set { this.Childs["Beneficiario"] = value; }
        }
    }

    /// <summary>
    /// Child of PagosAExtranjeros with three text attributes, all seeded as null and stored without
    /// conversion.
    /// </summary>
    public class NoBeneficiario : ElementCFDI
    {
        public NoBeneficiario()
        {
            this.Prefix = "pagosaextranjeros";
            this.Id = "NoBeneficiario";
            this.Attributes.Add("PaisDeResidParaEfecFisc", null);
            this.Attributes.Add("ConceptoPago", null);
            this.Attributes.Add("DescripcionConcepto", null);

        }
        public string PaisDeResidParaEfecFisc
        {
            get
            {
                return this.Attributes["PaisDeResidParaEfecFisc"];
            }
            set
            {
                this.Attributes["PaisDeResidParaEfecFisc"] = value;
            }
        }
        public string ConceptoPago
        {
            get
            {
                return this.Attributes["ConceptoPago"];
            }
            set
            {
                this.Attributes["ConceptoPago"] = value;
            }
        }
        public string DescripcionConcepto
        {
            get
            {
                return this.Attributes["DescripcionConcepto"];
            }
            set
            {
                this.Attributes["DescripcionConcepto"] = value;
            }
        }
    }
    /// <summary>
    /// The other child of PagosAExtranjeros. Its ConceptoPago and DescripcionConcepto keys repeat
    /// those of NoBeneficiario but are set on a different object.
    /// </summary>
    public class Beneficiario : ElementCFDI
    {
        public Beneficiario() { 
			this.Prefix="pagosaextranjeros";
            this.Id = "Beneficiario";
            this.Attributes.Add("RFC", null);
            this.Attributes.Add("CURP", null);
            this.Attributes.Add("NomDenRazSocB", null);
            this.Attributes.Add("ConceptoPago", null);
            this.Attributes.Add("DescripcionConcepto", null);
        }
        /// <summary>
        /// Stored as plain text, with no length or format check here; the same holds for CURP.
        /// </summary>
        public string RFC
        {
            get
            {
                return this.Attributes["RFC"];
            }
            set
            {
                this.Attributes["RFC"] = value;
            }
        }
        public string CURP
        {
            get
            {
                return this.Attributes["CURP"];
            }
            set
            {
                this.Attributes["CURP"] = value;
            }
        }
        public string NomDenRazSocB
        {
            get
            {
                return this.Attributes["NomDenRazSocB"];
            }
            set
            {
                this.Attributes["NomDenRazSocB"] = value;
            }
        }
        public string ConceptoPago
        {
            get
            {
                return this.Attributes["ConceptoPago"];
            }
            set
            {
                this.Attributes["ConceptoPago"] = value;
            }
        }
        public string DescripcionConcepto
        {
            get
            {
                return this.Attributes["DescripcionConcepto"];
            }
            set
            {
                this.Attributes["DescripcionConcepto"] = value;
            }
        }
    }
    #endregion

    #region Planes De Retiro
    /// <summary>
    /// Retirement-plan complement with nine data attributes, three strings and six decimals, all
    /// null at first next to Version "1.0".
    /// </summary>
    public class PlanesDeRetiro : Complemento
    {
        public PlanesDeRetiro()
        {
            this.Prefix = "planesderetiro";
            this.Id = "Planesderetiro";
            this.Attributes.Add("Version", "1.0");
            this.Attributes.Add("SistemaFinanc", null);
            this.Attributes.Add("MontTotAportAnioInmAnterior", null);
            this.Attributes.Add("MontIntRealesDevengAniooInmAnt", null);
            this.Attributes.Add("HuboRetirosAnioInmAntPer", null);
            this.Attributes.Add("MontTotRetiradoAnioInmAntPer", null);
            this.Attributes.Add("MontTotExentRetiradoAnioInmAnt", null);
            this.Attributes.Add("MontTotExedenteAnioInmAnt", null);
            this.Attributes.Add("HuboRetirosAnioInmAnt", null);
            this.Attributes.Add("MontTotRetiradoAnioInmAnt", null);
        }

        /// <summary>
        /// Five-argument constructor: it adds the version and namespace attributes and none of the
        /// nine data keys.
        /// </summary>
        public PlanesDeRetiro(string id, string prefix, string version, string xmlns, string xsd)
        {
            this.Id = id;
            this.Prefix = prefix;
            this.Attributes.Add("version", version);
            this.Attributes.Add("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
            this.Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            this.Attributes.Add("xmlns:" + prefix, xmlns);
            this.stNamespace = xmlns;
            this.stxsd = xsd;
        }



        public string SistemaFinanc
        {
            get
            {
                return this.Attributes["SistemaFinanc"];
            }
            set
            {
                this.Attributes["SistemaFinanc"] = value;
            }
        }

        /// <summary>
        /// Each property reads and writes one key literal, so that literal must match the key
        /// seeded in the constructor, or getter and setter reach a different entry.
        /// </summary>
        public decimal MontTotAportAnioInmAnterior
        {
            get
            {
                if (this.Attributes["MontTotAportAnioInmAnterior"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotAportAnioInmAnterior"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotAportAnioInmAnterior"] = value.ToString();
            }
        }

        public decimal MontIntRealesDevengAniooInmAnt
        {
            get
            {
                if (this.Attributes["MontIntRealesDevengAniooInmAnt"] != null)
                    return Convert.ToDecimal(this.Attributes["MontIntRealesDevengAniooInmAnt"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontIntRealesDevengAniooInmAnt"] = value.ToString();
            }
        }

        /// <summary>
        /// Text rather than bool, so any string is accepted. Nothing here checks it against the
        /// decimal amounts that follow.
        /// </summary>
        public string HuboRetirosAnioInmAntPer
        {
            get
            {
                return this.Attributes["HuboRetirosAnioInmAntPer"];
            }
            set
            {
                this.Attributes["HuboRetirosAnioInmAntPer"] = value;
            }
        }

        public decimal MontTotRetiradoAnioInmAntPer
        {
            get
            {
                if (this.Attributes["MontTotRetiradoAnioInmAntPer"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotRetiradoAnioInmAntPer"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotRetiradoAnioInmAntPer"] = value.ToString();
            }
        }

        public decimal MontTotExentRetiradoAnioInmAnt
        {
            get
            {
                if (this.Attributes["MontTotExentRetiradoAnioInmAnt"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotExentRetiradoAnioInmAnt"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotExentRetiradoAnioInmAnt"] = value.ToString();
            }
        }

        public decimal MontTotExedenteAnioInmAnt
        {
            get
            {
                if (this.Attributes["MontTotExedenteAnioInmAnt"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotExedenteAnioInmAnt"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotExedenteAnioInmAnt"] = value.ToString();
            }
        }

        /// <summary>
        /// A separate key from HuboRetirosAnioInmAntPer; the two differ only by the "Per" suffix.
        /// </summary>
        public string HuboRetirosAnioInmAnt
        {
            get
            {
                return this.Attributes["HuboRetirosAnioInmAnt"];
            }
            set
            {
                this.Attributes["HuboRetirosAnioInmAnt"] = value;
            }
        }

        public decimal MontTotRetiradoAnioInmAnt
        {
            get
            {
                if (this.Attributes["MontTotRetiradoAnioInmAnt"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotRetiradoAnioInmAnt"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotRetiradoAnioInmAnt"] = value.ToString();
            }
        }



    }
    #endregion

    #region Premios
    /// <summary>
    /// Prize complement with EntidadFederativa as text and three decimal amounts.
    /// </summary>
    public class Premios : Complemento
    {
        public Premios()
        {
            this.Prefix = "premios";
            this.Id = "Premios";
            this.Attributes.Add("Version", "1.0");
            this.Attributes.Add("EntidadFederativa", null);
            this.Attributes.Add("MontTotPago", null);
            this.Attributes.Add("MontTotPagoGrav", null);
            this.Attributes.Add("MontTotPagoExent", null);

        }
        public Premios(string id, string prefix, string version, string xmlns, string xsd)
        {
            this.Id = id;
            this.Prefix = prefix;
            this.Attributes.Add("version", version);
            this.Attributes.Add("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
            this.Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            this.Attributes.Add("xmlns:" + prefix, xmlns);
            this.stNamespace = xmlns;
            this.stxsd = xsd;
        }
        public string EntidadFederativa
        {
            get
            {
                return this.Attributes["EntidadFederativa"];
            }
            set
            {
                this.Attributes["EntidadFederativa"] = value;
            }
        }

        /// <summary>
        /// The three amounts are independent entries, and nothing here makes MontTotPago equal
        /// MontTotPagoGrav plus MontTotPagoExent. For example, setting 100 and 60 leaves the exempt
        /// amount reading zero until it is set to 40.
        /// </summary>
        public decimal MontTotPago
        {
            get
            {
                if (this.Attributes["MontTotPago"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotPago"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotPago"] = value.ToString();
            }
        }
        public decimal MontTotPagoGrav
        {
            get
            {
                if (this.Attributes["MontTotPagoGrav"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotPagoGrav"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotPagoGrav"] = value.ToString();
            }
        }
        public decimal MontTotPagoExent
        {
            get
            {
                if (this.Attributes["MontTotPagoExent"] != null)
                    return Convert.ToDecimal(this.Attributes["MontTotPagoExent"]);
                else
                    return decimal.Zero;
            }
            set
            {
                this.Attributes["MontTotPagoExent"] = value.ToString();
            }
        }
    }
    #endregion

    #region Sector Financiero
    /// <summary>
    /// Financial-sector complement with three text attributes describing a trust, all seeded as
    /// null.
    /// </summary>
    public class SectorFinanciero : Complemento
    {
        public SectorFinanciero()
        {
            this.Prefix = "sectorfinanciero";
            this.Id = "SectorFinanciero";
            this.Attributes.Add("Version", "1.0");
            this.Attributes.Add("IdFideicom", null);
            this.Attributes.Add("NomFideicom", null);
            this.Attributes.Add("DescripFideicom", null);
        }

        /// <summary>
        /// Five-argument constructor: it adds the version and namespace attributes only.
        /// </summary>
        public SectorFinanciero(string id, string prefix, string version, string xmlns, string xsd)
        {
            this.Id = id;
            this.Prefix = prefix;
            this.Attributes.Add("version", version);
            this.Attributes.Add("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
            this.Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            this.Attributes.Add("xmlns:" + prefix, xmlns);
            this.stNamespace = xmlns;
            this.stxsd = xsd;
        }
        public string IdFideicom
        {
            get
            {
                return this.Attributes["IdFideicom"];
            }
            set
            {
                this.Attributes["IdFideicom"] = value;
            }
        }

        public string NomFideicom
        {
            get
            {
                return this.Attributes["NomFideicom"];
            }
            set
            {
                this.Attributes["NomFideicom"] = value;
            }
        }

        public string DescripFideicom
        {
            get
            {
                return this.Attributes["DescripFideicom"];
            }
            set
            {
                this.Attributes["DescripFideicom"] = value;
            }
        }
    }
    #endregion


    #region Timbre
    /// <summary>
    /// Stamp complement with the prefix "tfd" and the Id "TimbreFiscalDigital", which differs from
    /// the class name. All five data attributes are strings, so the UUID, the stamp date and the
    /// seals are stored as given with no parsing.
    /// </summary>
    public class TimbradoFiscalDigital : Complemento
    {
        public TimbradoFiscalDigital()
        {
            this.Prefix = "tfd";
            this.Id = "TimbreFiscalDigital";
            this.Attributes.Add("Version", "1.0");
            this.Attributes.Add("UUID", null);
            this.Attributes.Add("FechaTimbrado", null);
            this.Attributes.Add("selloCFD", null);
            this.Attributes.Add("noCertificadoSAT", null);
            this.Attributes.Add("selloSAT", null);
        }

        /// <summary>
        /// Five-argument constructor: it adds the version and namespace attributes but none of the
        /// five stamp keys.
        /// </summary>
        public TimbradoFiscalDigital(string id, string prefix, string version, string xmlns, string xsd)
        {
            this.Id = id;
            this.Prefix = prefix;
            this.Attributes.Add("version", version);
            this.Attributes.Add("xmlns:xsi", @"http://www.w3.org/2001/XMLSchema-instance");
            this.Attributes.Add("xsi:schemaLocation", xmlns + " " + xsd);
            this.Attributes.Add("xmlns:" + prefix, xmlns);
            this.stNamespace = xmlns;
            this.stxsd = xsd;
        }

        public string UUID
        {
            get
            {
                return this.Attributes["UUID"];
            }
            set
            {
                this.Attributes["UUID"] = value;
            }
        }
        /// <summary>
        /// The date is kept as text, with no DateTime parsing or formatting, so the stored string
        /// is exactly what the caller set.
        /// </summary>
        public string FechaTimbrado
        {
            get
            {
                return this.Attributes["FechaTimbrado"];
            }
            set
            {
                this.Attributes["FechaTimbrado"] = value;
            }
        }
        /// <summary>
        /// Stored and returned unchanged, like selloSAT below.
        /// </summary>
        public string selloCFD
        {
            get
            {
                return this.Attributes["selloCFD"];
            }
            set
            {
                this.Attributes["selloCFD"] = value;
            }
        }
        public string noCertificadoSAT
        {
            get
            {
                return this.Attributes["noCertificadoSAT"];
            }
            set
            {
                this.Attributes["noCertificadoSAT"] = value;
            }
        }
        public string selloSAT
        {
            get
            {
                return this.Attributes["selloSAT"];
            }
            set
            {
                this.Attributes["selloSAT"] = value;
            }
        }
    }
    #endregion
}
#endregion
