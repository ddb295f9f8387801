using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Devkron.Serialize;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Represents the employee receiver block as a nomina12:Receptor element. Most of its
    /// attributes are catalogue codes or bounded strings, each checked in its setter, which throws
    /// an Exception with a Spanish message before anything is written. Curp, Banco, CuentaBancaria
    /// and ClaveEntFed are stored as given without checks. The start date is stored as yyyy-MM-dd
    /// or cleared with null. The two salary amounts are rounded to two decimals. The optional
    /// SubContratacion child is reached through GetChildByType with a private backing field. Init
    /// runs after either constructor to set the tag name.
    /// </summary>
    public class Receptor : Element
    {
        public static string tagName { get { return "nomina12:Receptor"; } }

        public Receptor()
        {
            Init();
        }

        public Receptor(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }

        // string
        public string Curp
        {
            get
            {
                return GetAttribute<string>("Curp");
            }
            set
            {
                // The value is stored as given, with no format or length check.
                SetAttribute("Curp", value);
            }
        }

        // string
        public string NumSeguridadSocial
        {
            get
            {
                return GetAttribute<string>("NumSeguridadSocial");
            }
            set
            {
                // The value must be 1 to 15 characters long and must contain at least one digit
                // somewhere for the pattern to match. A null value makes Regex.IsMatch throw
                // ArgumentNullException.
                if (!Regex.IsMatch(value, @"[0-9]{1,15}") || value.Length < 1 || value.Length > 15)
                    throw new Exception("El valor de Num. Seguridad Social no es válido, debe tener 1 carácter como mínimo y máximo 15 en formato: [0-9]{1,15}");

                SetAttribute("NumSeguridadSocial", value);
            }
        }

        // date
        public DateTime? FechaInicioRelLaboral
        {
            get
            {
                return GetAttribute<DateTime?>("FechaInicioRelLaboral");
            }
            set
            {
                // Null clears the attribute. Otherwise only the date is kept, so a value of
                // 2019-03-01 08:00 is stored as "2019-03-01".
                SetAttribute("FechaInicioRelLaboral", value.HasValue ? value.Value.ToString("yyyy-MM-dd") : null);
            }
        }

        public string Antigüedad
        {
            get
            {
                return GetAttribute<string>("Antigüedad");
            }
            set
            {
                // The pattern has two alternatives. One is a weeks form such as "P52W". The other
                // is a years, months and days form such as "P1Y2M3D", where the year and month
                // parts are optional and the days part is required, so "P3D" also matches.
                if (!Regex.IsMatch(value, @"P(([1-9][0-9]{0,3})|0)W|P([1-9][0-9]?Y)?(([1-9]|1[012])M)?(0|[1-9]|[12][0-9]|3[01])D"))
                    throw new Exception("El valor de Antigüedad no es válido, se esperaba el formato: " + @"P(([1-9][0-9]{0,3})|0)W|P([1-9][0-9]?Y)?(([1-9]|1[012])M)?(0|[1-9]|[12][0-9]|3[01])D");

                SetAttribute("Antigüedad", value);
            }
        }

        // string
        public string TipoContrato
        {
            get
            {
                return GetAttribute<string>("TipoContrato");
            }
            set
            {
                // The accepted codes are 01 through 10 and 99, as exact two-character strings.
                if (!(value == "01" || value == "02" || value == "03" || value == "04" || value == "05" ||
                    value == "06" || value == "07" || value == "08" || value == "09" || value == "10" ||
                    value == "99"))
                    throw new Exception("El valor de Tipo Contrato no es válido, se esperaba: 01, 02 ...10 ó 99");

                SetAttribute("TipoContrato", value);
            }
        }

        // string
        public string Sindicalizado
        {
            get
            {
                return GetAttribute<string>("Sindicalizado");
            }
            set
            {
                // Only "Si" and "No" with this exact casing pass, so "si" or "SI" throws.
                if (!(value == "Si" || value == "No"))
                    throw new Exception("El valor de Sindicalizado no es válido, se esperaba: Si ó No");

                SetAttribute("Sindicalizado", value);
            }
        }

        // string
        public string TipoJornada
        {
            get
            {
                return GetAttribute<string>("TipoJornada");
            }
            set
            {
                // The accepted codes are 01 through 08 and 99. For example, "09" throws.
                if (!(value == "01" || value == "02" || value == "03" || value == "04" || value == "05" ||
                    value == "06" || value == "07" || value == "08" || value == "99"))
                    throw new Exception("El valor de Tipo Jornada no es válido, se esperaba: 01, 02, ...08 ó 99");

                SetAttribute("TipoJornada", value);
            }
        }

        // string
        public string TipoRegimen
        {
            get
            {
                return GetAttribute<string>("TipoRegimen");
            }
            set
            {
                // The accepted codes are 02 through 13 and 99, checked as exact strings.
                if (!(value == "02" || value == "03" || value == "04" || value == "05" ||
                    value == "06" || value == "07" || value == "08" || value == "09" || value == "10" || value == "11" ||
                    value == "12" || value == "13" || value == "99"))
                    throw new Exception("El valor de Tipo Regimen no es válido, se esperaba: 01, 02, ...13 ó 99");

                SetAttribute("TipoRegimen", value);
            }
        }

        // string
        public string NumEmpleado
        {
            get
            {
                return GetAttribute<string>("NumEmpleado");
            }
            set
            {
                // Any pipe rejects the value, and the length must be 1 to 15. For example, "A-17"
                // passes and the empty string throws.
                if (Regex.IsMatch(value, @"[|]{1,15}") || value.Length < 1 || value.Length > 15)
                    throw new Exception("El valor de Num. Empleado no es válido, se esperaba 1 carácter como mínimo, máximo 15 y no debe contener |");

                SetAttribute("NumEmpleado", value);
            }
        }

        // string
        public string Departamento
        {
            get
            {
                return GetAttribute<string>("Departamento");
            }
            set
            {
                // Any pipe rejects the value, and the length must be between 1 and 100 characters.
                if (Regex.IsMatch(value, @"[|]{1,100}") || value.Length < 1 || value.Length > 100)
                    throw new Exception("El valor de Departamento no es válido, se esperaba 1 carácter como mínimo, máximo 100 y no debe contener |");

                SetAttribute("Departamento", value);
            }
        }

        // string
        public string Puesto
        {
            get
            {
                return GetAttribute<string>("Puesto");
            }
            set
            {
                // This uses the same pipe and 1-to-100 length rule as Departamento.
                if (Regex.IsMatch(value, @"[|]{1,100}") || value.Length < 1 || value.Length > 100)
                    throw new Exception("El valor de Puesto no es válido, se esperaba 1 carácter como mínimo, máximo 100 y no debe contener |");

                SetAttribute("Puesto", value);
            }
        }

        // string
        public string RiesgoPuesto
        {
            get
            {
                return GetAttribute<string>("RiesgoPuesto");
            }
            set
            {
                // The codes here are single digits 1 through 5 plus 99, without a leading zero, so
                // "01" throws.
                if (!(value == "1" || value == "2" || value == "3" || value == "4" || value == "5" || value == "99"))
                    throw new Exception("El valor de Riesgo Puesto no es válido, se esperaba: 1, 2, ...5 ó 99");

                SetAttribute("RiesgoPuesto", value);
            }
        }

        // string
        public string PeriodicidadPago
        {
            get
            {
                return GetAttribute<string>("PeriodicidadPago");
            }
            set
            {
                if (!(value == "01" || value == "02" || value == "03" || value == "04" || value == "05" ||
                    value == "06" || value == "07" || value == "08" || value == "09" || value == "10" || value == "99"))
                    throw new Exception("El valor de Periodicidad Pago no es válido, se esperaba: 01, 02, ...10 ó 99");

                SetAttribute("PeriodicidadPago", value);
            }
        }

        // string
        public string Banco
        {
            get
            {
                return GetAttribute<string>("Banco");
            }
            set
            {
                // The value is stored as given, with no catalogue check.
                SetAttribute("Banco", value);
            }
        }

        // string
        public string CuentaBancaria
        {
            get
            {
                return GetAttribute<string>("CuentaBancaria");
            }
            set
            {
                // The value is stored unchanged, with no length or digit check.
                SetAttribute("CuentaBancaria", value);
            }
        }

        // number
        public decimal SalarioBaseCotApor
        {
            get
            {
                return GetAttribute("SalarioBaseCotApor", new decimal());
            }
            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Salario Base Cot. Apor. no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // The amount is rounded half-to-even to two places and padded, so 450m becomes
                // "450.00" and 450.125m becomes "450.12".
                SetAttribute("SalarioBaseCotApor", Math.Round(value, 2).ToString("0.00"));
            }
        }

        // number
        public decimal SalarioDiarioIntegrado
        {
            get
            {
                return GetAttribute("SalarioDiarioIntegrado", new decimal());
            }
            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Salario Diario Integrado no tiene el formato correcto, se esperaba: " + @"[0-9]{1,18}.[0-9]{1,2}");

                // This uses the same two-decimal normalisation as SalarioBaseCotApor. For example,
                // 512.3m becomes "512.30".
                SetAttribute("SalarioDiarioIntegrado", Math.Round(value, 2).ToString("0.00"));
            }
        }

        // string
        public string ClaveEntFed
        {
            get
            {
                return GetAttribute<string>("ClaveEntFed");
            }
            set
            {
                // The value is stored as given, with no catalogue check.
                SetAttribute("ClaveEntFed", value);
            }
        }

        private SubContratacion _SubContratacion;
        public SubContratacion SubContratacion
        {
            get
            {
                // The child is located by SubContratacion's static tag name, and the backing field
                // is passed by reference so the lookup can fill it.
                return GetChildByType(SubContratacion.tagName, ref _SubContratacion);
            }
        }
    }
}
