namespace talnoza.cfdi.v33
{
	using System;

	/// <summary>
	/// Establece los datos particulares de los conceptos amparados en el comprobante.
	/// </summary>
	public class Concepto : ElementCFDI
	{
		/// <summary>
		/// Se utiliza para establecer la cantidad de decimales utilizados en el nodo del concepto.
		/// </summary>
		public int Decimales { get; set; }

		/// <summary>
		/// Clase que almacena la información de los conceptos.
		/// </summary>
		public Concepto()
		{
			// Decimales must be set before importe is assigned, because the setter formats with
			// the value current at that moment.
			Decimales = 2;
			this.Id = "Concepto";
			//Se agrega el prefijo default.
			this.Prefix = "cfdi";
			//Se agregan los atributos requeridos.
			Attributes.Add("ClaveProdServ", null);
			Attributes.Add("NoIdentificacion", null);
			Attributes.Add("Cantidad", null);
			Attributes.Add("ClaveUnidad", null);
			Attributes.Add("Unidad", null);
			Attributes.Add("Descripcion", null);
			Attributes.Add("ValorUnitario", null);
			Attributes.Add("Importe", null);
			Attributes.Add("Descuento", null);

			//Se agregan los nodos condicionales.
			ConceptoImpuestos oImpuestos = new ConceptoImpuestos();
			// The Impuestos, ComplementoConcepto and CuentaPredial containers always exist. Each
			// is written out only if something inside it has a value, so empty ones vanish from
			// the output.
			this.Childs.Add("Impuestos", oImpuestos);
            
			ElementCFDI oConceptoComp = new ElementCFDI();
            oConceptoComp.Id = "ComplementoConcepto";
			oConceptoComp.Prefix = "cfdi";
			this.Childs.Add("ComplementoConcepto", oConceptoComp);

			ElementCFDI oCuentaPredial = new ElementCFDI();
			oCuentaPredial.Id = "CuentaPredial";
			oCuentaPredial.Prefix = "cfdi";
			this.Childs.Add("CuentaPredial", oCuentaPredial);

			// Descuento is written only when it rounds to a non-zero value at two decimals. For
			// example, 0.004 is dropped, while 0.005 rounds to 0.01 and is kept.
			AddConditionalNumAttribute("Descuento");
		}

		/// <summary>
		/// Se utiliza para expresar la clave del producto o del servicio amparado por el presente concepto. El atributo debe registrar exclusivamente información correspondiente al valor del atributo c_ClaveProdServ expresado en el catálogo c_ClaveProdServ publicado en el portal del SAT en internet.
		/// El valor registrado debe corresponder con una clave vigente del catálogo c_ClaveProdServ.
		/// </summary>
		/// <remarks>
		/// Es requerida para la expresión del concepto.
		/// </remarks>
		public string ClaveProdServ
		{
			get { return Attributes["ClaveProdServ"]; }
			set { Attributes["ClaveProdServ"] = value; }
		}
		/// <summary>
		/// Se utiliza opcionalmente para expresar el número de parte, código de barras, serie o cualquier otro dato de identificación con el que el emisor du identificación del producto o servicio.
		/// </summary>
		public string noIdentificacion
		{
			get { return Attributes["NoIdentificacion"]; }
			set { Attributes["NoIdentificacion"] = value; }
		}
		/// <summary>
		/// Se utiliza para expresar la cantidad de bienes o servicios cubiertos por el presente concepto.
		/// El valor del atributo cantidad debe ser mayor que cero (0).
		/// Comprende hasta seis decimales.
		/// cantidad tiene exclusion mutua con nodos descripcion, VALOR UNITARIO e importe.
		/// </summary>
		public decimal cantidad
		{
			// Reads back through Convert.ToDecimal, so a value that was never set reads as zero
			// rather than null.
			get
			{
				if (Attributes["Cantidad"] != null)
				{
					return Convert.ToDecimal(Attributes["Cantidad"]);
				}
				else
					return decimal.Zero;
			}
			set { Attributes["Cantidad"] = value.ToString(); }
		}
		/// <summary>
		/// Se utiliza para expresar la unidad de medida estandarizada aplicable para la cantidad expresada en el concepto. La unidad debe corresponder con la descripción del concepto.
		/// El atributo ClaveUnidad debe contener una clave que se encuentre dentro del catálogo del SAT.
		/// </summary>
		/// <remarks>
		/// Es requerida para la expresión del concepto.
		/// </remarks>
		public string ClaveUnidad
		{
			get
			{
				return Attributes["ClaveUnidad"];
			}
			set
			{
				Attributes["ClaveUnidad"] = value;
			}
		}

