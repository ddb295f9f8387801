/*
 * Wraps an attribute dictionary as the art and antiques complement node, checking each value in
 * its setter before storing it as attribute text. Both constructors end in Init, which sets the
 * node's tag and a fixed version of "1.0"; the version property only reads it back. Code setters
 * accept exact two-digit strings from a fixed range and throw otherwise. Free-text setters accept
 * 1 to 255 characters, amounts are kept with six decimals, and the acquisition date is kept as
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace talnoza.cfdi.v40.Complementos.obrasarte
{
    public class obrasarteantiguedades : BaseComplemento
    {
        public static string tagName
        {
            get { return "tpe:obrasarteantiguedades"; }
        }

        public obrasarteantiguedades()
        {
            Init();
        }

        /// <summary>
        /// Init runs after the base constructor has taken the dictionary, so the tag name and
        /// version are assigned after it.
        /// </summary>
        public obrasarteantiguedades(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
            SetAttribute("version", "1.0");
        }
        public string version
        {
            get { return GetAttribute("version");}
        }
        public string TipoBien
        {
            get { return GetAttribute("TipoBien"); }
            set
            {
                // Matching is by exact string, so "1", " 01", "05" and null all throw.
                if (!(value == "01" || value == "02" || value == "03" || value == "04"))
                    throw new Exception("El valor de Tipo Bien no es válido, se esperaba: 01, 02, ...04");
                SetAttribute("TipoBien", value);
            }
        }
        public string OtrosTipoBien
        {
            get { return GetAttribute("OtrosTipoBien"); }
            set
            {
                // Empty text throws, 255 characters pass and 256 throw; OtrosTituloAdquirido uses
                // the same limits.
                if (value.Length < 1 || value.Length > 255)
                    throw new Exception("El valor de Otros Tipo Bien no es válido, la longitud máxima permitida es de 255 caracteres y mínima de 1");
                SetAttribute("OtrosTipoBien", value);
            }
        }
        public string TituloAdquirido
        {
            get { return GetAttribute("TituloAdquirido"); }
            set
            {
                // Accepts "01" through "05", one more code than TipoBien allows.
                if (!(value == "01" || value == "02" || value == "03" || value == "04"|| value == "05"))
                    throw new Exception("El valor de Título Adquirido no es válido, se esperaba: 01, 02, ...05");
                SetAttribute("TituloAdquirido", value);
            }
        }
        public string OtrosTituloAdquirido
        {
            get { return GetAttribute("OtrosTituloAdquirido"); }
            set
            {
                if (value.Length < 1 || value.Length > 255)
                    throw new Exception("El valor de Otros Título Adquirido no es válido, la longitud máxima permitida es de 255 caracteres y mínima de 1");
                SetAttribute("OtrosTituloAdquirido", value);
            }
        }
        public decimal? Subtotal
        {
            get { return GetAttribute<decimal?>("Subtotal"); }

            // Null is handed to SetAttribute as null. Otherwise the "0.000000" pattern keeps six
            // decimals and keeps a leading zero: 0.5 becomes "0.500000" and 12.3 becomes
            // "12.300000".
            set { SetAttribute("Subtotal", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null); }
        }
        public decimal? IVA
        {
            get { return GetAttribute<decimal?>("IVA"); }

            // Math.Round here rounds halves to even, so 0.0000005 becomes "0.000000" while
            // 0.0000015 becomes "0.000002"; Subtotal behaves the same.
            set { SetAttribute("IVA", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000") : null); }
        }
        public DateTime FechaAdquisicion
        {
            get { return GetAttribute<DateTime>("FechaAdquisicion"); }
            // This is stored as an ISO date (yyyy-MM-dd) with the invariant culture.
            set { SetAttribute("FechaAdquisicion", value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)); }
        }
        public string CaracterísticasDeObraoPieza
        {
            get { return GetAttribute("CaracterísticasDeObraoPieza"); }

            set 
            {
                // Seven codes, "01" through "07", are accepted; anything else throws before the
                // attribute is written.
                if (!(value == "01" || value == "02" || value == "03" || value == "04"|| value == "05"|| value == "06"|| value == "07"))
                    throw new Exception("El valor de Características De Obra o Pieza no es válido, se esperaba: 01, 02, ...07");
                SetAttribute("CaracterísticasDeObraoPieza", value); 
            }
        }
    }
}
