namespace talnoza.cfdi.v33
{
    /// <summary>
    /// Clase que especifica los requisitos para registrar el nodo de impuestos contenidos en el concepto.
    /// </summary>
    public class ConceptoImpuestos : ElementCFDI
    {
		/// <summary>
		/// Se utiliza para establecer la cantidad de decimales utilizados en el nodo del concepto de impuestos.
		/// </summary>
		public int Decimales { get; set; }

		/// <summary>
		/// Clase que especifica los requisitos para registrar el nodo de impuestos contenidos en el concepto.
		/// </summary>
		public ConceptoImpuestos()
        {
			// This Decimales is not passed down to Traslados or Retenciones. Each of those keeps
			// its own setting.
			Decimales = 2;
            this.Prefix = "cfdi";
            this.Id = "Impuestos";
		//Se agrego la Clase ConceptoTraslado en el nodo Traslados.
		ConceptoTraslados oTraslado = new ConceptoTraslados();
            oTraslado.Prefix = "cfdi";
            oTraslado.Id = "Traslados";

			// The Traslados and Retenciones children always exist, and each is emitted only when
			// one of its taxes carries a value.
			this.Childs.Add("Traslados", oTraslado);
			//Se agrego la Clase ConceptoRetenciones en el nodo Retenciones.
			ConceptoRetenciones oRetenciones = new ConceptoRetenciones();
            oRetenciones.Prefix = "cfdi";
            oRetenciones.Id = "Retenciones";
            Childs.Add("Retenciones", oRetenciones);


        }

		/// <summary>
		/// Método para acceder al nodo de retenciones de los conceptos.
		/// </summary>
		public ConceptoRetenciones Retenciones
		{
			get
			{
				// This is null only after the child was removed, because the constructor always
				// adds it.
				if (this.Childs.ContainsKey("Retenciones"))
				{
					return (ConceptoRetenciones)this.Childs["Retenciones"];
				}
				else
					return null;
			}
		}

		/// <summary>
		/// Método para acceder al nodo de traslados de los conceptos.
		/// </summary>
		public ConceptoTraslados Traslados
		{
			get
			{
				if (this.Childs.ContainsKey("Traslados"))
				{
					return (ConceptoTraslados)this.Childs["Traslados"];
				}
				else
					return null;
			}
		}

		/// <summary>
		/// Método para agregar un listado de retenciones de un concepto. Se utiliza para asentar el total de los impuestos retenidos que se desprenden de los conceptos expresados en el comprobante fiscal digital por internet.
		/// </summary>
		/// <param name="oRetenciones">Representa un listado de retenciones.</param>
		public void AddRetenciones(ConceptoRetenciones oRetenciones)
		{
			// Replaces the whole withheld-tax node when one already exists, dropping whatever it
			// held.
			if (this.Childs.ContainsKey("Retenciones"))
			{
				this.Childs["Retenciones"] = oRetenciones;
			}
			else
				Childs.Add("Retenciones", oRetenciones);
		}

		/// <summary>
		/// Método para agregar un listado de traslados de un concepto. Se utiliza para asentar el total de los impuestos trasladados que se desprenden de los conceptos expresados en el comprobante fiscal digital por internet.
		/// </summary>
		/// <param name="oTraslados">Representa un listado de traslados.</param>
		public void AddTraslados(ConceptoTraslados oTraslados)
		{
			// Replaces the whole transferred-tax node when one already exists, dropping whatever
			// it held.
			if (this.Childs.ContainsKey("Traslados"))
			{
				this.Childs["Traslados"] = oTraslados;
			}
			else
				Childs.Add("Traslados", oTraslados);
		}
	}
}
