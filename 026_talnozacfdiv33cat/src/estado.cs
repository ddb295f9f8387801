/*
 * Supplies a fixed table of 32 states, keyed by the two-digit codes "01" through "32", each tagged
 * with the country code "MEX". There is no stored copy: every read of Estado.Catalogo builds a
 * fresh dictionary and fresh Estado objects. One caller's edits therefore never reach another
 * caller, and each read repeats all 32 allocations.
 */
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
	/// <summary>
	/// One catalog row holds a code, a display name and the code of the country it belongs to.
	/// Instances built by Catalogo have all three set, while new Estado() leaves them null.
	/// </summary>
	public class Estado
	{
		/// <summary>
		/// Kept as a string so the leading zero survives. In the catalog it always equals the
		/// dictionary key it is stored under, for example Clave "09" under key "09".
		/// </summary>
		public string Clave { get; set; }
		public string Nombre { get; set; }
		/// <summary>
		/// Holds a country key, "MEX" for every catalog entry, which is the same text used as a key
		/// in Pais.Catalogo.
		/// </summary>
		public string Pais { get; set; }
		/// <summary>
		/// Computed property with no backing field, so Estado.Catalogo == Estado.Catalogo is false;
		/// a caller doing repeated lookups should read it once into a local. Looking up a missing
		/// code such as "33" through the returned dictionary's indexer throws KeyNotFoundException.
		/// </summary>
		public static Dictionary<string, Estado> Catalogo {
			get
			{
				// One variable is reused for every row. It must be pointed at a new Estado before
				// each block, otherwise all keys would share one object holding the values written
				// last.
				Estado edo = new Estado();
				// This local shares the property's name and shadows it inside the getter, so the
				// Add calls below fill the new dictionary instead of reading the property again.
				Dictionary<string, Estado> Catalogo = new Dictionary<string, Estado>();
                edo.Clave = "01";
                edo.Nombre = "Aguascalientes";
                edo.Pais = "MEX";
                // Dictionary.Add throws ArgumentException on a repeated key, so every code added
                // below must be distinct or the whole getter fails.
                Catalogo.Add("01", edo);
                edo = new Estado();
                edo.Clave = "02";
                edo.Nombre = "Baja California Norte";
                edo.Pais = "MEX";
                Catalogo.Add("02", edo);
                edo = new Estado();
                edo.Clave = "03";
                edo.Nombre = "Baja California Sur";
                edo.Pais = "MEX";
                Catalogo.Add("03", edo);
                edo = new Estado();
                edo.Clave = "04";
                edo.Nombre = "Campeche";
                edo.Pais = "MEX";
                Catalogo.Add("04", edo);
                edo = new Estado();
                edo.Clave = "05";
                edo.Nombre = "Coahuila";
                edo.Pais = "MEX";
                Catalogo.Add("05", edo);
                edo = new Estado();
                edo.Clave = "06";
                edo.Nombre = "Colima";
                edo.Pais = "MEX";
                Catalogo.Add("06", edo);
                edo = new Estado();
                edo.Clave = "07";
                edo.Nombre = "Chiapas";
                edo.Pais = "MEX";
                Catalogo.Add("07", edo);
                edo = new Estado();
                edo.Clave = "08";
                edo.Nombre = "Chihuahua";
                edo.Pais = "MEX";
                Catalogo.Add("08", edo);
                edo = new Estado();
                edo.Clave = "09";
                edo.Nombre = "Distrito Federal";
                edo.Pais = "MEX";
                Catalogo.Add("09", edo);
                edo = new Estado();
                edo.Clave = "10";
                edo.Nombre = "Durango";
                edo.Pais = "MEX";
                Catalogo.Add("10", edo);
                edo = new Estado();
                edo.Clave = "11";
                edo.Nombre = "Guanajuato";
                edo.Pais = "MEX";
                Catalogo.Add("11", edo);
                edo = new Estado();
                edo.Clave = "12";
                edo.Nombre = "Guerrero";
                edo.Pais = "MEX";
                Catalogo.Add("12", edo);
                edo = new Estado();
                edo.Clave = "13";
                edo.Nombre = "Hidalgo";
                edo.Pais = "MEX";
                Catalogo.Add("13", edo);
                edo = new Estado();
                edo.Clave = "14";
                edo.Nombre = "Jalisco";
                edo.Pais = "MEX";
                Catalogo.Add("14", edo);
                edo = new Estado();
                edo.Clave = "15";
                edo.Nombre = "Mexico";
                edo.Pais = "MEX";
                Catalogo.Add("15", edo);
                edo = new Estado();
                edo.Clave = "16";
                edo.Nombre = "Michoacan";
                edo.Pais = "MEX";
                Catalogo.Add("16", edo);
                edo = new Estado();
                edo.Clave = "17";
                edo.Nombre = "Morelos";
                edo.Pais = "MEX";
                Catalogo.Add("17", edo);
                edo = new Estado();
                edo.Clave = "18";
                edo.Nombre = "Nayarit";
                edo.Pais = "MEX";
                Catalogo.Add("18", edo);
                edo = new Estado();
                edo.Clave = "19";
                edo.Nombre = "Nuevo Leon";
                edo.Pais = "MEX";
                Catalogo.Add("19", edo);
                edo = new Estado();
                edo.Clave = "20";
                edo.Nombre = "Oaxaca";
                edo.Pais = "MEX";
                Catalogo.Add("20", edo);
                edo = new Estado();
                edo.Clave = "21";
                edo.Nombre = "Puebla";
                edo.Pais = "MEX";
                Catalogo.Add("21", edo);
                edo = new Estado();
                edo.Clave = "22";
                edo.Nombre = "Queretaro";
                edo.Pais = "MEX";
                Catalogo.Add("22", edo);
                edo = new Estado();
                edo.Clave = "23";
                edo.Nombre = "Quintana Roo";
                edo.Pais = "MEX";
                Catalogo.Add("23", edo);
                edo = new Estado();
                edo.Clave = "24";
                edo.Nombre = "San Luis Potosi";
                edo.Pais = "MEX";
                Catalogo.Add("24", edo);
                edo = new Estado();
                edo.Clave = "25";
                edo.Nombre = "Sinaloa";
                edo.Pais = "MEX";
                Catalogo.Add("25", edo);
                edo = new Estado();
                edo.Clave = "26";
                edo.Nombre = "Sonora";
                edo.Pais = "MEX";
                Catalogo.Add("26", edo);
                edo = new Estado();
                edo.Clave = "27";
                edo.Nombre = "Tabasco";
                edo.Pais = "MEX";
                Catalogo.Add("27", edo);
                edo = new Estado();
                edo.Clave = "28";
                edo.Nombre = "Tamaulipas";
                edo.Pais = "MEX";
                Catalogo.Add("28", edo);
                edo = new Estado();
                edo.Clave = "29";
                edo.Nombre = "Tlaxcala";
                edo.Pais = "MEX";
                Catalogo.Add("29", edo);
                edo = new Estado();
                edo.Clave = "30";
                edo.Nombre = "Veracruz";
                edo.Pais = "MEX";
                Catalogo.Add("30", edo);
                edo = new Estado();
                edo.Clave = "31";
                edo.Nombre = "Yucatan";
                edo.Pais = "MEX";
                Catalogo.Add("31", edo);
                edo = new Estado();
                edo.Clave = "32";
                edo.Nombre = "zacatecas";
                edo.Pais = "MEX";
                Catalogo.Add("32", edo);
				// The caller receives its own dictionary and may add, remove or edit entries
				// without touching later reads.
				return Catalogo; 
			} 
		}
	}
}
