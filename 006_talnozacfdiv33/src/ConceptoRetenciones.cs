namespace talnoza.cfdi.v33
{
    using System.Collections.Generic;
    using System;

    /// <summary>
    /// Clase que contiene las retenciones de impuestos de los conceptos.
    /// </summary>
    public class ConceptoRetenciones : ElementCFDI
    {
		/// <summary>
		/// Se utiliza para establecer la cantidad de decimales utilizados en el nodo de las retenciones.
		/// </summary>
		public int Decimales { get; set; }

		/// <summary>
		/// Clase que contiene las retenciones de impuestos de los conceptos.
		/// </summary>
		public ConceptoRetenciones()
        {
            // Every child must be a ConceptoRetencion, because the lookups below cast each value
            // directly.
            this.Prefix = "cfdi";
            this.Id = "Retenciones";
			Decimales = 2;
			ConceptoRetencion oConceptoRetencion = new ConceptoRetencion();
            oConceptoRetencion.Id = "Retencion";
            oConceptoRetencion.Prefix = "cfdi";
            // Empty placeholder with a null Impuesto. It is not written while empty, and
            // AddRetencion of a fresh object takes over its slot.
            this.Childs.Add("Retencion", oConceptoRetencion);
        }

        private ConceptoRetencion buscarXClave(string clave)
        {


            if (this.Childs == null)
                return null;

            if (this.Childs.Count < 1)
                return null;

            foreach (ConceptoRetencion o in this.Childs.Values)
            {
                if (o.Impuesto == clave)
                    return o;
            }
            return null;


        }
        /// <summary>
        /// Matches on the tax code alone, so AddRetencion keeps at most one withholding per code.
        /// </summary>
        private string buscarKeyXClave(string clave)
        {

            if (this.Childs == null)
                return null;

            if (this.Childs.Count < 1)
                return null;

            foreach (KeyValuePair<string, ElementCFDI> kvp in this.Childs)
            {
                if (((ConceptoRetencion)kvp.Value).Impuesto == clave)
                    return kvp.Key;
            }
            return null;

        }

        public void QuitarRetencion(string cve)
        {
            if (this.Childs == null)
            {
                return;
            }
            if (this.Childs.Count < 1)
            {
                return;
            }
            // Keys are gathered before removal, because changing the Dictionary while enumerating
            // it throws.
            List<string> lstl = new List<string>();
            foreach (KeyValuePair<string, ElementCFDI> kvp in this.Childs)
            {
                if (((ConceptoRetencion)kvp.Value).Impuesto == cve)
                    lstl.Add(kvp.Key);
            }

            foreach (string pos in lstl)
            {
                this.Childs.Remove(pos);
            }
        }

        /// <summary>
        /// Clears the placeholder as well, leaving no withholdings until one is added.
        /// </summary>
        public void Limpiar()
        {
            this.Childs.Clear();
        }

        public ConceptoRetencion IVA
        {
            get
            {
                // "002" is the IVA code used here. A missing entry returns null.
                return buscarXClave("002");
            }
        }

        public ConceptoRetencion ISR
        {
            get
            {
                // "001" is the ISR code used here.
                return buscarXClave("001");
            }
        }

		/// <summary>
		/// Método para agregar un objeto de retenciones de conceptos del CFDI. Esta clase especifica los requisitos para registrar la base del impuesto, la clave del impuesto y el tipo de factor que la afecta.
		/// </summary>
		/// <param name="b">Representa la base para la retenciónes del IVA.</param>
		/// <param name="importe">Representa el importe para las retenciones del IVA.</param>
		/// <param name="tasa">Representa la tasa para las retenciones del IVA.</param>
		public void EstablecerRetencionIVA(decimal b, decimal importe, decimal tasa)
        {
            ConceptoRetencion oIVA = buscarXClave("002");
            if (oIVA == null)
            {
                oIVA = new ConceptoRetencion();
                // The new object has a null code, so it replaces the empty placeholder if present.
                // Impuesto is set last, after the object is already stored.
                AddRetencion(oIVA);
            }
            // Decimales must come before Base and Importe so that both are formatted with it.
            oIVA.Decimales = this.Decimales;
            oIVA.Base = b;
            oIVA.Importe = importe;
            oIVA.TasaOCuota = tasa;
            oIVA.TipoFactor = "Tasa";
            oIVA.Impuesto = "002";
        }

		/// <summary>
		/// Método para agregar un objeto de retenciones de conceptos del CFDI. Esta clase especifica los requisitos para registrar la base del impuesto, la clave del impuesto y el tipo de factor que la afecta.
		/// </summary>
		/// <param name="b">Representa la base para la retenciónes del ISR.</param>
		/// <param name="importe">Representa el importe para las retenciones del ISR.</param>
		/// <param name="tasa">Representa la tasa o cuoda para las retenciones del ISR.</param>
		public void EstablecerRetencionISR(decimal b, decimal importe, decimal tasa)
        {
            ConceptoRetencion oISR = buscarXClave("001");
            if (oISR == null)
            {
                oISR = new ConceptoRetencion();
                AddRetencion(oISR);
            }
            oISR.Decimales = this.Decimales;
            // Same order as the IVA case: Decimales first, then the formatted amounts, then the
            // code.
            oISR.Base = b;
            oISR.Importe = importe;
            oISR.TasaOCuota = tasa;
            oISR.TipoFactor = "Tasa";
            oISR.Impuesto = "001";
        }

		/// <summary>
		/// Método para agregar un objeto de retenciones de conceptos del CFDI. Esta clase especifica los requisitos para registrar la base del impuesto, la clave del impuesto y el tipo de factor que la afecta.
		/// </summary>
		/// <param name="oRetencion">Representa un objeto del tipo ConceptoRetencion</param>
		public void AddRetencion(ConceptoRetencion oRetencion)
        {
            oRetencion.Decimales = this.Decimales;
            // An existing withholding with the same code is replaced under its original key.
            // Otherwise the entry gets a new GUID key.
            string k = buscarKeyXClave(oRetencion.Impuesto);
            if (k == null)
                this.Childs.Add("Retencion_" + Guid.NewGuid().ToString("N"), oRetencion);
            else
                this.Childs[k] = oRetencion;
        }
    }
}
