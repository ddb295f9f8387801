/*
 * Describes the destroyed vehicle inside the destruction certificate. Each setter checks its value
 * and only then calls SetAttribute, so a rejected value never replaces what was stored. The string
 * setters that test value.Length throw NullReferenceException on null, while those that only
 * compare against "" let null through. Modelo has no check at all, and Año is kept as integer
 * text.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.destruccion
{
    public class VehiculoDestruido : Element
    {
        public static string tagName
        {
            get
            {
                return "destruccion:VehiculoDestruido";
            }
        }
        public VehiculoDestruido() { Init(); }
        public VehiculoDestruido(IDictionary<string, object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        public string Marca
        {
            get
            {
                return GetAttribute<string>("Marca", null);
            }
            set
            {
                // Accepts 1 to 50 characters; a 51-character brand throws.
                if (value == "" || value.Length > 50)
                {
                    throw new Exception("El valor de Marca es requerido con máximo de 50 caracteres");
                }
                SetAttribute("Marca", value);
            }
        }

        public string TipooClase
        {
            get
            {
                return GetAttribute<string>("TipooClase", null);
            }
            set
            {
                // Only "" is rejected, so any non-empty text of any length, or null, is stored.
                if (value == "")
                {
                    throw new Exception("El valor de Tipo o Clase es requerido");
                }
                SetAttribute("TipooClase", value);
            }
        }

        public int Año
        {
            get
            {
                // Reads the attribute as int, with 0 as the fallback handed to GetAttribute.
                return GetAttribute<int>("Año", 0);
            }
            set
            {
                // int.ToString() is never empty, so only the floor applies: 1899 throws, while
                // 1900 is stored as the text "1900".
                if(value.ToString() == "" || value < 1900)
                {
                    throw new Exception("El valor de Año es requerido,el año mayor a 1900");
                }
                SetAttribute("Año", value.ToString());
            }
        }

        public string Modelo
        {
            get
            {
                return GetAttribute<string>("Modelo", null);
            }
            set
            {
                // Stored as given, with no length or null check.
                SetAttribute("Modelo", value);
            }
        }

        public string NIV
        {
            get
            {
                return GetAttribute<string>("NIV", null);
            }
            set
            {
                // The range is 1–17 inclusive, so an empty string or an 18-character value throws.
                if(value.Length < 1 || value.Length > 17)
                {
                    throw new Exception("El valor de NIV no es válido, puede contener 1 carácter como mínimo y máximo 17");
                }
                SetAttribute("NIV", value);
            }
        }

        public string NumSerie
        {
            get
            {
                return GetAttribute<string>("NumSerie", null);
            }
            set
            {
                // Same 1–17 rule as NIV; null fails on value.Length.
                if (value.Length < 1 || value.Length > 17)
                {
                    throw new Exception("El valor de Num. Serie no es válido, puede contener 1 carácter como mínimo y máximo 17");
                }
                SetAttribute("NumSerie", value);
            }
        }

        public string NumPlacas
        {
            get
            {
                return GetAttribute<string>("NumPlacas", null);
            }
            set
            {
                // The limit here is 10, so an 11-character plate throws while a 10-character one
                // passes.
                if (value.Length < 1 || value.Length > 10)
                {
                    throw new Exception("El valor de Num. Placas es requerido, puede contener 1 carácter como mínimo y máximo 10");
                }
                SetAttribute("NumPlacas", value);
            }
        }

        public string NumMotor
        {
            get
            {
                return GetAttribute<string>("NumMotor", null);
            }
            set
            {
                // Also 1–17 characters, matching NIV and NumSerie.
                if (value.Length < 1 || value.Length > 17)
                {
                    throw new Exception("El valor de Num. Motor no es válido, puede contener 1 carácter como mínimo y máximo 17");
                }
                SetAttribute("NumMotor", value);
            }
        }

        public string NumFolTarjCir
        {
            get
            {
                return GetAttribute<string>("NumFolTarjCir", null);
            }
            set
            {
                // This is the widest range in the class: 1 to 40 characters.
                if (value.Length < 1 || value.Length > 40)
                {
                    throw new Exception("El valor de Num. Fol. Tarj. Cir. no es válido, puede contener 1 carácter como mínimo y máximo 40");
                }
                SetAttribute("NumFolTarjCir", value);
            }
        }
    }
}
