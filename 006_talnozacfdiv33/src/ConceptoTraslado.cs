namespace talnoza.cfdi.v33
{
    using System;

    /// <summary>
    /// Clase que especifica los requisitos para registrar la base del impuesto, el impuesto y el tipo de factor que la afecta contenidos en los conceptos incluidos en el comprobante fiscal digital por internet.
    /// </summary>
    public class ConceptoTraslado : ElementCFDI
    {
		/// <summary>
		/// Se utiliza para establecer la cantidad de decimales utilizados en el nodo del traslado.
		/// </summary>
		public int Decimales {get;set;}

		/// <summary>
		/// Clase que especifica los requisitos para registrar la base del impuesto, el impuesto y el tipo de factor que la afecta contenidos en los conceptos incluidos en el comprobante fiscal digital por internet.
		/// </summary>
		public ConceptoTraslado()
        {
            this.Id = "Traslado";
            this.Prefix = "cfdi";
			// Base and Importe are formatted to Decimales places when assigned.
			Decimales = 2;
			Attributes.Add("Base", null);
            Attributes.Add("Impuesto", null);
            Attributes.Add("TipoFactor", null);
            Attributes.Add("TasaOCuota", null);
            Attributes.Add("Importe", null);
        }

		/// <summary>
		/// Clase que especifica los requisitos para registrar la base del impuesto, el impuesto y el tipo de factor que la afecta contenidos en los conceptos incluidos en el comprobante fiscal digital por internet.
		/// </summary>
		/// <param name="exento"></param>
		public ConceptoTraslado(int exento)
        {
            // The int argument is not used. Base is formatted to Decimales places when assigned.
            this.Id = "Traslado";
            this.Prefix = "cfdi";
            Decimales = 2;

            // Every attribute exists, so the getters read; TasaOCuota and Importe stay empty and are
            // not written.
            Attributes.Add("Base", null);
            Attributes.Add("Impuesto", null);
            Attributes.Add("TipoFactor", "Exento");
            Attributes.Add("TasaOCuota", null);
            Attributes.Add("Importe", null);
        }

        #region PROPIEDADES
        /// <summary>
        /// El atributo requerido para la expresión de la base del impuesto se determina de acuerdo con las disposiciones fiscales vigentes.
        /// </summary>
        public decimal Base
        {
			get { if (Attributes["Base"] != null) { return Convert.ToDecimal(Attributes["Base"]); } else return decimal.Zero; }
			// Formats with Decimales as it is at that moment. With 2, 100 becomes "100.00".
			set { Attributes["Base"] = value.ToString("#######0." + new string('0', Decimales)); }
        }
        /// <summary>
        /// El atributo requerido para señalar la clave del tipo de impuesto trasladado aplicable al concepto expresado. Debe contener una clave del catálogo c_Impuesto publicado en el portal del SAT en internet.
        /// </summary>
        public string Impuesto { get { return Attributes["Impuesto"]; } set { Attributes["Impuesto"] = value; } }
        /// <summary>
        /// El atributo requerido para señalar la clave del tipo de factor que se aplica a la base del impuesto. Las claves se deben registrar en una columna del catálogo c_TipoFactor publicado en el portal del SAT en internet.
        /// </summary>
        public string TipoFactor { get { return Attributes["TipoFactor"]; } set { Attributes["TipoFactor"] = value; } }
        /// <summary>
        /// El atributo requerido para establecer la tasa o cuota del impuesto que se traslada para el presente concepto.
		/// Debe de corresponder a un valor del campo rango o fijo aplicable al año de generación del presente anexo y publicado en la Sección IV del catálogo c_TasaOCuota publicado en el portal del SAT en internet de acuerdo con la combinación de los campos impuesto y TipoFactor registrada.
		/// Cuando el atributo TipoFactor contenga la clave Exento, el atributo TasaOCuota no se debe registrar.
        /// Comprende hasta seis decimales.
        /// </summary>
        public decimal TasaOCuota
        {
			get { if (Attributes["TasaOCuota"] != null) { return Convert.ToDecimal(Attributes["TasaOCuota"]); } else return decimal.Zero; }
			// Always six decimals, so 0.16 becomes "0.160000".
			set { Attributes["TasaOCuota"] = value.ToString("#######0.000000"); }
        }
        /// <summary>
        /// El importe del impuesto trasladado que se desprende del concepto expresado. El importe debe ser equivalente al resultado de aplicar la tasa o cuota registrada al valor o base del impuesto.
        /// El importe registrado en el campo es del tipo de dato Importe, excepto cuando se hubiera registrado Exento en el campo TipoFactor. En este caso no se registrará importe alguno.
        /// Puede incluir hasta seis decimales, en función del resultado del producto entre la base y la tasa o cuota.
        /// </summary>
        public decimal Importe
        {
			get { if (Attributes["Importe"] != null) { return Convert.ToDecimal(Attributes["Importe"]); } else return decimal.Zero; }
			// Padded to Decimales, so 16 with 2 decimals becomes "16.00".
			set { Attributes["Importe"] = value.ToString("#######0." + new string('0', Decimales)); }
        }
        #endregion
    }
}
