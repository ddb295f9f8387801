/*
 * Defines the other-payments container and two detail nodes used inside an other-payment, each
 * wrapping an attribute dictionary and fixing its tag in Init from both constructors. OtrosPagos
 * is a ComplexElement of OtroPago. SubsidioAlEmpleo and CompensacionSaldosAFavor hold amounts
 * written as two-decimal strings with banker's rounding, and their setters check the subsidy sign
 * and the year's lower bound before storing.
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Contenedor de los otros pagos (subsidio para el empleo, compensación de saldos, ...).
    /// </summary>
    public class OtrosPagos : ComplexElement<OtroPago>
    {
        public static string tagName { get { return "nomina12:OtrosPagos"; } }

        public OtrosPagos()
        {
            Init();
        }

        public OtrosPagos(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
    }

    /// <summary>
    /// Subsidio para el empleo causado, dentro de un OtroPago de tipo 002.
    /// </summary>
    public class SubsidioAlEmpleo : Element
    {
        public static string tagName { get { return "nomina12:SubsidioAlEmpleo"; } }

        public SubsidioAlEmpleo()
        {
            Init();
        }

        public SubsidioAlEmpleo(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        public decimal SubsidioCausado
        {
            get { return GetAttribute("SubsidioCausado", new decimal()); }
            set
            {
                // Zero is allowed and only negatives throw. The check runs before rounding, so
                // -0.001 throws even though it would round to 0.00.
                if (value < 0)
                    throw new Exception("El valor de Subsidio Causado no es válido, no se permiten valores negativos");

                SetAttribute("SubsidioCausado", Math.Round(value, 2).ToString("0.00"));
            }
        }
    }

    /// <summary>
    /// Compensación anual de saldos a favor, dentro de un OtroPago de tipo 004.
    /// </summary>
    public class CompensacionSaldosAFavor : Element
    {
        public static string tagName { get { return "nomina12:CompensacionSaldosAFavor"; } }

        public CompensacionSaldosAFavor()
        {
            Init();
        }

        public CompensacionSaldosAFavor(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// Not validated: negative balances are accepted and rounded to even, for example 99.995
        /// becomes "100.00".
        /// </summary>
        public decimal SaldoAFavor
        {
            get { return GetAttribute("SaldoAFavor", new decimal()); }
            set { SetAttribute("SaldoAFavor", Math.Round(value, 2).ToString("0.00")); }
        }

        /// <summary>
        /// Año del ejercicio del saldo a favor, 2016 en adelante.
        /// </summary>
        public int Año
        {
            get { return GetAttribute("Año", 0); }
            set
            {
                // The bound is inclusive: the year in the check is accepted and smaller values
                // throw. The getter reads 0 when the attribute is absent.
                if (value < 2016)
                    throw new Exception("El valor de Año no es válido, debe ser 2016 o posterior");

                SetAttribute("Año", value.ToString());
            }
        }

        /// <summary>
        /// Stored like SaldoAFavor, with no sign or range check.
        /// </summary>
        public decimal RemanenteSalFav
        {
            get { return GetAttribute("RemanenteSalFav", new decimal()); }
            set { SetAttribute("RemanenteSalFav", Math.Round(value, 2).ToString("0.00")); }
        }
    }
}
