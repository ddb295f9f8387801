/*
 * Wraps a cfdi:Impuestos node that holds the withheld and transferred totals and its Retenciones
 * and Traslados children. The totals are rounded and formatted by the currency of the root
 * Comprobante, so Raiz must be set before either setter is used.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40
{
    public class Impuestos : Element
    {
        private Retenciones _Retenciones;
        private Traslados _Traslados;

        public static string tagName { get { return "cfdi:Impuestos"; } }
        public Impuestos()
        {
            Init();
        }

        public Impuestos(IDictionary<string, Object> element) :
            base(element)
        {
            Init();
        }
        public override void Init()
        {
            TagName = tagName;
        }

        #region TotalImpuestosRetenidos
        public Decimal? TotalImpuestosRetenidos
        {
            get { return GetAttribute<Decimal?>("TotalImpuestosRetenidos", null); }
            set
            {
                var c = (Comprobante)Raiz;
                // The root check comes first, so even assigning null needs Raiz; a Raiz that is
                // not a Comprobante fails the cast with InvalidCastException.
                if (c == null)
                {
                    throw new System.Exception("No se ha establecido el comprobante al que pertenece este objeto");
                }
                // Rounds half away from zero to the currency's decimal count: with 2 decimals,
                // 10.125 becomes 10.13 and -10.125 becomes -10.13, and the result is then
                // formatted with the currency's format.
                SetAttribute("TotalImpuestosRetenidos", value == null ? null : Math.Round(value.Value, c.InfoMoneda.Decimales, MidpointRounding.AwayFromZero).ToString(c.InfoMoneda.Format));
            }
        }
        #endregion

        #region TotalImpuestosTrasladados
        public Decimal? TotalImpuestosTrasladados
        {
            get { return GetAttribute<Decimal?>("TotalImpuestosTrasladados", null); }
            set
            {
                var c = (Comprobante)Raiz;
                if (c == null)
                {
                    throw new System.Exception("No se ha establecido el comprobante al que pertenece este objeto");
                }
                SetAttribute("TotalImpuestosTrasladados", value == null ? null : Math.Round(value.Value, c.InfoMoneda.Decimales, MidpointRounding.AwayFromZero).ToString(c.InfoMoneda.Format));
            }
        }
        #endregion

        /// <summary>
        /// Reading appends an empty child when none exists.
        /// </summary>
        public Retenciones Retenciones
        {
            get
            {
                return this.GetChildByType<Retenciones>(Retenciones.tagName, ref _Retenciones);
            }
        }

        public Traslados Traslados
        {
            get
            {
                return this.GetChildByType<Traslados>(Traslados.tagName, ref _Traslados);
            }
        }
    }
}
