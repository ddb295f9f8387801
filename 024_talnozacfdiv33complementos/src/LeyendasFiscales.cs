namespace talnoza.cfdi.v33.complementos
{
	/// <summary>
	/// Fiscal legend complement. The parameterless constructor creates a single Leyenda child.
	/// </summary>
	public class LeyendasFiscales : Complemento
	{
		/// <summary>
		/// Inicializa la instancia de la leyenda
		/// </summary>
		public LeyendasFiscales()
		{
			Prefix = "leyendasFisc";
			Id = "LeyendasFiscales";
			Attributes.Add("version", "1.0");
			Leyenda _le = new Leyenda();
			// Stored under "Leyenda", the key the leyenda property casts from; any other child
			// type under that key would make the getter throw InvalidCastException.
			Childs.Add("Leyenda", _le);
		}

		/// <summary>
		/// Inicializa una instancia de leyenda cuando es en una factura incluida dentro de otra
		/// </summary>
		/// <param name="id"></param>
		/// <param name="prefix"></param>
		/// <param name="version"></param>
		/// <param name="xmlns"></param>
		/// <param name="xsd"></param>
		public LeyendasFiscales(string id, string prefix, string version, string xmlns, string xsd)
		{
			Id = id;
			Prefix = prefix;
			Attributes.Add("version", version);
			Attributes.Add("xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
			Attributes.Add("xsi:schemaLocation", "" + xmlns + " " + xsd + "");
			Attributes.Add("xmlns:" + prefix + "", xmlns);

			stNamespace = xmlns;
			stxsd = xsd;
			Leyenda _le = new Leyenda();
			Childs.Add("Leyenda", _le);

		}

		/// <summary>
		/// Leyenda Fiscal
		/// </summary>
		public Leyenda leyenda
		{
			get
			{
				return (LeyendasFiscales.Leyenda)Childs["Leyenda"];
			}
			set
			{
				Childs["Leyenda"] = value;
			}
		}

		public class Leyenda : ElementCFDI
		{

			/// <summary>
			/// Inicialización de la Instancia de la leyenda
			/// </summary>
			public Leyenda()
			{
				Prefix = "leyendasFisc";
				Id = "Leyenda";
				// Attribute names are lower camel case here, unlike the other complements, and are
				// written exactly as keyed.
				Attributes.Add("disposicionFiscal", null);
				Attributes.Add("norma", null);
				Attributes.Add("textoLeyenda", null);
			}

			/// <summary>
			/// Disposición fiscal
			/// </summary>
			public string disposicionFiscal
			{
				get
				{
					return Attributes["disposicionFiscal"];
				}
				set
				{
					Attributes["disposicionFiscal"] = value;
				}
			}

			/// <summary>
			/// Norma en la cual se fundamenta la disposición fiscal
			/// </summary>
			public string norma
			{
				get
				{
					return Attributes["norma"];
				}
				set
				{
					Attributes["norma"] = value;
				}
			}

			/// <summary>
			/// Leyenda
			/// </summary>
			public string textoLeyenda
			{
				get
				{
					return Attributes["textoLeyenda"];
				}
				set
				{
					Attributes["textoLeyenda"] = value;
				}
			}
		}
	}
}
