using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.terceros
{
    public class PorCuentadeTerceros : BaseComplemento, IElement, IList<Parte>
    {
        #region tagName
        /// <summary>
        /// Bloque de CFDI requerido para la descripción detallada de la mercancía, por cuenta de terceros
        /// </summary>
        public static string tagName
        {
            get
            {
                return "terceros:PorCuentadeTerceros";
            }
        }
        #endregion

        #region Constructores
        /// <summary>
        /// Bloque de CFDI requerido para la descripción detallada de la mercancía, por cuenta de terceros
        /// </summary>
        public PorCuentadeTerceros()
        {
            Init();
        }

        /// <summary>
        /// Bloque de CFDI requerido para la descripción detallada de la mercancía, por cuenta de terceros
        /// </summary>
        public PorCuentadeTerceros(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        /// <summary>
        /// Bloque de CFDI requerido para la descripción detallada de la mercancía, por cuenta de terceros
        /// </summary>
        public override void Init()
        {
            TagName = tagName;
            // The attribute name here is lowercase "version", unlike the other add-ons; Init
            // overwrites any loaded value.
            SetAttribute("version", "1.1");
        }
        #endregion Constructores

        #region IList<Parte>

        public int IndexOf(Parte item)
        {
            // The lookup compares the underlying dictionary, so only a Parte wrapping the same
            // ElementData is found.
            return ChildNodes.IndexOf(item.ElementData);
        }

        public void Insert(int index, Parte item)
        {
            // The item's Raiz is set before insertion so that it shares this document's root.
            item.Raiz = Raiz;
            ChildNodes.Insert(index, item.ElementData);
        }

        public void RemoveAt(int index)
        {
            ChildNodes.RemoveAt(index);
        }

        public void Add(Parte item)
        {
            item.Raiz = Raiz;
            ChildNodes.Add(item.ElementData);
        }

        public void Clear()
        {
            ChildNodes.Clear();
        }

        public bool Contains(Parte item)
        {
            return ChildNodes.Contains(item.ElementData);
        }

        public void CopyTo(Parte[] array, int arrayIndex)
        {
            // The target array must have room from arrayIndex for Count items, or an
            // IndexOutOfRangeException is thrown.
            foreach (var item in this)
            {
                array[arrayIndex] = item;
                arrayIndex++;
            }
        }

        public bool Remove(Parte item)
        {
            return ChildNodes.Remove(item.ElementData);
        }

        public new IEnumerator<Parte> GetEnumerator()
        {
            // Iterates over a snapshot, so removing children during the loop does not break
            // enumeration. Each step builds a new Parte wrapper, so the same child is never
            // returned as the same object twice.
            foreach (var item in ChildNodes.ToArray())
            {
                var temp = new Parte() { ElementData = (IDictionary<string, object>)item };
                temp.Init();
                temp.Raiz = Raiz;
                yield return temp;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            get
            {
                return ChildNodes.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public Parte this[int index]
        {
            get
            {
                // Returns a new wrapper on each call; changes made through it write into the
                // shared dictionary.
                var temp = new Parte() { ElementData = (IDictionary<string, object>)ChildNodes[index] };
                temp.Init();
                temp.Raiz = Raiz;
                return temp;
            }
            set
            {
                // Unlike Add and Insert, this setter does not set Raiz on the value.
                ChildNodes[index] = value.ElementData;
            }
        }
        #endregion

        #region Propiedades
        public string Version
        {
            get
            {
                return GetAttribute("version", null);
            }
        }
        public string rfc
        {
            get
            {
                return GetAttribute("rfc", null);
            }
            set
            {
                // The pattern is not anchored and its tail is optional, so any text containing a
                // valid prefix passes, and the commas count as allowed characters.
                if (!Regex.IsMatch(value, @"[A-Z,Ñ,&]{3,4}[0-9]{2}[0-1][0-9][0-3][0-9][A-Z,0-9]?[A-Z,0-9]?[0-9,A-Z]?"))
                {
                    throw new System.Exception("El valor de Rfc es inválido, se esperaba el formato: [A-Z,Ñ,&]{3,4}[0-9]{2}[0-1][0-9][0-3][0-9][A-Z,0-9]?[A-Z,0-9]?[0-9,A-Z]?");
                }
                SetAttribute("rfc", value);
            }
        }

        public string nombre
        {
            get
            {
                return GetAttribute("nombre", null);
            }
            set
            {
                if (value.Length < 1)
                {
                    throw new System.Exception("El valor de Nombre no es válido, debe contener al menos 1 carácter");
                }
                SetAttribute("nombre", value);
            }
        }
        #endregion Propiedades

        #region Elementos
        private InformacionFiscalTercero _InformacionFiscalTercero;
        /// <summary>
        /// Nodo condicional para expresar información de localización del domicilio del tercero emisor
        /// </summary>
        public InformacionFiscalTercero InformacionFiscalTercero
        {
            get
            {
                return GetChildByType(InformacionFiscalTercero.tagName, ref _InformacionFiscalTercero);
            }
        }

        private InformacionAduanera _InformacionAduanera;
        /// <summary>
        /// Bloque para expresar información sobre información sobre los datos aduaneros del tercero emisor
        /// </summary>
        public InformacionAduanera InformacionAduanera
        {
            get
            {
                return GetChildByType(InformacionAduanera.tagName, ref _InformacionAduanera);
            }
        }

        private CuentaPredial _CuentaPredial;
        /// <summary>
        /// Bloque para expresar información sobre los datos predial del tercero emisor
        /// </summary>
        public CuentaPredial CuentaPredial
        {
            get
            {
                return GetChildByType(CuentaPredial.tagName, ref _CuentaPredial);
            }
        }

        private Impuestos _Impuestos;
        /// <summary>
        /// Nodo Opcional para expresar el resumen de los impuestos retenidos de los conceptos amparados por este CFDI y el resumen de los impuestos trasladados de los conceptos amparados en este CFDI
        /// </summary>
        public Impuestos Impuestos
        {
            get
            {
                return GetChildByType(Impuestos.tagName, ref _Impuestos);
            }
        }

        #endregion Elementos
    }
}
