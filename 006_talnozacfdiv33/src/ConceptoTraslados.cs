namespace talnoza.cfdi.v33
{
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Clase que especifica los requisitos para registrar el nodo de impuestos contenidos en los conceptos incluidos en el comprobante fiscal digital por internet.
    /// </summary>
    public class ConceptoTraslados : ElementCFDI
    {
		/// <summary>
		/// Se utiliza para establecer la cantidad de decimales utilizados en el nodo del concepto de impuestos.
		/// </summary>
		public int Decimales { get; set; }

		/// <summary>
		/// Clase que especifica los requisitos para registrar el nodo de impuestos contenidos en los conceptos incluidos en el comprobante fiscal digital por internet.
		/// </summary>
		public ConceptoTraslados()
        {
            // Every child must be a ConceptoTraslado, because the lookups below cast each value
            // directly.
            this.Prefix = "cfdi";
            this.Id = "Traslados";
			Decimales = 2;
			ConceptoTraslado oConceptoTraslado = new ConceptoTraslado();
            oConceptoTraslado.Prefix = "cfdi";
            oConceptoTraslado.Id = "Traslado";
            // Placeholder with null Impuesto and zero TasaOCuota. It is not written while empty,
            // and the first AddTraslado of a fresh object replaces it in place.
            this.Childs.Add("Traslado", oConceptoTraslado);
        }

        /// <summary>
        /// Removes every tax, including the placeholder slot, so later lookups find nothing until a
        /// tax is added.
        /// </summary>
        public void Limpiar()
        {
            this.Childs.Clear();
        }
        /// <summary>
        /// Returns the first match by tax code only. If the same code is present at two rates, only
        /// one is returned.
        /// </summary>
        private ConceptoTraslado buscarXClave(string clave)
        {


            if (this.Childs == null)
                return null;

            if (this.Childs.Count < 1)
                return null;

            foreach (ConceptoTraslado o in this.Childs.Values)
            {
                if (o.Impuesto == clave)
                    return o;
            }
            return null;


        }

        private string buscarKeyXClave(string clave)
        {

            if (this.Childs == null)
                return null;

            if (this.Childs.Count < 1)
                return null;

            foreach (KeyValuePair<string, ElementCFDI> kvp in this.Childs)
            {
                if (((ConceptoTraslado)kvp.Value).Impuesto == clave)
                    return kvp.Key;
            }
            return null;

        }

        /// <summary>
        /// The match needs both the code and the rate. The same tax at two different rates
        /// therefore occupies two entries.
        /// </summary>
        private string buscarKeyXClave(string clave, decimal toc)
        {

            if (this.Childs == null)
                return null;

            if (this.Childs.Count < 1)
                return null;

            foreach (KeyValuePair<string, ElementCFDI> kvp in this.Childs)
            {
                if (((ConceptoTraslado)kvp.Value).Impuesto == clave && ((ConceptoTraslado)kvp.Value).TasaOCuota == toc)
                    return kvp.Key;
            }
            return null;

        }

        public void QuitarIEPS()
        {
            if (this.Childs == null)
            {
                return;
            }
            if (this.Childs.Count < 1)
            {
                return;
            }
            // Keys are collected first and removed afterwards, because removing from a Dictionary
            // while enumerating it throws.
            List<string> lstl = new List<string>();
            foreach (KeyValuePair<string, ElementCFDI> kvp in this.Childs)
            {
                // "003" is the tax code this class uses for IEPS, matching the IEPS lookup below.
                if (((ConceptoTraslado)kvp.Value).Impuesto == "003")
                    lstl.Add(kvp.Key);
            }
            foreach (string pos in lstl)
            {
                this.Childs.Remove(pos);
            }
        }

		/// <summary>
		/// Método para establecer como exento el traslado del IVA. De este modo el nodo IVA se quita de los traslados del XML.
		/// </summary>
        public void EstablecerIVAExcento()
        {
            if (this.Childs == null)
            {
                return;
            }
            if (this.Childs.Count < 1)
            {
                return;
            }
            List<string> lstl = new List<string>();
            foreach (KeyValuePair<string, ElementCFDI> kvp in this.Childs)
            {
                // "002" is the code used for IVA here. Every IVA entry is removed, whatever its
                // rate.
                if (((ConceptoTraslado)kvp.Value).Impuesto == "002")
                    lstl.Add(kvp.Key);
            }

            foreach (string pos in lstl)
            {
                this.Childs.Remove(pos);
            }
        }

		/// <summary>
		/// Método para establecer el traslado del IEPS. De este modo el nodo IEPS será incluido en el nodo impuestos del XML.
		/// </summary>
		/// <param name="b">Especifica la base para el cálculo del IEPS</param>
		/// <param name="tasa">Indica la tasa a utilizar en los cálculos.</param>
		/// <param name="esCuota">Especifica sí es cuota o no.</param>
		/// <param name="importe">Especifica el importe para el cálculo del IEPS</param>
		public void EstablecerIEPS(decimal b, decimal tasa, bool esCuota, decimal importe)
        {
            // A new object arrives with a null code and a zero rate, so AddTraslado matches and
            // replaces the empty placeholder if it is still there. Otherwise it gets a new GUID
            // key.
            ConceptoTraslado oIEPS = IEPS;
            if (oIEPS == null) { oIEPS = new ConceptoTraslado(); AddTraslado(oIEPS); }
            // Decimales is copied before Importe and Base are assigned, because those setters
            // format with it at set time.
            oIEPS.Decimales = Decimales;
            oIEPS.Impuesto = "003";
            oIEPS.TasaOCuota = tasa;
            oIEPS.TipoFactor = esCuota ? "Cuota" : "Tasa";
            oIEPS.Importe = importe;
            oIEPS.Base = b;
        }

		/// <summary>
		/// Método para establecer el traslado del IVA. De este modo el nodo IVA será incluido en el nodo impuestos del XML
		/// </summary>
        public void EstablecerIVA(decimal b, decimal tasa, decimal importe)
        {
            // Reuses an existing IVA entry when one is present, so calling this again updates the
            // entry instead of adding a second IVA.
            ConceptoTraslado oIVA = IVA;
            if (oIVA == null) { oIVA = new ConceptoTraslado(); AddTraslado(oIVA); }
            oIVA.Decimales = Decimales;
            oIVA.Impuesto = "002";
            oIVA.TasaOCuota = tasa;
            oIVA.TipoFactor = "Tasa";
            oIVA.Base = b;
            oIVA.Importe = importe;
        }

        public ConceptoTraslado IVA
        {
            get
            {
                return buscarXClave("002");
            }
        }

        public ConceptoTraslado IEPS
        {
            get
            {
                return buscarXClave("003");
            }
        }

		/// <summary>
		/// Método para agregar un objeto de traslado de conceptos del CFDI. Esta clase especifica los requisitos para registrar la base del impuesto, la clave del impuesto y el tipo de factor que la afecta.
		/// </summary>
		/// <param name="oTraslado"> Representa un objeto de la clase ConceptoTraslado</param>
		public void AddTraslado(ConceptoTraslado oTraslado)
        {
            // Decimales is copied in when the tax is added. Changing this collection's Decimales
            // later does not reformat values already stored.
            oTraslado.Decimales = this.Decimales;
            // An entry with the same code and rate is overwritten under its existing key.
            // Otherwise the entry is added under a new GUID key.
            string k = buscarKeyXClave(oTraslado.Impuesto, oTraslado.TasaOCuota);
            if (k == null)
                this.Childs.Add("Traslado_" + Guid.NewGuid().ToString("N"), oTraslado);
            else
                this.Childs[k] = oTraslado;
        }
    }
}
