namespace talnoza.cfdi.v33
{
	/// <summary>
	/// Clase que especifica la información de la cuenta predial.
	/// </summary>
    public class CuentaPredial : ElementCFDI
    {
		/// <summary>
		/// Clase que especifica la información de la cuenta predial.
		/// </summary>
        public CuentaPredial()
        {
			// Numero starts null, and an element with no non-blank attribute and no content is not
			// written at all.
			this.Id = "CuentaPredial";
			this.Prefix = "cfdi";
			//Se agregan los atributos requeridos.
			//Se utiliza para expresar el número del predio o localización al que puede asociarse en el registro que lleve el contribuyente.
			//'Este atributo lo utilizarán los usuarios que adeuden cualquier contribución inmobiliaria.'
			Attributes.Add("Numero", null);
        }

		/// <summary>
		/// Se utiliza para expresar el número del predio o localización al que puede asociarse en el registro que lleve el contribuyente.
		/// 'Este atributo lo utilizarán los usuarios que adeuden cualquier contribución inmobiliaria.'
		/// </summary>
		public string Numero
		{
            get { return Attributes["Numero"]; }
            set { Attributes["Numero"] = value; }
        }
    }
}
