using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.ventavehiculos
{
	public class VentaVehiculos : BaseComplemento
	{
        #region tagName

        /// <summary>Nodo requerido para expresar la clave vehicular y número de identificación vehicular, clave, versión y fecha de liberación del complemento</summary>
        public static string tagName
		{
			get
			{
				return "ventavehiculos:VentaVehiculos";
			}
		}

        #endregion tagName        

		#region Constructores

		/// <summary>Nodo requerido para expresar la clave vehicular y número de identificación vehicular, clave, versión y fecha de liberación del complemento</summary>
		public VentaVehiculos()
		{
			Init();
		}

		/// <summary>Nodo requerido para expresar la clave vehicular y número de identificación vehicular, clave, versión y fecha de liberación del complemento</summary>
		public VentaVehiculos(IDictionary<string, object> element) : base(element)
        {
			Init();
		}

		#endregion Constructores

		#region Init

		/// <summary>Inicializa el elemento</summary>
		public override void Init()
        {
			TagName = tagName;
			// Init runs after the base constructor, so a Version read from the dictionary is
			// always overwritten with 1.1.
			SetAttribute("Version", "1.1");
		}

		#endregion Init

		#region Propiedades

		/// <summary>Atributo requerido de la clave vehicular</summary>
		public string ClaveVehicular
        {
			get
            {
				return GetAttribute("ClaveVehicular", null);
            }
			set
            {
				// Empty and single-character values are rejected; a null value throws
				// NullReferenceException on Length.
				if (value == "" || value.Length == 1)
				{
					throw new System.Exception("El valor de Clave Vehicular es requerido");
				}

				SetAttribute("ClaveVehicular", value);
            }
        }

		/// <summary>Atributo requerido número de identificación vehicular asignado por la empresa al vehículo</summary>
		public string Niv
		{
			get
			{
				return GetAttribute("Niv", null);
			}
			set
			{
				// Only the empty string is rejected; null passes through.
				if (value == "")
				{
					throw new System.Exception("El valor de Niv es requerido");
				}

				SetAttribute("Niv", value);
			}
		}

        #endregion Propiedades

        #region Elementos

        /// <summary>
        /// Shares the tag name of the vehicle-sale InformacionAduanera, so this and the one under
        /// Parte are found by the same name.
        /// </summary>
        private InformacionAduanera _InformacionAduanera;
        /// <summary>Información aduanera de los vehículos</summary>
        public InformacionAduanera InformacionAduanera
        {
            get
            {
                return GetChildByType(InformacionAduanera.tagName, ref _InformacionAduanera);
            }
        }

        private Parte _Parte;
        /// <summary>Bloque para expresar información sobre partes y equipo (conceptos) amparados en el CFDI</summary>
        public Parte Parte
        {
            get
            {
                // Only one Parte is reachable through this property.
                return GetChildByType(Parte.tagName, ref _Parte);
            }
        }
        #endregion Elementos
    }
}