		/// <summary>
		/// Se utiliza para expresar la unidad de medida propia de la operación del emisor, aplicable para la cantidad expresada en el concepto. La unidad debe corresponder con la descripción del concepto.
		/// Cuando se incorpore este atributo se debe registrar una descripción del mismo tipo o equivalente a la used en por el SAT en el catálogo c_ClaveUnidad.
		/// </summary>
		public string unidad
		{
			get
			{
				// Unidad is added in the constructor, so this check only matters when the
				// attributes were replaced, for example after LoadXML.
				if (Attributes.ContainsKey("Unidad"))
				{
					return Attributes["Unidad"];
				}
				else
					return null;
			}
			set
			{
				Attributes["Unidad"] = value;
			}
		}

		/// <summary>
		/// Se utiliza para expresar el importe de los descuentos aplicables al concepto.
		/// No se permiten valores negativos.
		/// Comprende hasta seis decimales.
		/// </summary>
		public decimal Descuento
		{
			get { if (Attributes["Descuento"] != null) { return Convert.ToDecimal(Attributes["Descuento"]); } else return decimal.Zero; }
			set { Attributes["Descuento"] = value.ToString(); }
		}
		/// <summary>
		/// Se utiliza para expresar la descripción del bien o del servicio cubierto por el presente concepto.
		/// </summary>
		public string descripcion
		{ get { return Attributes["Descripcion"]; } set { Attributes["Descripcion"] = value; } }

		/// <summary>
		/// Se utiliza para expresar el valor o precio unitario del bien o servicio cubierto por el presente concepto.
		/// No se permiten valores negativos.
		/// Comprende hasta seis decimales.
		/// </summary>
		public decimal valorUnitario { get { if (Attributes["ValorUnitario"] != null) { return Convert.ToDecimal(Attributes["ValorUnitario"]); } else return decimal.Zero; } set { Attributes["ValorUnitario"] = value.ToString(); } }

		/// <summary>
		/// Se utiliza para expresar el importe total de los bienes o servicios del presente concepto. Debe ser equivalente al resultado de multiplicar la cantidad por el valor unitario expresado en el concepto. No se permiten valores negativos.
		/// Puede incluir hasta dos, seis o más decimales, en función del resultado del producto entre la cantidad y el valor unitario.
		/// </summary>
		public decimal importe
		{
			get
			{
				if (Attributes["Importe"] != null)
				{
					// The getter re-rounds to Decimales. A stored "12.345" reads back as 12.35
					// when Decimales is 2.
					return Math.Round(Convert.ToDecimal(Attributes["Importe"]), Decimales);
				}
				else
					return decimal.Zero;
			}
			set
			{
				// Negative amounts throw before anything is stored.
				if (Convert.ToDecimal(value) < decimal.Zero)
					throw new Exception("No se permiten valores en negativos");

				// Zero keeps its plain ToString form. Other values are padded to Decimales places,
				// so with Decimales = 2, 12.5 becomes "12.50" and 3.456 becomes "3.46".
				if (Convert.ToDecimal(value) == decimal.Zero)
				{
					Attributes["Importe"] = value.ToString();
				}
				else { Attributes["Importe"] = value.ToString("#######0." + new string('0', Decimales)); }
			}

		}

