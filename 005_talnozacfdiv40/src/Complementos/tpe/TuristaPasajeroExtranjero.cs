/*
 * Represents a complement on top of BaseComplemento for a foreign passenger's transit: the transit
 * date and time, its direction, and a nested datosTransito child obtained through GetChildByType.
 * Init runs from both constructors and sets the tag name and a fixed version of "1.0".
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.tpe
{
    public class TuristaPasajeroExtranjero : BaseComplemento
    {
        public static string tagName
        {
            get
            {
                return "tpe:TuristaPasajeroExtranjero";
            }
        }
        public TuristaPasajeroExtranjero() { Init(); }
        public TuristaPasajeroExtranjero(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
            // The attribute name is lowercase "version", unlike the "Version" used by the other
            // complements.
            SetAttribute("version", "1.0");
        }

        public string version
        {
            get
            {
                return GetAttribute<string>("version", null);
            }
        }

        public DateTime fechadeTransito
        {
            get
            {
                return GetAttribute<DateTime>("fechadeTransito", new DateTime());
            }
            set
            {
                // Date and time go into one string with a literal T between them and a 24-hour
                // clock, with no fractional seconds or offset.
                SetAttribute("fechadeTransito", value.ToString("yyyy-MM-ddTHH:mm:ss"));
            }
        }

        public string tipoTransito
        {
            get
            {
                return GetAttribute<string>("tipoTransito", null);
            }
            set
            {
                // Only "Arribo" or "Salida", exactly as written, pass.
                if (!(value == "Arribo" || value == "Salida"))
                {
                    throw new Exception("El valor de Tipo Transito no es válido, se esperaba: Arribo ó Salida");
                }
                SetAttribute("tipoTransito", value);
            }
        }

        private datosTransito _datosTransito;
        public datosTransito datosTransito
        {
            get
            {
                return GetChildByType<datosTransito>(tpe.datosTransito.tagName, ref _datosTransito);
            }
        }
    }
}
