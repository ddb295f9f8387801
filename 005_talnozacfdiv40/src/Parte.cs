/*
 * Models a cfdi:Parte element: a product line with its codes, quantity, unit, text and amounts,
 * plus an optional customs-information child. Text setters reject a value that contains "|" or
 * falls outside a length range. Decimal setters round to six places and store fixed six-decimal
 * text. A failed check throws before SetAttribute runs, so the earlier value stays in place.
 */
using System;
using System.Collections.Generic;
using talnoza;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40
{
    public class Parte : Element
    {
        public static string tagName
        {
            get { return "cfdi:Parte"; }
        }

        public Parte()
        {
                Init();
        }
        public Parte(IDictionary<string, object> element)
            : base(element)
        {
                Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
        public string ClaveProdServ
        {
            get { return GetAttribute("ClaveProdServ"); }
            // No check here: any string, including an empty one, goes straight to the attribute.
            set { SetAttribute("ClaveProdServ", value); }
        }
        public string NoIdentificacion
        {
            get { return GetAttribute("NoIdentificacion"); }
            set
            {
                // The pattern only asks whether a "|" appears anywhere. Together with the length
                // test, "ABC" passes while "" or "A|B" throws.
                if (Regex.IsMatch(value, "[|]{1,100}") || value.Length < 1 || value.Length > 100) {
                    throw new Exception("El valor de No. Identificación no es válido, debe contener como mínimo 1 carácter, máximo 100 y no debe contener |");
                }
                SetAttribute("NoIdentificacion", value);
            }
        }
        public decimal Cantidad
        {
            get { return GetAttribute("Cantidad", 0.0M); }
            set {
                // Anything below one millionth throws, so zero and negatives are rejected.
                if (value < 0.000001M)
                {
                    throw new Exception("El valor de Cantidad no es válido, el valor mínimo requerido es: 0.000001");
                }
                // Rounding to six places and then formatting with six decimals gives, for example,
                // 2.5 → "2.500000" and 1.2345678 → "1.234568".
                SetAttribute("Cantidad", Math.Round(value, 6).ToString("0.000000"));
            }
        }
        public string Unidad
        {
            get { return GetAttribute("Unidad"); }
            set {
                // Same pipe and length rule as the identifier, with a limit of 20 characters.
                if (Regex.IsMatch(value, "[|]{1,20}") || value.Length < 1 || value.Length > 20)
                {
                    throw new Exception("El valor de Unidad no es válido, debe contener como mínimo 1 carácter, máximo 20 y no debe contener |");
                }
                SetAttribute("Unidad", value);
            }
        }
        public string Descripcion
        {
            get { return GetAttribute("Descripcion"); }
            set {
                // Allows up to 1000 characters with no "|".
                if (Regex.IsMatch(value, "[|]{1,1000}") || value.Length < 1 || value.Length > 1000)
                {
                    throw new Exception("El valor de Descripción no es válido, debe contener como mínimo 1 carácter, máximo 1000 y no debe contener |");
                }
                SetAttribute("Descripcion", value);
            }
        }
        public decimal ValorUnitario
        {
            get { return GetAttribute("ValorUnitario", 0.0M); }
            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?") || value < 0.0M)
                {
                    throw new Exception("El valor de Valor Unitario no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 6 después del punto");
                }
                // Stored the same way as Cantidad: 10 becomes "10.000000".
                SetAttribute("ValorUnitario", Math.Round(value, 6).ToString("0.000000"));
            }
        }
        public decimal? Importe
        {
            // The default is a non-null 0, so a missing Importe reads back as 0 rather than null.
            get { return GetAttribute("Importe", 0.0M); }
            set
            {
                if (value.HasValue && (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?") || value.Value < 0.0M))
                {
                    throw new Exception("El valor de Importe no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 6 después del punto");
                }
                // A null value passes the check and hands null to SetAttribute instead of
                // formatted text.
                SetAttribute("Importe", value.HasValue ? Math.Round(value.Value, 6).ToString("0.000000"): null);
            }
        }
        /// <summary>
        /// Backing field, passed by reference to GetChildByType so the helper can assign it.
        /// </summary>
        private InformacionAduanera _InformacionAduanera;
        public InformacionAduanera InformacionAduanera
        {
            get
            {
                // The child is looked up by the InformacionAduanera tag name.
                return GetChildByType<InformacionAduanera>(InformacionAduanera.tagName, ref _InformacionAduanera);
            }
        }
    }
}
