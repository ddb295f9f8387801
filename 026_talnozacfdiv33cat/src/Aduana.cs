/*
 * Keeps a static table of customs office codes mapped to their descriptions, built once on first
 * use. Validar calls PoblarCatalogo before every lookup, so callers never need to fill the table
 * first. It then returns the entry for an exact code or throws. PoblarCatalogo holds a lock on the
 * type, so threads racing on the first call build the table only once. Later calls return
 * immediately because Catalogo is no longer null.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
	public class Aduana
	{
		public string Clave { get; set; }
		public string Descripcion { get; set; }

		/// <summary>
		/// Stays null until PoblarCatalogo runs. The private setter means only this class assigns
		/// it, so code reading Catalogo directly before any Validar call gets null.
		/// </summary>
		public static Dictionary<string, Aduana> Catalogo { get; private set; }

		/// <summary>
		/// Leaves Clave and Descripcion null.
		/// </summary>
		public Aduana()
		{
		}

		public Aduana(string aduana, string descripcion) 
		{
			Clave = aduana;
			Descripcion = descripcion;
		}

		/// <summary>
		/// Returns the same shared Aduana instance stored in the table, not a copy, so changes to
		/// its properties are seen by later lookups.
		/// </summary>
		public static Aduana Validar(string aduana)
		{
			PoblarCatalogo();

			try
			{
				// Keys match exactly, so "1" does not find "01". A null argument makes the
				// dictionary throw ArgumentNullException, which is caught below like a missing
				// key. The message then shows empty brackets, because concatenating null yields an
				// empty string.
				return Catalogo[aduana];
			} 
			
			catch (Exception)
			{
				// Wraps every lookup failure in a plain Exception, dropping the original exception
				// type.
				throw new Exception("La aduana [" + aduana + "] no existe en el catálogo publicado por el SAT");
			}
		}

		/// <summary>
		/// On a static method this lock is taken on the Aduana type itself. Concurrent callers wait
		/// here until the first build finishes, then see a non-null Catalogo.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public static void PoblarCatalogo()
		{
			if(Catalogo != null)
			{
				return;
			}

			// Assigned before the entries are added, so the null check above only tells whether a
			// build has started. The lock is what keeps other callers of this method from seeing a
			// half-filled table.
			Catalogo = new Dictionary<string, Aduana>(); 

			// Each key equals its entry's Clave. Codes are two digits and not contiguous: for
			// example "03" and "04" are absent, so Validar("03") throws.
			Catalogo.Add("01", new Aduana ("01", "ACAPULCO, ACAPULCO DE JUAREZ, GUERRERO."));
			Catalogo.Add("02", new Aduana ("02", "AGUA PRIETA, AGUA PRIETA, SONORA."));
			Catalogo.Add("05", new Aduana ("05", "SUBTENIENTE LOPEZ, SUBTENIENTE LOPEZ, QUINTANA ROO."));
			Catalogo.Add("06", new Aduana ("06", "CIUDAD DEL CARMEN, CIUDAD DEL CARMEN, CAMPECHE."));
			Catalogo.Add("07", new Aduana ("07", "CIUDAD JUAREZ, CIUDAD JUAREZ, CHIHUAHUA."));
			Catalogo.Add("08", new Aduana ("08", "COATZACOALCOS, COATZACOALCOS, VERACRUZ."));
			Catalogo.Add("11", new Aduana ("11", "ENSENADA, ENSENADA, BAJA CALIFORNIA."));
			Catalogo.Add("12", new Aduana ("12", "GUAYMAS, GUAYMAS, SONORA."));
			Catalogo.Add("14", new Aduana ("14", "LA PAZ, LA PAZ, BAJA CALIFORNIA SUR."));
			Catalogo.Add("16", new Aduana ("16", "MANZANILLO, MANZANILLO, COLIMA."));
			Catalogo.Add("17", new Aduana ("17", "MATAMOROS, MATAMOROS, TAMAULIPAS."));
			Catalogo.Add("18", new Aduana ("18", "MAZATLAN, MAZATLAN, SINALOA."));
			Catalogo.Add("19", new Aduana ("19", "MEXICALI, MEXICALI, BAJA CALIFORNIA."));
			Catalogo.Add("20", new Aduana ("20", "MEXICO, DISTRITO FEDERAL."));
			Catalogo.Add("22", new Aduana ("22", "NACO, NACO, SONORA."));
			Catalogo.Add("23", new Aduana ("23", "NOGALES, NOGALES, SONORA."));
			Catalogo.Add("24", new Aduana ("24", "NUEVO LAREDO, NUEVO LAREDO, TAMAULIPAS."));
			Catalogo.Add("25", new Aduana ("25", "OJINAGA, OJINAGA, CHIHUAHUA."));
			Catalogo.Add("26", new Aduana ("26", "PUERTO PALOMAS, PUERTO PALOMAS, CHIHUAHUA."));
			Catalogo.Add("27", new Aduana ("27", "PIEDRAS NEGRAS, PIEDRAS NEGRAS, COAHUILA."));
			Catalogo.Add("28", new Aduana ("28", "PROGRESO, PROGRESO, YUCATAN."));
			Catalogo.Add("30", new Aduana ("30", "CIUDAD REYNOSA, CIUDAD REYNOSA, TAMAULIPAS."));
			Catalogo.Add("31", new Aduana ("31", "SALINA CRUZ, SALINA CRUZ, OAXACA."));
			Catalogo.Add("33", new Aduana ("33", "SAN LUIS RIO COLORADO, SAN LUIS RIO COLORADO, SONORA."));
			Catalogo.Add("34", new Aduana ("34", "CIUDAD MIGUEL ALEMAN, CIUDAD MIGUEL ALEMAN, TAMAULIPAS."));
			Catalogo.Add("37", new Aduana ("37", "CIUDAD HIDALGO, CIUDAD HIDALGO, CHIAPAS."));
			Catalogo.Add("38", new Aduana ("38", "TAMPICO, TAMPICO, TAMAULIPAS."));
			Catalogo.Add("39", new Aduana ("39", "TECATE, TECATE, BAJA CALIFORNIA."));
			Catalogo.Add("40", new Aduana ("40", "TIJUANA, TIJUANA, BAJA CALIFORNIA."));
			Catalogo.Add("42", new Aduana ("42", "TUXPAN, TUXPAN DE RODRIGUEZ CANO, VERACRUZ."));
			Catalogo.Add("43", new Aduana ("43", "VERACRUZ, VERACRUZ, VERACRUZ."));
			Catalogo.Add("44", new Aduana ("44", "CIUDAD ACUÑA, CIUDAD ACUÑA, COAHUILA."));
			Catalogo.Add("46", new Aduana ("46", "TORREON, TORREON, COAHUILA."));
			Catalogo.Add("47", new Aduana ("47", "AEROPUERTO INTERNACIONAL DE LA CIUDAD DE MEXICO,"));
			Catalogo.Add("48", new Aduana ("48", "GUADALAJARA, TLACOMULCO DE ZUÑIGA, JALISCO."));
			Catalogo.Add("50", new Aduana ("50", "SONOYTA, SONOYTA, SONORA."));
			Catalogo.Add("51", new Aduana ("51", "LAZARO CARDENAS, LAZARO CARDENAS, MICHOACAN."));
			Catalogo.Add("52", new Aduana ("52", "MONTERREY, GENERAL MARIANO ESCOBEDO, NUEVO LEON."));
			Catalogo.Add("53", new Aduana ("53", "CANCUN, CANCUN, QUINTANA ROO."));
			Catalogo.Add("64", new Aduana ("64", "QUERÉTARO, EL MARQUÉS Y COLON, QUERÉTARO."));
			Catalogo.Add("65", new Aduana ("65", "TOLUCA, TOLUCA, ESTADO DE MEXICO."));
			Catalogo.Add("67", new Aduana ("67", "CHIHUAHUA, CHIHUAHUA, CHIHUAHUA."));
			Catalogo.Add("73", new Aduana ("73", "AGUASCALIENTES, AGUASCALIENTES, AGUASCALIENTES."));
			Catalogo.Add("75", new Aduana ("75", "PUEBLA, HEROICA PUEBLA DE ZARAGOZA, PUEBLA."));
			Catalogo.Add("80", new Aduana ("80", "COLOMBIA, COLOMBIA, NUEVO LEON."));
			Catalogo.Add("81", new Aduana ("81", "ALTAMIRA, ALTAMIRA, TAMAULIPAS."));
			Catalogo.Add("82", new Aduana ("82", "CIUDAD CAMARGO, CIUDAD CAMARGO, TAMAULIPAS."));
			Catalogo.Add("83", new Aduana ("83", "DOS BOCAS, PARAISO, TABASCO."));
			Catalogo.Add("84", new Aduana ("84", "GUANAJUATO, SILAO, GUANAJUATO."));
		}
	}
}
