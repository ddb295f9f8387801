/*
 * Models the cfdi:Receptor element of an invoice, holding the receiver's identification, name,
 * postal code, foreign residence, foreign tax id, tax regime and usage code as attributes. Each
 * guarded setter tests the incoming string against a length rule, a digit pattern or a fixed list
 * of accepted codes. On failure it throws a plain Exception with a Spanish message before
 * SetAttribute runs, so an invalid assignment leaves the previous value in place. Rfc and UsoCFDI
 * are stored without any check.
 */
using System;
using System.Collections.Generic;
using talnoza;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40
{
    public class Receptor : Element
    {
        public static string tagName
        {
            get { return "cfdi:Receptor"; }
        }

        public Receptor()
        {
            Init();
        }
        public Receptor(IDictionary<string, object> element)
            : base(element)
        {
            Init();
        }

        /// <summary>
        /// Fixes the element's tag name as "cfdi:Receptor". Both constructors call this after the
        /// base constructor, so the tag is set the same way whichever constructor builds the
        /// object.
        /// </summary>
        public override void Init()
        {
            TagName = tagName;
        }
        public string Rfc
        {
            get { return GetAttribute("Rfc"); }
            // Stored as given; no format or length check is applied.
            set { SetAttribute("Rfc", value); }
        }
        public string Nombre
        {
            get { return GetAttribute("Nombre"); }
            set
            {
                // Accepts 1 to 254 characters with no "|"; a 255-character name or "A|B" throws.
                if (Regex.IsMatch(value, "[|]{1,254}") || value.Length < 1 || value.Length > 254)
                {
                    throw new Exception("El valor de Nombre no es válido, debe contener como mínimo 1 carácter, máximo 254 y no debe contener |");
                }
                SetAttribute("Nombre", value);
            }
        }
        public string DomicilioFiscalReceptor
        {
            get { return GetAttribute("DomicilioFiscalReceptor"); }
            set
            {
                // The unanchored pattern only needs five consecutive digits, but with the exact
                // length of 5 the whole value must be digits. "01000" passes; "0100A" and "010000"
                // throw.
                if (!Regex.IsMatch(value, @"[0-9]{5}") || value.Length != 5)
                {
                    throw new Exception("El valor de Domicilio Fiscal Receptor no es válido, debe tener una longitud de 5 carácteres numéricos");
                }
                SetAttribute("DomicilioFiscalReceptor", value);
            }
        }
        public string ResidenciaFiscal
        {
            get { return GetAttribute("ResidenciaFiscal"); }
            set {
                // Membership test against a fixed list of three-letter uppercase codes plus "ZZZ".
                // Comparison is exact and case-sensitive, so "MEX" passes while "mex" or "MEX "
                // throws.
                if (value != "AFG" && value != "ALA" && value !="ALB" && value != "DEU" && value !="AND"
                    && value != "AGO" && value != "AIA" && value !="ATA" && value != "ATG" && value !="SAU"
                    && value != "DZA" && value != "ARG" && value != "ARM" && value != "ABW" && value !="AUS"
                    && value != "AUT" && value != "AZE" && value != "BHS" && value !="BGD" && value !="BRB"
                    && value != "BHR" && value != "BEL" && value != "BLZ" && value !="BEN" && value !="BMU"
                    && value != "BLR" && value != "MMR" && value != "BOL" && value != "BIH" && value !="BWA"
                    && value != "BRA" && value != "BRN" && value != "BGR" && value !="BFA" && value !="BDI"
                    && value != "BTN" && value != "CPV" && value != "KHM" && value !="CMR" && value !="CAN"
                    && value != "QAT" && value != "BES" && value !="TCD" && value != "CHL" && value !="CHN"
                    && value != "DNK" && value != "CYP" && value !="COL" && value !="COM" && value !="PRK"
                    && value != "KOR" && value != "CIV" && value !="CRI" && value !="HRV" && value !="CUB"
                    && value != "CUW" && value != "DMA" && value !="ECU" && value !="EGY" && value !="SLV"
                    && value != "ARE" && value != "ERI" && value !="SVK" && value !="SVN" && value !="ESP"
                    && value != "USA" && value != "EST" && value !="ETH" && value !="PHL" && value !="FIN"
                    && value != "FJI" && value != "FRA" && value !="GAB" && value !="GMB" && value !="GEO"
                    && value != "GHA" && value != "GIB" && value !="GRD" && value !="GRC" && value !="GRL"
                    && value != "GLP" && value != "GUM" && value !="GTM" && value !="GUF" && value !="GGY"
                    && value != "GIN" && value != "GNB" && value !="GNQ" && value !="GUY" && value !="HTI"
                    && value != "HND" && value != "HKG" && value !="HUN" && value !="IND" && value !="IDN"
                    && value != "IRQ" && value != "IRN" && value !="IRL" && value !="BVT" && value !="IMN"
                    && value != "CXR" && value != "NFK" && value !="ISL" && value !="CYM" && value !="CCK"
                    && value != "COK" && value != "FRO" && value !="CGS" && value !="HMD" && value !="FLK"
                    && value != "MNP" && value != "MHL" && value !="PCN" && value !="SLB" && value !="TCA"
                    && value != "UMI" && value != "VGB" && value !="VIR" && value !="ISR" && value !="ITA"
                    && value != "JAM" && value != "JPN" && value !="JEY" && value !="JOR" && value !="KAZ"
                    && value != "KEN" && value != "KGZ" && value !="KIR" && value !="KWT" && value !="LAO"
                    && value != "LSO" && value != "LVA" && value !="LBN" && value !="LBR" && value !="LBY"
                    && value != "LIE" && value != "LTU" && value !="LUX" && value !="MAC" && value !="MDG"
                    && value != "MYS" && value != "MWI" && value !="MDV" && value !="MLI" && value !="MLT"
                    && value != "MAR" && value != "MTQ" && value !="MUS" && value !="MRT" && value !="MYT"
                    && value != "MEX" && value != "FSM" && value !="MDA" && value !="MCO" && value !="MNG"
                    && value != "MNE" && value != "MSR" && value !="MOZ" && value !="NAM" && value !="NRU"
                    && value != "NPL" && value != "NIC" && value !="NER" && value !="NGA" && value !="NIU"
                    && value != "NOR" && value != "NCL" && value !="NZL" && value !="OMN" && value !="NLD"
                    && value != "PAK" && value != "PLW" && value !="PSE" && value !="PAN" && value !="PNG"
                    && value != "PRY" && value != "PER" && value !="PYF" && value !="POL" && value !="PRT"
                    && value != "PRI" && value != "GBR" && value !="CAF" && value !="CZE" && value !="MKD"
                    && value != "COG" && value != "COD" && value !="DOM" && value !="REU" && value !="RWA"
                    && value != "ROU" && value != "RUS" && value !="ESH" && value !="WSM" && value !="ASM"
                    && value != "BLM" && value != "KNA" && value !="SMR" && value !="MAF" && value !="SPM"
                    && value != "VCT" && value != "SHN" && value !="LCA" && value !="STP" && value !="SEN"
                    && value != "SRB" && value != "SYC" && value !="SLE" && value !="SGP" && value !="SXM"
                    && value != "SYR" && value != "SOM" && value !="LKA" && value !="SWZ" && value !="ZAF"
                    && value != "SDN" && value != "SSD" && value !="SWE" && value !="CHE" && value !="SUR"
                    && value != "SJM" && value != "THA" && value !="TWN" && value !="TZA" && value !="TJK"
                    && value != "IOT" && value != "ATF" && value !="TLS" && value !="TGO" && value !="TKL"
                    && value != "TON" && value != "TTO" && value !="TUN" && value !="TKM" && value !="TUR"
                    && value != "TUV" && value != "UKR" && value !="UGA" && value !="URY" && value !="UZB"
                    && value != "VUT" && value != "VAT" && value !="VEN" && value !="VNM" && value !="WLF"
                    && value != "YEM" && value != "DJI" && value != "ZMB" && value !="ZWE" && value != "ZZZ")

                {
                    // Throwing here means the attribute keeps its previous value.
                    throw new Exception("El valor de Residencia Fiscal no es válido, debe ingresar una abreviatura de un país correcto, ejemplo: MEX, ESP, etc.");
                }
                SetAttribute("ResidenciaFiscal", value);
            }
        }
        public string NumRegIdTrib
        {
            get { return GetAttribute("NumRegIdTrib"); }
            set
            {
                // Only the length is checked, 1 to 40 characters; any characters, "|" included,
                // are accepted.
                if (value.Length < 1 || value.Length > 40)
                {
                    throw new Exception("El valor de No. Reg. Id Trib. no es válido, debe contener como mínimo 1 carácter y máximo 40");
                }
                SetAttribute("NumRegIdTrib", value);
            }
        }
        public string RegimenFiscalReceptor
        {
            get { return GetAttribute("RegimenFiscalReceptor"); }
            set {
                // Accepts exactly the thirty strings "601" to "630"; "631", "6010" or "601 "
                // throw.
                if (value != "601" && value != "602" && value !="603" && value != "604" && value !="605"
                    && value != "606" && value != "607" && value !="608" && value != "609" && value !="610"
                    && value != "611" && value != "612" && value !="613" && value != "614" && value !="615"
                    && value != "616" && value != "617" && value !="618" && value != "619" && value !="620"
                    && value != "621" && value != "622" && value !="623" && value != "624" && value !="625"
                    && value != "626" && value != "627" && value !="628" && value != "629" && value !="630")
                {
                    throw new Exception("El valor de Regimen Fiscal Receptor no es válido, debe ser alguno de los siguientes: 601, 602, ...630");
                }
                SetAttribute("RegimenFiscalReceptor", value);
            }
        }
        public string UsoCFDI
        {
            get { return GetAttribute("UsoCFDI"); }
            // Stored without validation.
            set { SetAttribute("UsoCFDI", value); }
        }
    }
}
