namespace talnoza.cfdi.v33
{
	using System;

	/// <summary>
	/// Clase que especifica los requisitos para registrar la retención de impuestos contenidos en los conceptos incluidos en el comprobante fiscal digital por internet.
	/// </summary>
	public class ConceptoRetencion : ElementCFDI
	{
		/// <summary>
		/// Se utiliza para establecer la cantidad de decimales utilizados en el nodo de la retención.
		/// </summary>
		public int Decimales { get; set; }

		/// <summary>
		/// Clase que especifica los requisitos para registrar la retención de impuestos contenidos en los conceptos incluidos en el comprobante fiscal digital por internet.
		/// </summary>
		public ConceptoRetencion()
		{
			this.Id = "Retencion";
			this.Prefix = "cfdi";
			// Decimales defaults to 2, and Base and Importe are padded to it when assigned, so 10
			// becomes "10.00".
			Decimales = 2;
			Attributes.Add("Base", null);
			Attributes.Add("Impuesto", null);
			Attributes.Add("TipoFactor", null);
			Attributes.Add("TasaOCuota", null);
			Attributes.Add("Importe", null);
		}

		/// <summary>
		/// Atributo requerido para la expresión de la base del impuesto, la determinación de la base se realiza de acuerdo con las disposiciones fiscales vigentes.
		/// </summary>
		public decimal Base
		{
			get { if (Attributes["Base"] != null) { return Convert.ToDecimal(Attributes["Base"]); } else return decimal.Zero; }
			// Formatting uses Decimales at the moment of assignment. With 2, 1234.5 becomes
			// "1234.50".
			set { Attributes["Base"] = value.ToString("#######0." + new string('0', Decimales)); }
		}
		/// <summary>
		/// Atributo requerido para señalar la clave del tipo de impuesto retenido aplicable al concepto expresado. Debe contener una clave del catálogo c_impuesto publicado en el portal del SAT en internet.
		/// </summary>
		public string Impuesto { get { return Attributes["Impuesto"]; } set { Attributes["Impuesto"] = value; } }
		/// <summary>
		/// Atributo requerido para señalar la clave del tipo de factor que se aplica a la base del impuesto. Las claves se deben registrar en una columna del catálogo c_TipoFactor publicado en el portal del SAT en internet.
		/// </summary>
		public string TipoFactor { get { return Attributes["TipoFactor"]; } set { Attributes["TipoFactor"] = value; } }
		/// <summary>
		/// Atributo requerido para establecer la tasa o cuota del impuesto que se retiene para el presente concepto.
		/// Debe de corresponder a un valor del campo rango o fijo aplicable al año de generación del presente anexo y publicado en la Sección IV del catálogo c_TasaOCuota publicado en el portal del SAT en internet de acuerdo con la combinación de los campos impuesto y TipoFactor registrada.
		/// Cuando el atributo tipoFactor contenga la clave Exento, el atributo tasaOCuota no se debe registrar.
		/// Comprende hasta seis decimales.
		/// </summary>
		public decimal TasaOCuota { get { if (Attributes["TasaOCuota"] != null) { return Convert.ToDecimal(Attributes["TasaOCuota"]); } else return decimal.Zero; } set { Attributes["TasaOCuota"] = value.ToString("#####0.000000"); } }
		/// <summary>
		/// El importe del impuesto retenido que se desprende del concepto expresado. El importe debe ser equivalente al resultado de aplicar la tasa o cuota registrada al valor o base del impuesto.
		/// El importe registrado en el campo es del tipo de dato importe, excepto cuando se hubiera registrado Exento en el campo TipoFactor. En este caso no se registrará importe alguno.
		/// Puede incluir hasta dos o seis decimales, en función del resultado del producto entre la base y la tasa o cuota.
		/// </summary>
		public decimal Importe { get { if (Attributes["Importe"] != null) { return Convert.ToDecimal(Attributes["Importe"]); } else return decimal.Zero; } set { Attributes["Importe"] = value.ToString("#######0." + new string('0', Decimales)); } }
	}
}
