namespace talnoza.cfdi.v33
{
	using System;

	/// <summary>
	/// Clase que contiene los atributos de las partes o componentes que conforman la totalidad del concepto en el comprobante fiscal digital por internet.
	/// </summary>
	public class Parte : ElementCFDI
	{
		/// <summary>
		/// Clase que contiene los atributos de las partes o componentes que conforman la totalidad del concepto en el comprobante fiscal digital por internet.
		/// </summary>
		public Parte()
		{
			//Se establecen las propiedades del elemento.
			this.Id = "Parte";
			// Same attribute layout as Concepto but without ClaveUnidad or Descuento, and with no
			// conditional numeric attributes. A zero importe stored as "0" is still written.
			this.Prefix = "cfdi";

			//Se agregan los atributos requeridos.
			Attributes.Add("ClaveProdServ", null);
			Attributes.Add("NoIdentificacion", null);
			Attributes.Add("Cantidad", null);
			Attributes.Add("Unidad", null);
			Attributes.Add("Descripcion", null);
			Attributes.Add("ValorUnitario", null);
			Attributes.Add("Importe", null);

			//Se agregan los nodos condicionales.
			ElementCFDI InformacionAduanera = new ElementCFDI();
			// The trailing space is harmless, because XML() trims Id when writing the tag.
			InformacionAduanera.Id = "InformacionAduanera ";
			InformacionAduanera.Prefix = "cfdi";
			// Container for customs entries. It is written only once one of its entries has a
			// value.
			this.Childs.Add("InformacionAduanera", InformacionAduanera);

		}
		 

		/// <summary>
		/// Método para agregar la información de la aduana a la parte del concepto importado. El nodo InformacionAduanera es condicional y depende del tipo de importación.
		/// </summary>
		/// <param name="oInfo">Representa la información de la aduana del concepto importado.</param>
		public void AgregarInfoAduanera(InformacionAduanera oInfo)
        {
            // Keys are InformacionAduanera0, InformacionAduanera1 and so on, taken from the
            // container's current count.
            this.Childs["InformacionAduanera"].Childs.Add(string.Format("InformacionAduanera{0}", this.Childs["InformacionAduanera"].Childs.Count), oInfo);
        }

		/// <summary>
		/// Se utiliza para expresar la cantidad de bienes o servicios cubiertos por el presente concepto.
		/// El valor del atributo cantidad debe ser mayor que cero (0).
		/// Comprende hasta seis decimales.
		/// cantidad tiene exclusion mutua con nodos descripcion, valorUnitario e importe.
		/// </summary>
		public decimal cantidad
		{
			// A value that was never set reads as zero.
			get { if (Attributes["Cantidad"] != null) { return Convert.ToDecimal(Attributes["Cantidad"]); } else return decimal.Zero; }
			set { Attributes["Cantidad"] = value.ToString(); }
		}
		/// <summary>
		/// Se utiliza para expresar la unidad de medida propia de la operación del emisor, aplicable para la cantidad expresada en el concepto. La unidad debe corresponder con la descripción del concepto.
		/// Cuando se incorpore este atributo se debe registrar una descripción del mismo tipo o equivalente a la usada en por el SAT en el catálogo c_ClaveUnidad.
		/// </summary>
		public string unidad
		{
			get { return Attributes["Unidad"]; }
			set { Attributes["Unidad"] = value; }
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
		/// Se utiliza para expresar la descripción del bien o del servicio cubierto por el presente concepto.
		/// </summary>
		public string descripcion
		{
			get { return Attributes["Descripcion"]; }
			set { Attributes["Descripcion"] = value; }
		}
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
		public decimal importe { get { if (Attributes["Importe"] != null) { return Convert.ToDecimal(Attributes["Importe"]); } else return decimal.Zero; } set { Attributes["Importe"] = value.ToString(); } }
	}
}
