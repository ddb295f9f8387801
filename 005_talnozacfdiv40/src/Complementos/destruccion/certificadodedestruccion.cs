/*
 * Represents the vehicle destruction certificate complement on top of BaseComplemento. Init runs
 * from both constructors and sets the tag name and a fixed Version of "1.0". The certificate's own
 * attributes are a series restricted to five exact strings and a folio that must not be empty. Its
 * InformacionAduanera and VehiculoDestruido children are each obtained through GetChildByType,
 * with a backing field passed by reference.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.destruccion
{
    public class certificadodedestruccion : BaseComplemento
    {
        public static string tagName
        {
            get
            {
                return "destruccion:certificadodedestruccion";
            }
        }
        public certificadodedestruccion() { Init(); }
        public certificadodedestruccion(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
            SetAttribute("Version", "1.0");
        }

        public string Version
        {
            get
            {
                return GetAttribute<string>("Version", null);
            }
        }

        public string Serie
        {
            get
            {
                return GetAttribute<string>("Serie", null);
            }
            set
            {
                // Matching is exact and case-sensitive: "SERIE A" passes, but "Serie A", "SERIE F"
                // or "SERIEA" throws.
                if (!(value == "SERIE A" || value == "SERIE B" || value == "SERIE C" || value == "SERIE D" || value == "SERIE E"))
                {
                    throw new Exception("El valor de Serie no es válido,se espera un valor SERIE(A,B,C,D,E)");
                }
                SetAttribute("Serie", value);
            }
        }

        public string NumFolDesVeh
        {
            get
            {
                return GetAttribute<string>("NumFolDesVeh", null);
            }
            set
            {
                // Only "" is rejected; null is passed on to SetAttribute.
                if (value == "")
                {
                    throw new Exception("El valor de Num. Fol. Des. Veh. es requerido");
                }
                SetAttribute("NumFolDesVeh", value);
            }
        }

        private InformacionAduanera _InformacionAduanera;
        public InformacionAduanera InformacionAduanera
        {
            get
            {
                // The ref field lets GetChildByType assign the child it returns, as for
                // VehiculoDestruido below.
                return GetChildByType<InformacionAduanera>(InformacionAduanera.tagName, ref _InformacionAduanera);
            }
        }

        private VehiculoDestruido _VehiculoDestruido;
        public VehiculoDestruido VehiculoDestruido
        {
            get
            {
                return GetChildByType<VehiculoDestruido>(VehiculoDestruido.tagName, ref _VehiculoDestruido);
            }
        }
    }
}
