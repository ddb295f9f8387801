/*
 * Holds the transit details nested in TuristaPasajeroExtranjero: the route, an identification
 * number, the nationality, the transport company and the transport identifier. Via is restricted
 * to three accented words. The other four setters only require at least one character and have no
 * upper bound.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.tpe
{
    public class datosTransito : Element
    {
        public static string tagName
        {
            get
            {
                return "tpe:datosTransito";
            }
        }
        public datosTransito() { Init(); }
        public datosTransito(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public string Via
        {
            get
            {
                return GetAttribute<string>("Via", null);
            }
            set
            {
                // The comparison is exact, including the accents and capital letter: "Aérea"
                // passes but "Aerea" or "aérea" throws. Null also throws, as it equals none of the
                // three.
                if (!(value == "Aérea" || value == "Marítima" || value == "Terrestre"))
                {
                    throw new Exception("El valor de Vía no es válido, se esperaba: Aérea, Marítima ó Terrestre");
                }
                SetAttribute("Via", value);
            }
        }

        public string NumeroId
        {
            get
            {
                return GetAttribute<string>("NumeroId", null);
            }
            set
            {
                // An empty string throws; a null value fails earlier with NullReferenceException
                // on value.Length.
                if(value.Length < 1)
                {
                    throw new Exception("El valor de Número Id no es válido, la longitud mínima permitida es de 1 carácter");
                }
                SetAttribute("NumeroId", value);
            }
        }

        public string Nacionalidad
        {
            get
            {
                return GetAttribute<string>("Nacionalidad", null);
            }
            set
            {
                // Same non-empty rule; no list of allowed nationalities is checked, so any text of
                // one or more characters is stored.
                if (value.Length < 1)
                {
                    throw new Exception("El valor de Nacionalidad no es válido, la longitud mínima permitida es de 1 carácter");
                }
                SetAttribute("Nacionalidad", value);
            }
        }

        public string EmpresaTransporte
        {
            get
            {
                return GetAttribute<string>("EmpresaTransporte", null);
            }
            set
            {
                // One character is enough, and the length is not capped.
                if (value.Length < 1)
                {
                    throw new Exception("El valor de Empresa Transporte no es válido, la longitud mínima permitida es de 1 carácter");
                }
                SetAttribute("EmpresaTransporte", value);
            }
        }

        public string IdTransporte
        {
            get
            {
                return GetAttribute<string>("IdTransporte", null);
            }
            set
            {
                // Like the three setters above, this rejects only the empty string and null.
                if (value.Length < 1)
                {
                    throw new Exception("El valor de Id Transporte no es válido, la longitud mínima permitida es de 1 carácter");
                }
                SetAttribute("IdTransporte", value);
            }
        }
    }
}
