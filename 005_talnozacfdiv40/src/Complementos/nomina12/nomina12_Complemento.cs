using Devkron.Serialize;
using talnoza.cfdi.v40.Catalogos;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.nomina12
{
    /// <summary>
    /// Nodo del complemento de nómina para expresar la información de pagos por separación o indemnización.
    /// Corresponde al esquema <see href="http://omawww.sat.gob.mx/tramitesyservicios/Paginas/documentos/Nomina12.xsd">CFDI de namina</see>
    /// </summary>
    public class SeparacionIndemnizacion : Element
    {
        public static string tagName
        {
            get { return "nomina12:SeparacionIndemnizacion"; }
        }

        public SeparacionIndemnizacion()
        {
            Init();
        }

        public SeparacionIndemnizacion(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        /// <summary>
        /// Both constructors call Init, so the tag name is set whether the node is new or wraps an
        /// existing dictionary.
        /// </summary>
        public override void Init()
        {
            TagName = tagName;
        }
        /// <summary>
        /// Total de las percepciones obtenidas en el ejercicio por concepto de separación, además de indemnizaciones recibidas por jubilación, pensión por edad avanzada, retiro por edad y tiempo de servicios entre otros
        /// </summary>
        public decimal TotalPagado
        {
            get { return GetAttribute<decimal>("TotalPagado", default(decimal)); }

            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Total Pagado no tiene el formato correcto, se esperaba: [0-9]{1,18}.[0-9]{1,2}");
                // The value is stored rounded to two decimals with the fixed "0.00" pattern. For
                // example, 1234.567 is written as "1234.57" and 500 as "500.00".
                SetAttribute("TotalPagado", Math.Round(value, 2).ToString("0.00"));
            }
        }
        /// <summary>
        /// Número de años de la antiguedad laboral del trabajado que recibe separcán o indemnización, este número se redondea a números enteros
        /// </summary>
        public int NumAñosServicio
        {
            get { return GetAttribute<int>("NumAñosServicio", 0); }

            set
            {
                // Only 0 through 99 passes. A negative or three-digit count throws before anything
                // is stored.
                if (value < 0 || value > 99)
                    throw new Exception("El valor de Num. Años Servicio no es válido, se esperaba un número mayor o igual a 0 y menor a 100");

                // The value is already whole, so the rounding leaves it unchanged, and 15 is
                // written as "15".
                SetAttribute("NumAñosServicio", Math.Round((decimal)value).ToString());
            }
        }
        /// <summary>
        /// Monto del último sueldo mensual ordinario del trabajador para calcular indemnización y demás prestaciones
        /// </summary>
        public decimal UltimoSueldoMensOrd
        {
            get { return GetAttribute<decimal>("UltimoSueldoMensOrd", default(decimal)); }

            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Último Sueldo Mens. Ord. no tiene el formato correcto, se esperaba el formato: [0-9]{1,18}.[0-9]{1,2}");
                // This uses the same two-decimal storage as TotalPagado, so 8000.1 is written as
                // "8000.10".
                SetAttribute("UltimoSueldoMensOrd", Math.Round(value, 2).ToString("0.00"));
            }
        }
        /// <summary>
        /// Parte de las percepciones sujeta a ISR
        /// </summary>
        public decimal IngresoAcumulable
        {
            get { return GetAttribute<decimal>("IngresoAcumulable", default(decimal)); }

            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Ingreso Acumulable no tiene el formato correcto, se esperaba: [0-9]{1,18}.[0-9]{1,2}");
                SetAttribute("IngresoAcumulable", Math.Round(value, 2).ToString("0.00"));
            }
        }
        /// <summary>
        /// Parte de las percepciones no sujeta a ISR
        /// </summary>
        public decimal IngresoNoAcumulable
        {
            get { return GetAttribute<decimal>("IngresoNoAcumulable", default(decimal)); }

            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,2})?"))
                    throw new Exception("El valor de Ingreso No Acumulable no tiene el formato correcto, se esperaba: [0-9]{1,18}.[0-9]{1,2}");
                SetAttribute("IngresoNoAcumulable", Math.Round(value, 2).ToString("0.00"));
            }
        }
    }

    /// <summary>
    /// Nodo para expresar la información del trabajo prestado por servicios de subcontratación
    /// </summary>
    public class SubContratacion : Element
    {
        public static string tagName
        {
            get { return "nomina12:SubContratacion"; }
        }

        public SubContratacion()
        {
            Init();
        }

        public SubContratacion(IDictionary<string, object> element) : base(element)
        {
            Init();
        }

        public override void Init()
        {
            TagName = tagName;
        }
        /// <summary>
        /// Atributo requerido para expresar el RFC del prestador del servicio por subcontratación. Atributo condicional, debe incluirse cuando el empleado trabaje además para otro patron
        /// </summary>
        public string RfcLabora
        {
            get { return GetAttribute("RfcLabora"); }

            // There is no format or length check here, so any string is passed straight to the
            // attribute.
            set { SetAttribute("RfcLabora", value); }
        }

        /// <summary>
        /// Porcentaje del tiempo del trabajador incluido en el servicio por subcontratación
        /// </summary>
        public decimal PorcentajeTiempo
        {
            get { return GetAttribute<decimal>("PorcentajeTiempo", default(decimal)); }

            set
            {
                // The range check runs on the double conversion. 0.001 is the smallest share
                // accepted and 100 the largest, so 0 throws.
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,3}(.([0-9]{1,3}))?") || (double)value < 0.001 || (double)value > 100.000)
                    throw new Exception("El valor de Porcentaje Tiempo no es válido, el mínimo aceptado es 0.001 y máximo 100.000 en formato: [0-9]{1,3}.[0-9]{1,3}");

                // The value is written with the decimal's own digits and no rounding, so 12.5
                // stays "12.5" and 12.500 stays "12.500".
                SetAttribute("PorcentajeTiempo", value.ToString());
            }
        }
    }
}
