namespace talnoza.cfdi.v33
{
	/// <summary>
	/// Conecta con la clase que expresa la información de los datos aduaneros del concepto.
	/// </summary>
	public class InformacionAduanera : ElementCFDI
	{
		/// <summary>
		/// Clase que expresa la información de los datos aduaneros del concepto.
		/// </summary>
		public InformacionAduanera()
		{
			// NumeroPedimento starts null, so the node is left out of the XML until it is
			// assigned.
			this.Id = "InformacionAduanera";
			this.Prefix = "cfdi";

			//Se agregan los atributos requeridos.
			Attributes.Add("NumeroPedimento", null);

		}

		/// <summary>
		/// Se utiliza para expresar el número de pedimento que ampara la importación del bien.
		/// El número de pedimento se debe integrar de la siguiente manera:
		/// Dos dígitos del año de validación seguido por dos espacios. 
		/// Dos dígitos de la aduana de despacho seguido por dos espacios.
		/// Cuatro dígitos del patente aduanal seguido por dos espacios. 
		/// Si la patente es inferior a cuatro dígitos, se deben rellenar con espacios a la derecha. 
		/// Una digito por el último dígito del año en curso, salvo que el pedimento sea de rectificación, en cuyo caso se asentará el 
		/// dígito dieciséis (16). 
		/// Seis dígitos de la numeración progresiva por aduana.
		/// </summary>
		public string NumeroPedimento
		{
			// Stored exactly as given. The spacing layout in the summary has to be built by the
			// caller.
			get { return Attributes["NumeroPedimento"]; }
			set { Attributes["NumeroPedimento"] = value; }
		}
	}
}
