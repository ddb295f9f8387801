/*
 * Wraps a cfdi:Concepto line item. Its setters validate and format attributes, the ComplexElement
 * base exposes its InformacionAduanera children as a list, and its single-instance children are
 * reached through properties backed by GetChildByType. Reading any of those four child properties
 * appends the child when it is absent, so reading alone changes the output XML.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class Concepto : ComplexElement<InformacionAduanera>
    {
        /// <summary>
        /// Cached shells that are rebound to their child dictionaries on each property read.
        /// </summary>
        private ImpuestosConcepto _ImpuestosConcepto;
        private ACuentaTerceros _ACuentaTerceros;
        private CuentaPredial _CuentaPredial;
        private Parte _Parte;

        public static string tagName { get { return "cfdi:Concepto"; } }
        public Concepto()
        {
            Init();
        }

        public Concepto(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }
        #region ClaveProdServ
        public string ClaveProdServ
        {
            get { return GetAttribute("ClaveProdServ", null); }
            set
            {
                SetAttribute("ClaveProdServ", value);
            }
        }
        #endregion

        #region NoIdentificacion
        public string NoIdentificacion
        {
            get { return GetAttribute("NoIdentificacion", null); }
            set
            {
                // Rejects any '|' and any length outside 1 to 100; null makes Regex.IsMatch throw.
                if (System.Text.RegularExpressions.Regex.IsMatch(value, @"[|]{1,100}") || value.Length < 1 || value.Length > 100)
                {
                    throw new System.Exception("El valor de No. Identificación no es válido, debe contener como mínimo 1 carácter, máximo 100 y no debe contener |");
                }
                SetAttribute("NoIdentificacion", value);
            }
        }
        #endregion

        #region Cantidad
        public Decimal Cantidad
        {
            // Reading before the attribute is set throws, because Decimal is not nullable.
            get { return GetAttribute<Decimal>("Cantidad", default(Decimal)); }
            set
            {
                // Zero and negative values throw; 0.000001 is the smallest value accepted.
                if (value < (Decimal)0.000001)
                {
                    throw new System.Exception("El valor no es válido, debe ser un número mayor a: 0.000001");
                }
                SetAttribute("Cantidad", value.ToString());
            }
        }
        #endregion

        #region ClaveUnidad
        public string ClaveUnidad
        {
            get { return GetAttribute("ClaveUnidad", null); }
            set
            {
                SetAttribute("ClaveUnidad", value);
            }
        }
        #endregion

        #region Unidad
        public string Unidad
        {
            get { return GetAttribute("Unidad", null); }
            set
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(value, @"[|]{1,20}") || value.Length < 1 || value.Length > 20)
                {
                    throw new System.Exception("El valor de Unidad no es válido, debe contener como mínimo 1 carácter, máximo 20 y no debe contener |");
                }
                SetAttribute("Unidad", value);
            }
        }
        #endregion

        #region Descripcion
        public string Descripcion
        {
            get { return GetAttribute("Descripcion", null); }
            set
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(value, @"[|]{1,1000}") || value.Length < 1 || value.Length > 1000)
                {
                    throw new System.Exception("El valor de Descripción no es válido, debe contener como mínimo 1 carácter, 1000 y no debe contener |");
                }
                // "\r\n" is replaced before lone "\r" and "\n", so a Windows line break becomes
                // one space: "a\r\nb" is stored as "a b", not "a  b".
                SetAttribute("Descripcion", value.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ").Replace("\t", " ").Replace("|", "-"));
            }
        }
        #endregion

        #region ValorUnitario
        public Decimal ValorUnitario
        {
            get { return GetAttribute<Decimal>("ValorUnitario", default(Decimal)); }
            set
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?") || value < 0)
                {
                    throw new System.Exception("El valor de Valor Unitario no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 6 después del punto");
                }
                // Rounds to six places, and ToString keeps the decimal's own scale: 1.2345678 is
                // stored as 1.234568, and 5.0 stays 5.0.
                SetAttribute("ValorUnitario", Math.Round(value, 6).ToString());
            }
        }
        #endregion

        #region Importe
        public Decimal Importe
        {
            get { return GetAttribute<Decimal>("Importe", default(Decimal)); }
            set
            {
                if (!System.Text.RegularExpressions.Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?") || value < 0)
                {
                    throw new System.Exception("El valor de Importe no es válido, no se permiten valores negativos, puede contener hasta 18 cifras antes del punto decimal y 6 después del punto");
                }
                // Unlike ValorUnitario, Importe always gets six decimal places: 12.5 is written as
                // 12.500000.
                SetAttribute("Importe", Math.Round(value, 6).ToString("0.000000"));
            }
        }
        #endregion

        #region Descuento
        public Decimal? Descuento
        {
            // Nullable, so an unset Descuento reads as null instead of throwing.
            get { return GetAttribute<Decimal?>("Descuento", null); }
            set
            {
                var c = (Comprobante)Raiz;
                // Null removes Descuento; any other value is rounded to six places.
                SetAttribute("Descuento", value == null ? null : Math.Round(value.Value, 6).ToString());
            }
        }
        #endregion
        #region ObjetoImp
        public String ObjetoImp
        {
            get
            {
                return GetAttribute("ObjetoImp", null);
            }
            set
            {
                // Only 01 through 04 are accepted; anything else, null included, throws.
                if (value != "01" && value != "02" && value != "03" && value != "04")
                {
                    throw new System.Exception("El valor de ObjetoImp no es válido, debe ser alguno de los siguientes: 01, 02, 03 ó 04");
                }
                SetAttribute("ObjetoImp", value);
            }
        }
        #endregion
        /// <summary>
        /// Uses the same cfdi:Impuestos tag as the Impuestos class, but resolves it among this
        /// Concepto's own children.
        /// </summary>
        public ImpuestosConcepto ImpuestosConcepto
        {
            get
            {
                return this.GetChildByType<ImpuestosConcepto>(ImpuestosConcepto.tagName, ref _ImpuestosConcepto);
            }
        }
        public ACuentaTerceros ACuentaTerceros
        {
            get
            {
                return this.GetChildByType<ACuentaTerceros>(ACuentaTerceros.tagName, ref _ACuentaTerceros);
            }
        }
        public CuentaPredial CuentaPredial
        {
            get
            {
                return this.GetChildByType<CuentaPredial>(CuentaPredial.tagName, ref _CuentaPredial);
            }
        }
        public Parte Parte
        {
            get
            {
                return this.GetChildByType<Parte>(Parte.tagName, ref _Parte);
            }
        }
    }
}
