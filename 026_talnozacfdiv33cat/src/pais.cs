/*
 * Holds the catalog of countries keyed by three-letter code, loaded once into a static dictionary
 * that every caller shares. Filtrar and Validar each call PoblarCatalogo before touching Catalogo,
 * so neither needs the catalog loaded beforehand. Code that reads Catalogo directly must call
 * PoblarCatalogo first or it sees null. Filtrar returns a new dictionary of entries whose code or
 * description contains a substring, and Validar returns the single entry for an exact code or
 * throws an exception whose message names that code. Every entry loaded here sets only the code
 * and description, leaving the three format fields as empty strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace talnoza.cfdi.v33.cat
{
    /// <summary>
    /// A country entry plus static lookup helpers. The instance properties are plain settable data
    /// and carry no validation.
    /// </summary>
    public class Pais
    {
		/// <summary>
		/// The three-letter code, the same string used as this entry's key in Catalogo. Filtrar
		/// matches substrings of it too: filtro "MEX" returns only México, since no other code
		/// contains it and the description's "Méx" differs in case and accent.
		/// </summary>
		public string Clave { get; set; }
		/// <summary>
		/// Spanish display text, which Filtrar searches as well as Clave.
		/// </summary>
		public string Descripcion { get; set; }
		/// <summary>
		/// FormatoCodigoPostal, FormatoNIF and Agrupaciones only get values through the
		/// constructor. Every Add in PoblarCatalogo omits them, so in the loaded catalog all three
		/// are empty strings.
		/// </summary>
		public string FormatoCodigoPostal { get; set; }
		public string FormatoNIF { get; set; }
		public string Agrupaciones { get; set; }
		/// <summary>
		/// Null until the first PoblarCatalogo call, then the same instance for the rest of the
		/// process. The private setter only stops reassignment: any caller can still add, remove or
		/// replace entries through the returned reference, and Filtrar and Validar see those
		/// changes everywhere.
		/// </summary>
		public static Dictionary<string, Pais> Catalogo { get; private set; }
		
		/// <summary>
		/// Leaves every property null, unlike the other constructor, whose optional parameters
		/// default to empty strings.
		/// </summary>
		public Pais() { }

		/// <summary>
		/// PoblarCatalogo calls this with just clave and descripcion, so the omitted arguments
		/// become "" rather than null.
		/// </summary>
		public Pais(string clave, string descripcion, string formatoCodigoPostal = "", string formatoNIF = "", string agrupaciones = "")
		{
			// Straight assignments with no checks. Each Add passes the dictionary key separately
			// from clave, so the two must be kept equal by hand.
			Clave = clave;
			Descripcion = descripcion;
			FormatoCodigoPostal = formatoCodigoPostal;
			FormatoNIF = formatoNIF;
			Agrupaciones = agrupaciones;
		}

		/// <summary>
		/// Substring search over the shared catalog using String.IndexOf, which is case-sensitive
		/// and culture-sensitive. For example, filtro "Gua" matches GLP Guadalupe, GUM Guam, GTM
		/// Guatemala and GUF Guayana Francesa, but not Nicaragua or Antigua y Barbuda, whose "gua"
		/// is lower case. An empty filtro matches every entry because IndexOf("") returns 0, and a
		/// null filtro makes IndexOf throw ArgumentNullException.
		/// </summary>
		public static Dictionary<string, Pais> Filtrar(string filtro)
		{
			// Ensures Catalogo is non-null before the query. After the first load this returns at
			// once, though it still takes the type lock.
			PoblarCatalogo();
			// ToDictionary builds a new dictionary under the original keys, but its values are the
			// same Pais objects held in Catalogo, so editing a returned entry edits the shared
			// catalog. A filter matching nothing yields an empty dictionary, not null.
			return (from itm in Catalogo where ((itm.Value.Clave.IndexOf(filtro) >= 0) || (itm.Value.Descripcion.IndexOf(filtro) >= 0)) select itm).ToDictionary(itm => itm.Key, itm => itm.Value);
		}

		/// <summary>
		/// Exact lookup by key with the dictionary's default comparer, which is ordinal and
		/// case-sensitive: "MEX" returns the México entry, while "mex" or "MX" fail.
		/// </summary>
		public static Pais Validar(string clave)
		{
			// Same lazy load as Filtrar; whichever of the two runs first pays the cost of building
			// every entry.
			PoblarCatalogo();
			// Any exception from the indexer, including KeyNotFoundException for an unknown code
			// and ArgumentNullException for a null one, is replaced by a plain Exception carrying
			// the Spanish message. The original is not attached as InnerException, so callers can
			// tell these failures apart only by the message text.
			try { return Catalogo[clave]; }
			catch (Exception) { throw new Exception("La clave [" + clave + "] de país no es válida o no existe en el catálogo publicado por el SAT"); }
		}

		/// <summary>
		/// Synchronized on a static method locks on the Pais type object itself, so this load also
		/// contends with any other code that locks on typeof(Pais).
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public static void PoblarCatalogo()
		{
			// Lazy load runs once per process: after the first call every caller shares the same
			// dictionary. The load runs under the method's lock, so a caller that comes while
			// another thread is filling the catalog waits for it to finish.
			if (Catalogo != null) return;
			// Add throws ArgumentException on a repeated key, so adding a duplicate code below
			// would fail the first load and leave Catalogo assigned but incomplete; later calls
			// would then return early with that partial catalog.
			Catalogo = new Dictionary<string, Pais>();
			// Insertion order here has no effect on lookups, and Dictionary enumeration order is
			// not documented, so code should not rely on Filtrar returning entries in this order.
			Catalogo.Add("AFG", new Pais("AFG", "Afganistán"));
			Catalogo.Add("ALA", new Pais("ALA", "Islas Åland"));
			Catalogo.Add("ALB", new Pais("ALB", "Albania"));
			Catalogo.Add("DEU", new Pais("DEU", "Alemania"));
			Catalogo.Add("AND", new Pais("AND", "Andorra"));
			Catalogo.Add("AGO", new Pais("AGO", "Angola"));
			Catalogo.Add("AIA", new Pais("AIA", "Anguila"));
			Catalogo.Add("ATA", new Pais("ATA", "Antártida"));
			Catalogo.Add("ATG", new Pais("ATG", "Antigua y Barbuda"));
			Catalogo.Add("SAU", new Pais("SAU", "Arabia Saudita"));
			Catalogo.Add("DZA", new Pais("DZA", "Argelia"));
			Catalogo.Add("ARG", new Pais("ARG", "Argentina"));
			Catalogo.Add("ARM", new Pais("ARM", "Armenia"));
			Catalogo.Add("ABW", new Pais("ABW", "Aruba"));
			Catalogo.Add("AUS", new Pais("AUS", "Australia"));
			Catalogo.Add("AUT", new Pais("AUT", "Austria"));
			Catalogo.Add("AZE", new Pais("AZE", "Azerbaiyán"));
			Catalogo.Add("BHS", new Pais("BHS", "Bahamas (las)"));
			Catalogo.Add("BGD", new Pais("BGD", "Bangladés"));
			Catalogo.Add("BRB", new Pais("BRB", "Barbados"));
			Catalogo.Add("BHR", new Pais("BHR", "Baréin"));
			Catalogo.Add("BEL", new Pais("BEL", "Bélgica"));
			Catalogo.Add("BLZ", new Pais("BLZ", "Belice"));
			Catalogo.Add("BEN", new Pais("BEN", "Benín"));
			Catalogo.Add("BMU", new Pais("BMU", "Bermudas"));
			Catalogo.Add("BLR", new Pais("BLR", "Bielorrusia"));
			// Entries are not sorted by code, nor strictly by description (MMR sits among the B
			// names and BES among the C names), so checking for a duplicate before adding a code
			// means searching the whole list.
			Catalogo.Add("MMR", new Pais("MMR", "Myanmar"));
			Catalogo.Add("BOL", new Pais("BOL", "Bolivia, Estado Plurinacional de"));
			Catalogo.Add("BIH", new Pais("BIH", "Bosnia y Herzegovina"));
			Catalogo.Add("BWA", new Pais("BWA", "Botsuana"));
			Catalogo.Add("BRA", new Pais("BRA", "Brasil"));
			Catalogo.Add("BRN", new Pais("BRN", "Brunéi Darussalam"));
			Catalogo.Add("BGR", new Pais("BGR", "Bulgaria"));
			Catalogo.Add("BFA", new Pais("BFA", "Burkina Faso"));
			Catalogo.Add("BDI", new Pais("BDI", "Burundi"));
			Catalogo.Add("BTN", new Pais("BTN", "Bután"));
			Catalogo.Add("CPV", new Pais("CPV", "Cabo Verde"));
			Catalogo.Add("KHM", new Pais("KHM", "Camboya"));
			Catalogo.Add("CMR", new Pais("CMR", "Camerún"));
			Catalogo.Add("CAN", new Pais("CAN", "Canadá"));
			Catalogo.Add("QAT", new Pais("QAT", "Catar"));
			Catalogo.Add("BES", new Pais("BES", "Bonaire, San Eustaquio y Saba"));
			Catalogo.Add("TCD", new Pais("TCD", "Chad"));
			Catalogo.Add("CHL", new Pais("CHL", "Chile"));
			Catalogo.Add("CHN", new Pais("CHN", "China"));
			Catalogo.Add("CYP", new Pais("CYP", "Chipre"));
			Catalogo.Add("COL", new Pais("COL", "Colombia"));
			Catalogo.Add("COM", new Pais("COM", "Comoras"));
			Catalogo.Add("PRK", new Pais("PRK", "Corea (la República Democrática Popular de)"));
			Catalogo.Add("KOR", new Pais("KOR", "Corea (la República de)"));
			Catalogo.Add("CIV", new Pais("CIV", "Côte d'Ivoire"));
			Catalogo.Add("CRI", new Pais("CRI", "Costa Rica"));
			Catalogo.Add("HRV", new Pais("HRV", "Croacia"));
			Catalogo.Add("CUB", new Pais("CUB", "Cuba"));
			Catalogo.Add("CUW", new Pais("CUW", "Curaçao"));
			Catalogo.Add("DNK", new Pais("DNK", "Dinamarca"));
			Catalogo.Add("DMA", new Pais("DMA", "Dominica"));
			Catalogo.Add("ECU", new Pais("ECU", "Ecuador"));
			Catalogo.Add("EGY", new Pais("EGY", "Egipto"));
			Catalogo.Add("SLV", new Pais("SLV", "El Salvador"));
			Catalogo.Add("ARE", new Pais("ARE", "Emiratos Árabes Unidos (Los)"));
			Catalogo.Add("ERI", new Pais("ERI", "Eritrea"));
			Catalogo.Add("SVK", new Pais("SVK", "Eslovaquia"));
			Catalogo.Add("SVN", new Pais("SVN", "Eslovenia"));
			Catalogo.Add("ESP", new Pais("ESP", "España"));
			Catalogo.Add("USA", new Pais("USA", "Estados Unidos (los)"));
			Catalogo.Add("EST", new Pais("EST", "Estonia"));
			Catalogo.Add("ETH", new Pais("ETH", "Etiopía"));
			Catalogo.Add("PHL", new Pais("PHL", "Filipinas (las)"));
			Catalogo.Add("FIN", new Pais("FIN", "Finlandia"));
			Catalogo.Add("FJI", new Pais("FJI", "Fiyi"));
			Catalogo.Add("FRA", new Pais("FRA", "Francia"));
			Catalogo.Add("GAB", new Pais("GAB", "Gabón"));
			Catalogo.Add("GMB", new Pais("GMB", "Gambia (La)"));
			Catalogo.Add("GEO", new Pais("GEO", "Georgia"));
			Catalogo.Add("GHA", new Pais("GHA", "Ghana"));
			Catalogo.Add("GIB", new Pais("GIB", "Gibraltar"));
			Catalogo.Add("GRD", new Pais("GRD", "Granada"));
			Catalogo.Add("GRC", new Pais("GRC", "Grecia"));
			Catalogo.Add("GRL", new Pais("GRL", "Groenlandia"));
			Catalogo.Add("GLP", new Pais("GLP", "Guadalupe"));
			Catalogo.Add("GUM", new Pais("GUM", "Guam"));
			Catalogo.Add("GTM", new Pais("GTM", "Guatemala"));
			Catalogo.Add("GUF", new Pais("GUF", "Guayana Francesa"));
			Catalogo.Add("GGY", new Pais("GGY", "Guernsey"));
			Catalogo.Add("GIN", new Pais("GIN", "Guinea"));
			Catalogo.Add("GNB", new Pais("GNB", "Guinea-Bisáu"));
			Catalogo.Add("GNQ", new Pais("GNQ", "Guinea Ecuatorial"));
			Catalogo.Add("GUY", new Pais("GUY", "Guyana"));
			Catalogo.Add("HTI", new Pais("HTI", "Haití"));
			Catalogo.Add("HND", new Pais("HND", "Honduras"));
			Catalogo.Add("HKG", new Pais("HKG", "Hong Kong"));
			Catalogo.Add("HUN", new Pais("HUN", "Hungría"));
			Catalogo.Add("IND", new Pais("IND", "India"));
			Catalogo.Add("IDN", new Pais("IDN", "Indonesia"));
			Catalogo.Add("IRQ", new Pais("IRQ", "Irak"));
			Catalogo.Add("IRN", new Pais("IRN", "Irán (la República Islámica de)"));
			Catalogo.Add("IRL", new Pais("IRL", "Irlanda"));
			Catalogo.Add("BVT", new Pais("BVT", "Isla Bouvet"));
			Catalogo.Add("IMN", new Pais("IMN", "Isla de Man"));
			Catalogo.Add("CXR", new Pais("CXR", "Isla de Navidad"));
			Catalogo.Add("NFK", new Pais("NFK", "Isla Norfolk"));
			Catalogo.Add("ISL", new Pais("ISL", "Islandia"));
			Catalogo.Add("CYM", new Pais("CYM", "Islas Caimán (las)"));
			Catalogo.Add("CCK", new Pais("CCK", "Islas Cocos (Keeling)"));
			Catalogo.Add("COK", new Pais("COK", "Islas Cook (las)"));
			Catalogo.Add("FRO", new Pais("FRO", "Islas Feroe (las)"));
			Catalogo.Add("SGS", new Pais("SGS", "Georgia del sur y las islas sandwich del sur"));
			Catalogo.Add("HMD", new Pais("HMD", "Isla Heard e Islas McDonald"));
			Catalogo.Add("FLK", new Pais("FLK", "Islas Malvinas [Falkland] (las)"));
			Catalogo.Add("MNP", new Pais("MNP", "Islas Marianas del Norte (las)"));
			Catalogo.Add("MHL", new Pais("MHL", "Islas Marshall (las)"));
			Catalogo.Add("PCN", new Pais("PCN", "Pitcairn"));
			Catalogo.Add("SLB", new Pais("SLB", "Islas Salomón (las)"));
			Catalogo.Add("TCA", new Pais("TCA", "Islas Turcas y Caicos (las)"));
			Catalogo.Add("UMI", new Pais("UMI", "Islas de Ultramar Menores de Estados Unidos (las)"));
			Catalogo.Add("VGB", new Pais("VGB", "Islas Vírgenes (Británicas)"));
			Catalogo.Add("VIR", new Pais("VIR", "Islas Vírgenes (EE.UU.)"));
			Catalogo.Add("ISR", new Pais("ISR", "Israel"));
			Catalogo.Add("ITA", new Pais("ITA", "Italia"));
			Catalogo.Add("JAM", new Pais("JAM", "Jamaica"));
			Catalogo.Add("JPN", new Pais("JPN", "Japón"));
			Catalogo.Add("JEY", new Pais("JEY", "Jersey"));
			Catalogo.Add("JOR", new Pais("JOR", "Jordania"));
			Catalogo.Add("KAZ", new Pais("KAZ", "Kazajistán"));
			Catalogo.Add("KEN", new Pais("KEN", "Kenia"));
			Catalogo.Add("KGZ", new Pais("KGZ", "Kirguistán"));
			Catalogo.Add("KIR", new Pais("KIR", "Kiribati"));
			Catalogo.Add("KWT", new Pais("KWT", "Kuwait"));
			Catalogo.Add("LAO", new Pais("LAO", "Lao, (la) República Democrática Popular"));
			Catalogo.Add("LSO", new Pais("LSO", "Lesoto"));
			Catalogo.Add("LVA", new Pais("LVA", "Letonia"));
			Catalogo.Add("LBN", new Pais("LBN", "Líbano"));
			Catalogo.Add("LBR", new Pais("LBR", "Liberia"));
			Catalogo.Add("LBY", new Pais("LBY", "Libia"));
			Catalogo.Add("LIE", new Pais("LIE", "Liechtenstein"));
			Catalogo.Add("LTU", new Pais("LTU", "Lituania"));
			Catalogo.Add("LUX", new Pais("LUX", "Luxemburgo"));
			Catalogo.Add("MAC", new Pais("MAC", "Macao"));
			Catalogo.Add("MDG", new Pais("MDG", "Madagascar"));
			Catalogo.Add("MYS", new Pais("MYS", "Malasia"));
			Catalogo.Add("MWI", new Pais("MWI", "Malaui"));
			Catalogo.Add("MDV", new Pais("MDV", "Maldivas"));
			Catalogo.Add("MLI", new Pais("MLI", "Malí"));
			Catalogo.Add("MLT", new Pais("MLT", "Malta"));
			Catalogo.Add("MAR", new Pais("MAR", "Marruecos"));
			Catalogo.Add("MTQ", new Pais("MTQ", "Martinica"));
			Catalogo.Add("MUS", new Pais("MUS", "Mauricio"));
			Catalogo.Add("MRT", new Pais("MRT", "Mauritania"));
			Catalogo.Add("MYT", new Pais("MYT", "Mayotte"));
			// The MEX key here is the same text Estado.Catalogo stores in every state's Pais
			// property, so Validar("MEX") resolves those states' country.
			Catalogo.Add("MEX", new Pais("MEX", "México"));
			Catalogo.Add("FSM", new Pais("FSM", "Micronesia (los Estados Federados de)"));
			Catalogo.Add("MDA", new Pais("MDA", "Moldavia (la República de)"));
			Catalogo.Add("MCO", new Pais("MCO", "Mónaco"));
			Catalogo.Add("MNG", new Pais("MNG", "Mongolia"));
			Catalogo.Add("MNE", new Pais("MNE", "Montenegro"));
			Catalogo.Add("MSR", new Pais("MSR", "Montserrat"));
			Catalogo.Add("MOZ", new Pais("MOZ", "Mozambique"));
			Catalogo.Add("NAM", new Pais("NAM", "Namibia"));
			Catalogo.Add("NRU", new Pais("NRU", "Nauru"));
			Catalogo.Add("NPL", new Pais("NPL", "Nepal"));
			Catalogo.Add("NIC", new Pais("NIC", "Nicaragua"));
			Catalogo.Add("NER", new Pais("NER", "Níger (el)"));
			Catalogo.Add("NGA", new Pais("NGA", "Nigeria"));
			Catalogo.Add("NIU", new Pais("NIU", "Niue"));
			Catalogo.Add("NOR", new Pais("NOR", "Noruega"));
			Catalogo.Add("NCL", new Pais("NCL", "Nueva Caledonia"));
			Catalogo.Add("NZL", new Pais("NZL", "Nueva Zelanda"));
			Catalogo.Add("OMN", new Pais("OMN", "Omán"));
			Catalogo.Add("NLD", new Pais("NLD", "Países Bajos (los)"));
			Catalogo.Add("PAK", new Pais("PAK", "Pakistán"));
			Catalogo.Add("PLW", new Pais("PLW", "Palaos"));
			Catalogo.Add("PSE", new Pais("PSE", "Palestina, Estado de"));
			Catalogo.Add("PAN", new Pais("PAN", "Panamá"));
			Catalogo.Add("PNG", new Pais("PNG", "Papúa Nueva Guinea"));
			Catalogo.Add("PRY", new Pais("PRY", "Paraguay"));
			Catalogo.Add("PER", new Pais("PER", "Perú"));
			Catalogo.Add("PYF", new Pais("PYF", "Polinesia Francesa"));
			Catalogo.Add("POL", new Pais("POL", "Polonia"));
			Catalogo.Add("PRT", new Pais("PRT", "Portugal"));
			Catalogo.Add("PRI", new Pais("PRI", "Puerto Rico"));
			Catalogo.Add("GBR", new Pais("GBR", "Reino Unido (el)"));
			Catalogo.Add("CAF", new Pais("CAF", "República Centroafricana (la)"));
			Catalogo.Add("CZE", new Pais("CZE", "República Checa (la)"));
			Catalogo.Add("MKD", new Pais("MKD", "Macedonia (la antigua República Yugoslava de)"));
			Catalogo.Add("COG", new Pais("COG", "Congo"));
			Catalogo.Add("COD", new Pais("COD", "Congo (la República Democrática del)"));
			Catalogo.Add("DOM", new Pais("DOM", "República Dominicana (la)"));
			Catalogo.Add("REU", new Pais("REU", "Reunión"));
			Catalogo.Add("RWA", new Pais("RWA", "Ruanda"));
			Catalogo.Add("ROU", new Pais("ROU", "Rumania"));
			Catalogo.Add("RUS", new Pais("RUS", "Rusia, (la) Federación de"));
			Catalogo.Add("ESH", new Pais("ESH", "Sahara Occidental"));
			Catalogo.Add("WSM", new Pais("WSM", "Samoa"));
			Catalogo.Add("ASM", new Pais("ASM", "Samoa Americana"));
			Catalogo.Add("BLM", new Pais("BLM", "San Bartolomé"));
			Catalogo.Add("KNA", new Pais("KNA", "San Cristóbal y Nieves"));
			Catalogo.Add("SMR", new Pais("SMR", "San Marino"));
			Catalogo.Add("MAF", new Pais("MAF", "San Martín (parte francesa)"));
			Catalogo.Add("SPM", new Pais("SPM", "San Pedro y Miquelón"));
			Catalogo.Add("VCT", new Pais("VCT", "San Vicente y las Granadinas"));
			Catalogo.Add("SHN", new Pais("SHN", "Santa Helena, Ascensión y Tristán de Acuña"));
			Catalogo.Add("LCA", new Pais("LCA", "Santa Lucía"));
			Catalogo.Add("STP", new Pais("STP", "Santo Tomé y Príncipe"));
			Catalogo.Add("SEN", new Pais("SEN", "Senegal"));
			Catalogo.Add("SRB", new Pais("SRB", "Serbia"));
			Catalogo.Add("SYC", new Pais("SYC", "Seychelles"));
			Catalogo.Add("SLE", new Pais("SLE", "Sierra leona"));
			Catalogo.Add("SGP", new Pais("SGP", "Singapur"));
			Catalogo.Add("SXM", new Pais("SXM", "Sint Maarten (parte holandesa)"));
			Catalogo.Add("SYR", new Pais("SYR", "Siria, (la) República Árabe"));
			Catalogo.Add("SOM", new Pais("SOM", "Somalia"));
			Catalogo.Add("LKA", new Pais("LKA", "Sri Lanka"));
			Catalogo.Add("SWZ", new Pais("SWZ", "Suazilandia"));
			Catalogo.Add("ZAF", new Pais("ZAF", "Sudáfrica"));
			Catalogo.Add("SDN", new Pais("SDN", "Sudán (el)"));
			Catalogo.Add("SSD", new Pais("SSD", "Sudán del Sur"));
			Catalogo.Add("SWE", new Pais("SWE", "Suecia"));
			Catalogo.Add("CHE", new Pais("CHE", "Suiza"));
			Catalogo.Add("SUR", new Pais("SUR", "Surinam"));
			Catalogo.Add("SJM", new Pais("SJM", "Svalbard y Jan Mayen"));
			Catalogo.Add("THA", new Pais("THA", "Tailandia"));
			Catalogo.Add("TWN", new Pais("TWN", "Taiwán (Provincia de China)"));
			Catalogo.Add("TZA", new Pais("TZA", "Tanzania, República Unida de"));
			Catalogo.Add("TJK", new Pais("TJK", "Tayikistán"));
			Catalogo.Add("IOT", new Pais("IOT", "Territorio Británico del Océano Índico (el)"));
			Catalogo.Add("ATF", new Pais("ATF", "Territorios Australes Franceses (los)"));
			Catalogo.Add("TLS", new Pais("TLS", "Timor-Leste"));
			Catalogo.Add("TGO", new Pais("TGO", "Togo"));
			Catalogo.Add("TKL", new Pais("TKL", "Tokelau"));
			Catalogo.Add("TON", new Pais("TON", "Tonga"));
			Catalogo.Add("TTO", new Pais("TTO", "Trinidad y Tobago"));
			Catalogo.Add("TUN", new Pais("TUN", "Túnez"));
			Catalogo.Add("TKM", new Pais("TKM", "Turkmenistán"));
			Catalogo.Add("TUR", new Pais("TUR", "Turquía"));
			Catalogo.Add("TUV", new Pais("TUV", "Tuvalu"));
			Catalogo.Add("UKR", new Pais("UKR", "Ucrania"));
			Catalogo.Add("UGA", new Pais("UGA", "Uganda"));
			Catalogo.Add("URY", new Pais("URY", "Uruguay"));
			Catalogo.Add("UZB", new Pais("UZB", "Uzbekistán"));
			Catalogo.Add("VUT", new Pais("VUT", "Vanuatu"));
			Catalogo.Add("VAT", new Pais("VAT", "Santa Sede[Estado de la Ciudad del Vaticano] (la)"));
			Catalogo.Add("VEN", new Pais("VEN", "Venezuela, República Bolivariana de"));
			Catalogo.Add("VNM", new Pais("VNM", "Viet Nam"));
			Catalogo.Add("WLF", new Pais("WLF", "Wallis y Futuna"));
			Catalogo.Add("YEM", new Pais("YEM", "Yemen"));
			Catalogo.Add("DJI", new Pais("DJI", "Yibuti"));
			Catalogo.Add("ZMB", new Pais("ZMB", "Zambia"));
			Catalogo.Add("ZWE", new Pais("ZWE", "Zimbabue"));
			// ZZZ is an ordinary entry like the rest: Validar accepts it and Filtrar can return
			// it. For example, filtro "Países" matches it along with NLD Países Bajos (los).
			Catalogo.Add("ZZZ", new Pais("ZZZ", "Países no declarados"));
		}
	}
}
