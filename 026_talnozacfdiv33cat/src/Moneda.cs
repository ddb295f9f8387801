/*
 * Keeps a fixed, in-memory catalogue of currency entries keyed by three-letter code, and checks
 * codes against it. Each Moneda holds a Clave, a Descripcion, a Decimales count and a decimal
 * Variacion. PoblarCatalogo builds the static Catalogo dictionary on its first call only. Validar
 * calls PoblarCatalogo before every lookup, so callers that go through Validar never see the
 * dictionary unfilled. A code found in the dictionary comes back as the shared Moneda instance
 * stored there. Any failed lookup becomes one plain Exception whose Spanish message names the
 * rejected code and the catalogue published by the SAT.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
    /// <summary>
    /// Instances are mutable records with no validation of their own. The class also owns the
    /// static catalogue, so every Moneda returned by Validar is one of the objects created in
    /// PoblarCatalogo.
    /// </summary>
    public class Moneda
    {
        /// <summary>
        /// In the catalogue, each Clave is written to equal the dictionary key it is stored under.
        /// Nothing checks that they match, and Validar matches on the key, not on this property.
        /// </summary>
        public string Clave { get; set; }
        /// <summary>
        /// Validar never reads this text. Its lookup and its error message use only the key passed
        /// in.
        /// </summary>
        public string Descripcion { get; set; }
        /// <summary>
        /// Catalogue values are 0, 2, 3 or 4, and only CLF carries 4. Nothing here enforces a
        /// range, so a caller setting the property directly can store any int, including a negative
        /// one.
        /// </summary>
        public int Decimales { get; set; }

        /// <summary>
        /// Held as decimal, so a literal such as 0.352742445236724m keeps every written fractional
        /// digit exactly, with no binary rounding. Catalogue values run from 0 (XTS and XXX) up to
        /// 1.52771210091442 (VEF).
        /// </summary>
        public decimal Variacion { get; set; }

        /// <summary>
        /// Null until PoblarCatalogo first runs. The private setter means only code inside Moneda
        /// can replace the dictionary. The getter still returns the dictionary itself, though, so
        /// callers can add, remove or change entries through it. Code that reads Catalogo directly
        /// must call PoblarCatalogo or Validar first, or it gets null.
        /// </summary>
        public static Dictionary<string, Moneda> Catalogo { get; private set; }

        /// <summary>
        /// Every catalogue entry uses this constructor with an object initializer that sets all
        /// four properties. Built without an initializer, a Moneda has null Clave and Descripcion
        /// and zero Decimales and Variacion.
        /// </summary>
        public Moneda()
        {
        }

        /// <summary>
        /// Sets all four properties in one step, giving the same result as the parameterless
        /// constructor plus an object initializer. The arguments are stored as given, with no
        /// checks on null, empty or negative input.
        /// </summary>
        public Moneda(string clave, string descripcion, int decimales, decimal variacion)
        {
            // Each assignment goes through the auto-property setter, so there is no backing logic
            // that could reject or adjust a value.
            this.Clave = clave;
            this.Descripcion = descripcion;
            this.Decimales = decimales;
            this.Variacion = variacion;
        }

        /// <summary>
        /// Returns the catalogue entry whose key matches exactly. Dictionary's default string
        /// comparer is ordinal and case-sensitive, so "USD" succeeds while "usd" or " USD" throws.
        /// For example, Validar("EUR") returns the entry with Decimales 2 and Variacion
        /// 0.39672087279239, and Validar("ABC") throws.
        /// </summary>
        public static Moneda Validar(string clave)
        {
            // This call lets Validar be the first call into the class. After the first fill, the
            // call only takes the lock, sees Catalogo is non-null and returns.
            PoblarCatalogo();

            // The whole lookup is wrapped, so every exception type the indexer can raise is folded
            // into the single message below.
            try
            {
                // The indexer throws KeyNotFoundException for an unknown code and
                // ArgumentNullException for a null one, and both land in the catch. The returned
                // object is the one stored in the dictionary, not a copy. Changing its properties
                // therefore changes what every later Validar call returns for that key.
                return Catalogo[clave];
            }
            catch (Exception)
            {
                // The original exception is dropped and replaced by a plain Exception, so callers
                // cannot tell an unknown code from a null one by type, and both give the same
                // wording. With a null clave, the message shows empty brackets, "La clave [] ...",
                // because string concatenation treats null as empty.
                throw new Exception("La clave [" + clave + "] de la moneda no es válida o no existe en el catálogo publicado por el SAT");
            }            
        }

        /// <summary>
        /// On a static method, Synchronized locks on the Moneda type object for the whole call. Two
        /// threads that enter at once therefore run the null check and the fill one after the
        /// other. The lookup in Validar runs after this call returns, outside the lock.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void PoblarCatalogo()
        {
            // The fill runs under the method's lock, so a second caller waits and then finds the
            // catalogue full. Once Catalogo has been assigned, this method never refills it, even
            // if entries have since been changed through the getter.
            if (Catalogo != null)
                return;
            // Catalogo is assigned before any entry is added. Add throws ArgumentException on a
            // duplicate key, so a repeated code in the list below would stop the fill partway.
            // Because Catalogo would already be non-null, every later call would then return early
            // with only the entries added before the duplicate. Keys must stay unique when this
            // list is edited.
            Catalogo = new Dictionary<string, Moneda>();
            // 178 Add calls follow, one per code, in alphabetical order of key. Each writes the
            // code twice, once as the key and once as Clave, and the two must be kept equal by
            // hand.
            Catalogo.Add("AED", new Moneda() { Clave = "AED", Descripcion = "Dirham de EAU", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("AFN", new Moneda() { Clave = "AFN", Descripcion = "Afghani", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("ALL", new Moneda() { Clave = "ALL", Descripcion = "Lek", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("AMD", new Moneda() { Clave = "AMD", Descripcion = "Dram armenio", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("ANG", new Moneda() { Clave = "ANG", Descripcion = "Florín antillano neerlandés", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("AOA", new Moneda() { Clave = "AOA", Descripcion = "Kwanza", Decimales = 2, Variacion = 0.352742445236724m });
            // Most entries share the Variacion 0.352742445236724. ARS is one of the entries with a
            // value of its own, here 0.629721772651321.
            Catalogo.Add("ARS", new Moneda() { Clave = "ARS", Descripcion = "Peso Argentino", Decimales = 2, Variacion = 0.629721772651321m });
            Catalogo.Add("AUD", new Moneda() { Clave = "AUD", Descripcion = "Dólar Australiano", Decimales = 2, Variacion = 0.436901209159141m });
            Catalogo.Add("AWG", new Moneda() { Clave = "AWG", Descripcion = "Aruba Florin", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("AZN", new Moneda() { Clave = "AZN", Descripcion = "Azerbaijanian Manat", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BAM", new Moneda() { Clave = "BAM", Descripcion = "Convertibles marca", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BBD", new Moneda() { Clave = "BBD", Descripcion = "Dólar de Barbados", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BDT", new Moneda() { Clave = "BDT", Descripcion = "Taka", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BGN", new Moneda() { Clave = "BGN", Descripcion = "Lev búlgaro", Decimales = 2, Variacion = 0.352742445236724m });
            // BHD is the first entry with Decimales 3. The others with 3 are IQD, JOD, KWD, LYD,
            // OMR and TND.
            Catalogo.Add("BHD", new Moneda() { Clave = "BHD", Descripcion = "Dinar de Bahrein", Decimales = 3, Variacion = 0.352742445236724m });
            // BIF is the first entry with Decimales 0. Others at 0 include BYR, CLP, DJF, GNF,
            // ISK, JPY, KMF, KRW, PYG, RWF, UGX, UYI, VND, VUV and every X-prefixed code except
            // XCD.
            Catalogo.Add("BIF", new Moneda() { Clave = "BIF", Descripcion = "Burundi Franc", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("BMD", new Moneda() { Clave = "BMD", Descripcion = "Dólar de Bermudas", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BND", new Moneda() { Clave = "BND", Descripcion = "Dólar de Brunei", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BOB", new Moneda() { Clave = "BOB", Descripcion = "Boliviano", Decimales = 2, Variacion = 0.353625258849321m });
            Catalogo.Add("BOV", new Moneda() { Clave = "BOV", Descripcion = "Mvdol", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BRL", new Moneda() { Clave = "BRL", Descripcion = "Real brasileño", Decimales = 2, Variacion = 0.509556451999528m });
            Catalogo.Add("BSD", new Moneda() { Clave = "BSD", Descripcion = "Dólar de las Bahamas", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BTN", new Moneda() { Clave = "BTN", Descripcion = "Ngultrum", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BWP", new Moneda() { Clave = "BWP", Descripcion = "Pula", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("BYR", new Moneda() { Clave = "BYR", Descripcion = "Rublo bielorruso", Decimales = 0, Variacion = 0.352742445236724m });
            // BZD's value differs from CUP's (0.362979960016214) only in the last written digit.
            // As decimals the two are distinct and compare unequal.
            Catalogo.Add("BZD", new Moneda() { Clave = "BZD", Descripcion = "Dólar de Belice", Decimales = 2, Variacion = 0.362979960016213m });
            Catalogo.Add("CAD", new Moneda() { Clave = "CAD", Descripcion = "Dolar Canadiense", Decimales = 2, Variacion = 0.31494390158765m });
            Catalogo.Add("CDF", new Moneda() { Clave = "CDF", Descripcion = "Franco congoleño", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("CHE", new Moneda() { Clave = "CHE", Descripcion = "WIR Euro", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("CHF", new Moneda() { Clave = "CHF", Descripcion = "Franco Suizo", Decimales = 2, Variacion = 0.494670117054094m });
            Catalogo.Add("CHW", new Moneda() { Clave = "CHW", Descripcion = "Franc WIR", Decimales = 2, Variacion = 0.352742445236724m });
            // CLF is the only entry with Decimales 4.
            Catalogo.Add("CLF", new Moneda() { Clave = "CLF", Descripcion = "Unidad de Fomento", Decimales = 4, Variacion = 0.352742445236724m });
            Catalogo.Add("CLP", new Moneda() { Clave = "CLP", Descripcion = "Peso chileno", Decimales = 0, Variacion = 0.446786779502429m });
            Catalogo.Add("CNY", new Moneda() { Clave = "CNY", Descripcion = "Yuan Renminbi", Decimales = 2, Variacion = 0.277564845995828m });
            Catalogo.Add("COP", new Moneda() { Clave = "COP", Descripcion = "Peso Colombiano", Decimales = 2, Variacion = 0.332248557734335m });
            Catalogo.Add("COU", new Moneda() { Clave = "COU", Descripcion = "Unidad de Valor real", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("CRC", new Moneda() { Clave = "CRC", Descripcion = "Colón costarricense", Decimales = 2, Variacion = 0.311959319801703m });
            Catalogo.Add("CUC", new Moneda() { Clave = "CUC", Descripcion = "Peso Convertible", Decimales = 2, Variacion = 0.352742445236724m });
            // CUP shares its description pattern with CUC above, but the two carry different
            // Variacion values: CUC has the common 0.352742445236724, CUP has its own.
            Catalogo.Add("CUP", new Moneda() { Clave = "CUP", Descripcion = "Peso Cubano", Decimales = 2, Variacion = 0.362979960016214m });
            Catalogo.Add("CVE", new Moneda() { Clave = "CVE", Descripcion = "Cabo Verde Escudo", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("CZK", new Moneda() { Clave = "CZK", Descripcion = "Corona checa", Decimales = 2, Variacion = 0.416334175667417m });
            Catalogo.Add("DJF", new Moneda() { Clave = "DJF", Descripcion = "Franco de Djibouti", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("DKK", new Moneda() { Clave = "DKK", Descripcion = "Corona danesa", Decimales = 2, Variacion = 0.398750728222186m });
            Catalogo.Add("DOP", new Moneda() { Clave = "DOP", Descripcion = "Peso Dominicano", Decimales = 2, Variacion = 0.508078961420075m });
            Catalogo.Add("DZD", new Moneda() { Clave = "DZD", Descripcion = "Dinar argelino", Decimales = 2, Variacion = 0.303262598072916m });
            Catalogo.Add("EGP", new Moneda() { Clave = "EGP", Descripcion = "Libra egipcia", Decimales = 2, Variacion = 0.340492272284569m });
            Catalogo.Add("ERN", new Moneda() { Clave = "ERN", Descripcion = "Nakfa", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("ETB", new Moneda() { Clave = "ETB", Descripcion = "Birr etíope", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("EUR", new Moneda() { Clave = "EUR", Descripcion = "Euro", Decimales = 2, Variacion = 0.39672087279239m });
            Catalogo.Add("FJD", new Moneda() { Clave = "FJD", Descripcion = "Dólar de Fiji", Decimales = 2, Variacion = 0.354643691147613m });
            Catalogo.Add("FKP", new Moneda() { Clave = "FKP", Descripcion = "Libra malvinense", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("GBP", new Moneda() { Clave = "GBP", Descripcion = "Libra Esterlina", Decimales = 2, Variacion = 0.287969717061674m });
            Catalogo.Add("GEL", new Moneda() { Clave = "GEL", Descripcion = "Lari", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("GHS", new Moneda() { Clave = "GHS", Descripcion = "Cedi de Ghana", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("GIP", new Moneda() { Clave = "GIP", Descripcion = "Libra de Gibraltar", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("GMD", new Moneda() { Clave = "GMD", Descripcion = "Dalasi", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("GNF", new Moneda() { Clave = "GNF", Descripcion = "Franco guineano", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("GTQ", new Moneda() { Clave = "GTQ", Descripcion = "Quetzal", Decimales = 2, Variacion = 0.35653159361199m });
            Catalogo.Add("GYD", new Moneda() { Clave = "GYD", Descripcion = "Dólar guyanés", Decimales = 2, Variacion = 0.351785052747086m });
            Catalogo.Add("HKD", new Moneda() { Clave = "HKD", Descripcion = "Dolar De Hong Kong", Decimales = 2, Variacion = 0.353161965300373m });
            Catalogo.Add("HNL", new Moneda() { Clave = "HNL", Descripcion = "Lempira", Decimales = 2, Variacion = 0.276419223373733m });
            Catalogo.Add("HRK", new Moneda() { Clave = "HRK", Descripcion = "Kuna", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("HTG", new Moneda() { Clave = "HTG", Descripcion = "Gourde", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("HUF", new Moneda() { Clave = "HUF", Descripcion = "Florín", Decimales = 2, Variacion = 0.375905790474456m });
            Catalogo.Add("IDR", new Moneda() { Clave = "IDR", Descripcion = "Rupia", Decimales = 2, Variacion = 0.347786255646005m });
            Catalogo.Add("ILS", new Moneda() { Clave = "ILS", Descripcion = "Nuevo Shekel Israelí", Decimales = 2, Variacion = 0.330582456192405m });
            Catalogo.Add("INR", new Moneda() { Clave = "INR", Descripcion = "Rupia india", Decimales = 2, Variacion = 0.295397850815415m });
            Catalogo.Add("IQD", new Moneda() { Clave = "IQD", Descripcion = "Dinar iraquí", Decimales = 3, Variacion = 0.586089265308866m });
            Catalogo.Add("IRR", new Moneda() { Clave = "IRR", Descripcion = "Rial iraní", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("ISK", new Moneda() { Clave = "ISK", Descripcion = "Corona islandesa", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("JMD", new Moneda() { Clave = "JMD", Descripcion = "Dólar Jamaiquino", Decimales = 2, Variacion = 0.281001946982178m });
            Catalogo.Add("JOD", new Moneda() { Clave = "JOD", Descripcion = "Dinar jordano", Decimales = 3, Variacion = 0.352742445236724m });
            // JPY combines Decimales 0 with its own Variacion, 0.572682303832548. These two
            // properties are set independently, and nothing links one to the other.
            Catalogo.Add("JPY", new Moneda() { Clave = "JPY", Descripcion = "Yen", Decimales = 0, Variacion = 0.572682303832548m });
            Catalogo.Add("KES", new Moneda() { Clave = "KES", Descripcion = "Chelín keniano", Decimales = 2, Variacion = 0.302136242413111m });
            Catalogo.Add("KGS", new Moneda() { Clave = "KGS", Descripcion = "Som", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("KHR", new Moneda() { Clave = "KHR", Descripcion = "Riel", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("KMF", new Moneda() { Clave = "KMF", Descripcion = "Franco Comoro", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("KPW", new Moneda() { Clave = "KPW", Descripcion = "Corea del Norte ganó", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("KRW", new Moneda() { Clave = "KRW", Descripcion = "Won", Decimales = 0, Variacion = 0.353767614332004m });
            Catalogo.Add("KWD", new Moneda() { Clave = "KWD", Descripcion = "Dinar kuwaití", Decimales = 3, Variacion = 0.327060682084407m });
            Catalogo.Add("KYD", new Moneda() { Clave = "KYD", Descripcion = "Dólar de las Islas Caimán", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("KZT", new Moneda() { Clave = "KZT", Descripcion = "Tenge", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("LAK", new Moneda() { Clave = "LAK", Descripcion = "Kip", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("LBP", new Moneda() { Clave = "LBP", Descripcion = "Libra libanesa", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("LKR", new Moneda() { Clave = "LKR", Descripcion = "Rupia de Sri Lanka", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("LRD", new Moneda() { Clave = "LRD", Descripcion = "Dólar liberiano", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("LSL", new Moneda() { Clave = "LSL", Descripcion = "Loti", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("LYD", new Moneda() { Clave = "LYD", Descripcion = "Dinar libio", Decimales = 3, Variacion = 0.352742445236724m });
            Catalogo.Add("MAD", new Moneda() { Clave = "MAD", Descripcion = "Dirham marroquí", Decimales = 2, Variacion = 0.358811092281766m });
            Catalogo.Add("MDL", new Moneda() { Clave = "MDL", Descripcion = "Leu moldavo", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MGA", new Moneda() { Clave = "MGA", Descripcion = "Ariary malgache", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MKD", new Moneda() { Clave = "MKD", Descripcion = "Denar", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MMK", new Moneda() { Clave = "MMK", Descripcion = "Kyat", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MNT", new Moneda() { Clave = "MNT", Descripcion = "Tugrik", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MOP", new Moneda() { Clave = "MOP", Descripcion = "Pataca", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MRO", new Moneda() { Clave = "MRO", Descripcion = "Ouguiya", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MUR", new Moneda() { Clave = "MUR", Descripcion = "Rupia de Mauricio", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MVR", new Moneda() { Clave = "MVR", Descripcion = "Rupia", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MWK", new Moneda() { Clave = "MWK", Descripcion = "Kwacha", Decimales = 2, Variacion = 0.352742445236724m });
            // MXN carries the common value 0.352742445236724, as do MXV just below and USD further
            // down.
            Catalogo.Add("MXN", new Moneda() { Clave = "MXN", Descripcion = "Peso Mexicano", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MXV", new Moneda() { Clave = "MXV", Descripcion = "México Unidad de Inversión (UDI)", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("MYR", new Moneda() { Clave = "MYR", Descripcion = "Ringgit malayo", Decimales = 2, Variacion = 0.266974085521927m });
            Catalogo.Add("MZN", new Moneda() { Clave = "MZN", Descripcion = "Mozambique Metical", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("NAD", new Moneda() { Clave = "NAD", Descripcion = "Dólar de Namibia", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("NGN", new Moneda() { Clave = "NGN", Descripcion = "Naira", Decimales = 2, Variacion = 0.309794139945863m });
            Catalogo.Add("NIO", new Moneda() { Clave = "NIO", Descripcion = "Córdoba Oro", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("NOK", new Moneda() { Clave = "NOK", Descripcion = "Corona noruega", Decimales = 2, Variacion = 0.339456927475235m });
            Catalogo.Add("NPR", new Moneda() { Clave = "NPR", Descripcion = "Rupia nepalí", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("NZD", new Moneda() { Clave = "NZD", Descripcion = "Dólar de Nueva Zelanda", Decimales = 2, Variacion = 0.447641493440927m });
            Catalogo.Add("OMR", new Moneda() { Clave = "OMR", Descripcion = "Rial omaní", Decimales = 3, Variacion = 0.352742445236724m });
            Catalogo.Add("PAB", new Moneda() { Clave = "PAB", Descripcion = "Balboa", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("PEN", new Moneda() { Clave = "PEN", Descripcion = "Nuevo Sol", Decimales = 2, Variacion = 0.28888497390075m });
            Catalogo.Add("PGK", new Moneda() { Clave = "PGK", Descripcion = "Kina", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("PHP", new Moneda() { Clave = "PHP", Descripcion = "Peso filipino", Decimales = 2, Variacion = 0.295977140186533m });
            Catalogo.Add("PKR", new Moneda() { Clave = "PKR", Descripcion = "Rupia de Pakistán", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("PLN", new Moneda() { Clave = "PLN", Descripcion = "Zloty", Decimales = 2, Variacion = 0.386492746681686m });
            Catalogo.Add("PYG", new Moneda() { Clave = "PYG", Descripcion = "Guaraní", Decimales = 0, Variacion = 0.365789978216704m });
            Catalogo.Add("QAR", new Moneda() { Clave = "QAR", Descripcion = "Qatar Rial", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("RON", new Moneda() { Clave = "RON", Descripcion = "Leu rumano", Decimales = 2, Variacion = 0.35881075582858m });
            Catalogo.Add("RSD", new Moneda() { Clave = "RSD", Descripcion = "Dinar serbio", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("RUB", new Moneda() { Clave = "RUB", Descripcion = "Rublo ruso", Decimales = 2, Variacion = 0.351895919908846m });
            Catalogo.Add("RWF", new Moneda() { Clave = "RWF", Descripcion = "Franco ruandés", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("SAR", new Moneda() { Clave = "SAR", Descripcion = "Riyal saudí", Decimales = 2, Variacion = 0.351727634700162m });
            Catalogo.Add("SBD", new Moneda() { Clave = "SBD", Descripcion = "Dólar de las Islas Salomón", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SCR", new Moneda() { Clave = "SCR", Descripcion = "Rupia de Seychelles", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SDG", new Moneda() { Clave = "SDG", Descripcion = "Libra sudanesa", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SEK", new Moneda() { Clave = "SEK", Descripcion = "Corona sueca", Decimales = 2, Variacion = 0.384311966867772m });
            Catalogo.Add("SGD", new Moneda() { Clave = "SGD", Descripcion = "Dolar De Singapur", Decimales = 2, Variacion = 0.353931590142105m });
            Catalogo.Add("SHP", new Moneda() { Clave = "SHP", Descripcion = "Libra de Santa Helena", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SLL", new Moneda() { Clave = "SLL", Descripcion = "Leona", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SOS", new Moneda() { Clave = "SOS", Descripcion = "Chelín somalí", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SRD", new Moneda() { Clave = "SRD", Descripcion = "Dólar de Suriname", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SSP", new Moneda() { Clave = "SSP", Descripcion = "Libra sudanesa Sur", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("STD", new Moneda() { Clave = "STD", Descripcion = "Dobra", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SVC", new Moneda() { Clave = "SVC", Descripcion = "Colon El Salvador", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SYP", new Moneda() { Clave = "SYP", Descripcion = "Libra Siria", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("SZL", new Moneda() { Clave = "SZL", Descripcion = "Lilangeni", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("THB", new Moneda() { Clave = "THB", Descripcion = "Baht", Decimales = 2, Variacion = 0.371799266808341m });
            Catalogo.Add("TJS", new Moneda() { Clave = "TJS", Descripcion = "Somoni", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("TMT", new Moneda() { Clave = "TMT", Descripcion = "Turkmenistán nuevo manat", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("TND", new Moneda() { Clave = "TND", Descripcion = "Dinar tunecino", Decimales = 3, Variacion = 0.352742445236724m });
            Catalogo.Add("TOP", new Moneda() { Clave = "TOP", Descripcion = "Pa'anga", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("TRY", new Moneda() { Clave = "TRY", Descripcion = "Lira turca", Decimales = 2, Variacion = 0.353388670891485m });
            Catalogo.Add("TTD", new Moneda() { Clave = "TTD", Descripcion = "Dólar de Trinidad y Tobago", Decimales = 2, Variacion = 0.285292691870894m });
            Catalogo.Add("TWD", new Moneda() { Clave = "TWD", Descripcion = "Nuevo dólar de Taiwán", Decimales = 2, Variacion = 0.300870290155189m });
            Catalogo.Add("TZS", new Moneda() { Clave = "TZS", Descripcion = "Shilling tanzano", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("UAH", new Moneda() { Clave = "UAH", Descripcion = "Hryvnia", Decimales = 2, Variacion = 0.508387405683213m });
            Catalogo.Add("UGX", new Moneda() { Clave = "UGX", Descripcion = "Shilling de Uganda", Decimales = 0, Variacion = 0.352742445236724m });
            // USD uses the common Variacion. USN, on the next line, is a separate key with the
            // same Decimales and Variacion but a different description.
            Catalogo.Add("USD", new Moneda() { Clave = "USD", Descripcion = "Dolar americano", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("USN", new Moneda() { Clave = "USN", Descripcion = "Dólar estadounidense (día siguiente)", Decimales = 2, Variacion = 0.352742445236724m });
            // UYI has Decimales 0, while UYU on the next line has 2. Entries that look related can
            // still differ in their decimal count, so each line must be checked on its own.
            Catalogo.Add("UYI", new Moneda() { Clave = "UYI", Descripcion = "Peso Uruguay en Unidades Indexadas (URUIURUI)", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("UYU", new Moneda() { Clave = "UYU", Descripcion = "Peso Uruguayo", Decimales = 2, Variacion = 0.317871497279116m });
            Catalogo.Add("UZS", new Moneda() { Clave = "UZS", Descripcion = "Uzbekistán Sum", Decimales = 2, Variacion = 0.352742445236724m });
            // VEF's Variacion, 1.52771210091442, is the only value in the catalogue above 1.
            Catalogo.Add("VEF", new Moneda() { Clave = "VEF", Descripcion = "Bolívar", Decimales = 2, Variacion = 1.52771210091442m });
            Catalogo.Add("VND", new Moneda() { Clave = "VND", Descripcion = "Dong", Decimales = 0, Variacion = 0.300617608153373m });
            Catalogo.Add("VUV", new Moneda() { Clave = "VUV", Descripcion = "Vatu", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("WST", new Moneda() { Clave = "WST", Descripcion = "Tala", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("XAF", new Moneda() { Clave = "XAF", Descripcion = "Franco CFA BEAC", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("XAG", new Moneda() { Clave = "XAG", Descripcion = "Plata", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("XAU", new Moneda() { Clave = "XAU", Descripcion = "Oro", Decimales = 0, Variacion = 0.352742445236724m });
            // The four XB codes, XBA through XBD, all have Decimales 0 and the common Variacion,
            // and differ only in key and description.
            Catalogo.Add("XBA", new Moneda() { Clave = "XBA", Descripcion = "Unidad de Mercados de Bonos Unidad Europea Composite (EURCO)", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("XBB", new Moneda() { Clave = "XBB", Descripcion = "Unidad Monetaria de Bonos de Mercados Unidad Europea (UEM-6)", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("XBC", new Moneda() { Clave = "XBC", Descripcion = "Mercados de Bonos Unidad Europea unidad de cuenta a 9 (UCE-9)", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("XBD", new Moneda() { Clave = "XBD", Descripcion = "Mercados de Bonos Unidad Europea unidad de cuenta a 17 (UCE-17)", Decimales = 0, Variacion = 0.352742445236724m });
            // XCD is the only X-prefixed code with Decimales 2.
            Catalogo.Add("XCD", new Moneda() { Clave = "XCD", Descripcion = "Dólar del Caribe Oriental", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("XDR", new Moneda() { Clave = "XDR", Descripcion = "DEG (Derechos Especiales de Giro)", Decimales = 0, Variacion = 0.36813419592436m });
            Catalogo.Add("XOF", new Moneda() { Clave = "XOF", Descripcion = "Franco CFA BCEAO", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("XPD", new Moneda() { Clave = "XPD", Descripcion = "Paladio", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("XPF", new Moneda() { Clave = "XPF", Descripcion = "Franco CFP", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("XPT", new Moneda() { Clave = "XPT", Descripcion = "Platino", Decimales = 0, Variacion = 0.352742445236724m });
            Catalogo.Add("XSU", new Moneda() { Clave = "XSU", Descripcion = "Sucre", Decimales = 0, Variacion = 0.352742445236724m });
            // XTS sets Variacion with (decimal)0. Casting the int literal 0 gives the same value
            // as 0m. XXX, two lines down, is the only other entry at zero.
            Catalogo.Add("XTS", new Moneda() { Clave = "XTS", Descripcion = "Códigos reservados específicamente para propósitos de prueba", Decimales = 0, Variacion = (decimal)0 });
            Catalogo.Add("XUA", new Moneda() { Clave = "XUA", Descripcion = "Unidad ADB de Cuenta", Decimales = 0, Variacion = 0.352742445236724m });
            // XXX is the second of the two zero-Variacion entries. Its description is the longest
            // text in the list, and that length has no effect on the lookup.
            Catalogo.Add("XXX", new Moneda() { Clave = "XXX", Descripcion = "Los códigos asignados para las transacciones en que intervenga ninguna moneda", Decimales = 0, Variacion = (decimal)0 });
            Catalogo.Add("YER", new Moneda() { Clave = "YER", Descripcion = "Rial yemení", Decimales = 2, Variacion = 0.352742445236724m });
            Catalogo.Add("ZAR", new Moneda() { Clave = "ZAR", Descripcion = "Rand", Decimales = 2, Variacion = 0.540140950966442m });
            Catalogo.Add("ZMW", new Moneda() { Clave = "ZMW", Descripcion = "Kwacha zambiano", Decimales = 2, Variacion = 0.352742445236724m });
            // The last entry. When this Add completes, Catalogo holds all 178 codes, and every
            // later call returns at the null check without touching the dictionary.
            Catalogo.Add("ZWL", new Moneda() { Clave = "ZWL", Descripcion = "Zimbabwe Dólar", Decimales = 2, Variacion = 0.352742445236724m });
        }
    }
}