		/// <summary>
		/// Conexión con clase que especifica los requisitos para registrar el nodo de impuestos contenidos en el concepto.
		/// </summary>
		public ConceptoImpuestos Impuestos
		{
			get { return (ConceptoImpuestos)this.Childs["Impuestos"]; }
			set { this.Childs["Impuestos"] = value; }
		}

		/// <summary>
		/// Método para agregar cuenta predial a un concepto. El nodo CuentaPredial es condicional y depende del tipo de producto
		/// </summary>
		/// <param name="oCuentaPredial">Representa un objeto con la información de la cuenta predial.</param>
		public void AgregarCuentaPredial(CuentaPredial oCuentaPredial)
		{
			// Entries are keyed by the current count, giving CuentaPredial_0, CuentaPredial_1 and
			// so on inside the container.
			this.Childs["CuentaPredial"].Childs.Add(string.Format("CuentaPredial_{0}", this.Childs["CuentaPredial"].Childs.Count), oCuentaPredial);
		}

		/// <summary>
		/// Método para agregar un listado de complementos del concepto. El nodo ConceptoComp es condicional y depende del complemento a agregar al CFDI.
		/// </summary>
		/// <param name="ComplementoConcepto">Representa un objeto con el información de los complementos del concepto.</param>
		public void AgregarComplementoConcepto(Complemento ComplementoConcepto)
		{
            // Each complement goes inside the ComplementoConcepto container, keyed by the running
            // count, and is written in the order it was added.
            this.Childs["ComplementoConcepto"].Childs.Add(string.Format("ComplementoConcepto_{0}", this.Childs["ComplementoConcepto"].Childs.Count), ComplementoConcepto);
        }

		/// <summary>
		/// Método para agregar la información aduanera de un concepto. El nodo InformacionAduanera contiene la información de los datos aduaneros del concepto
		/// </summary>
		/// <param name="InformacionAduanera">Representa un objeto con la información aduanera del concepto</param>
		public void AgregarInformacionAduanera(InformacionAduanera InformacionAduanera)
		{
			// A GUID is used in the key, so repeated customs entries never collide with each other
			// or with the fixed child keys.
			this.Childs.Add(string.Format("InformacionAduanera_" + Guid.NewGuid().ToString("N"), this.Childs.Count), InformacionAduanera);
		}

		/// <summary>
		/// Método para agregar un listado de partes pertenecientes a un concepto condicional. El nodo parte contiene los atributos de las partes o componentes que conforman la totalidad del concepto.
		/// </summary>
		/// <param name="Parte">Representa un objeto con la información de la parte perteneciente al concepto.</param>
		public void AgregarParte(Parte Parte)
		{
			// The key uses the concept's total child count, which already includes the three fixed
			// containers, so the first Parte is Parte_3.
			this.Childs.Add(string.Format("Parte_{0}", this.Childs.Count), Parte);
		}

		/// <summary>
		/// Se utiliza para expresar el número del predio o localización al que puede asociarse en el registro que lleve el contribuyente.
		/// 'Este atributo lo utilizarán los usuarios que adeuden cualquier contribución inmobiliaria.'
		/// </summary>
		public string NumeroCuentaPredial
		{
			get
			{
				try
				{
					// The CuentaPredial container has no Numero key until the setter runs, so a
					// read before that lands in the catch and returns null.
					return this.Childs["CuentaPredial"].Attributes["Numero"];
				}
				catch (Exception ex)
				{
					return null;
				}

			}
			// The value passes through CFDI.ValidateAttribute with the CuentaPredial rule before
			// it is stored on the container node.
			set { this.Childs["CuentaPredial"].Attributes["Numero"] = CFDI.ValidateAttribute(value, CFDI.ctipoValidacion.CuentaPredial); }
		}
    }
}
