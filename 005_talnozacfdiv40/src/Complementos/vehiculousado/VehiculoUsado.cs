using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;

namespace talnoza.cfdi.v40.Complementos.vehiculousado
{
    /// <summary>
    /// Complemento para “Comprobante de operaciones con Vehículos Usados” 
    /// </summary>
    public class VehiculoUsado : BaseComplemento
    {
        #region tagName

        /// <summary>
        /// Complemento para “Comprobante de operaciones con Vehículos Usados” 
        /// </summary>
        public static string tagName
        {
            get
            {
                return "vehiculousado:VehiculoUsado";
            }
        }

        #endregion tagName

        #region Constructores

        /// <summary>
        /// Complemento para “Comprobante de operaciones con Vehículos Usados” 
        /// </summary>
        public VehiculoUsado()
        {
            Init();
        }

        /// <summary>
        /// Complemento para “Comprobante de operaciones con Vehículos Usados” 
        /// </summary>
        public VehiculoUsado(IDictionary<string, object> element) : base(element)
        {
            Init();
        }
        #endregion Constructores

        #region Init

        /// <summary>Inicializa el elemento</summary>
        public override void Init()
        {
            TagName = tagName;
            // Init overwrites any loaded Version with 1.0; Version has no setter, so this is the
            // only value it can take.
            SetAttribute("Version", "1.0");
        }

        #endregion Init

        #region Propiedades
        /// <summary>
        /// Atributo requerido con el Número de Versión del Complemento Vehículo usado
        /// </summary>
        public string Version
        {
            get
            {
                return GetAttribute("Version", null);
            }
        }

        /// <summary>
        /// Atributo requerido con el monto de adquisición del automóvil usado
        /// </summary>
        public decimal montoAdquisicion
        {
            get
            {
                // The default is a decimal and the call has no type argument, so the generic form
                // is inferred and zero is returned when the attribute is absent.
                return GetAttribute("montoAdquisicion", new decimal());
            }
            set
            {
                // Rounded to six places and printed with six decimals, for example 150000 becomes
                // "150000.000000" and 0.25 becomes "0.250000".
                SetAttribute("montoAdquisicion", Math.Round(value, 6).ToString("0.000000"));
            }
        }

        /// <summary>
        /// Atributo requerido que corresponde al monto de la enajenación del vehículo usado
        /// </summary>
        public decimal montoEnajenacion
        {
            get
            {
                return GetAttribute("montoEnajenacion", new decimal());
            }
            set
            {
                // Same format as montoAdquisicion.
                SetAttribute("montoEnajenacion", Math.Round(value, 6).ToString("0.000000"));
            }
        }

        /// <summary>
        /// Atributo requerido para precisar la clave vehicular del automóvil
        /// </summary>
        public string claveVehicular
        {
            get
            {
                return GetAttribute("claveVehicular", null);
            }
            set
            {
                // Allows 1 to 7 characters inclusive; null throws NullReferenceException.
                if (value.Length < 1 || value.Length > 7)
                {
                    throw new System.Exception("El valor de Clave Vehicular no es válido, debe contener 1 carácter como mínimo y máximo 7");
                }
                SetAttribute("claveVehicular", value);
            }
        }

        /// <summary>
        /// Atributo requerido para precisar las marca del vehículo usado
        /// </summary>
        public string marca
        {
            get
            {
                return GetAttribute("marca", null);
            }
            set
            {
                // Allows 1 to 50 characters inclusive.
                if (value.Length < 1 || value.Length > 50)
                {
                    throw new System.Exception("El valor de Marca no es válido, debe contener 1 carácter como mínimo y máximo 50");
                }
                SetAttribute("marca", value);
            }
        }

        /// <summary>
        /// Atributo requerido para precisar el tipo del vehículo usado
        /// </summary>
        public string tipo
        {
            get
            {
                return GetAttribute("tipo", null);
            }
            set
            {
                if (value.Length < 1 || value.Length > 50)
                {
                    throw new System.Exception("El valor de Tipo no es válido, debe contener 1 carácter como mínimo y máximo 50");
                }
                SetAttribute("tipo", value);
            }
        }

        /// <summary>
        /// Atributo requerido para precisar el año modelo del vehículo usado
        /// </summary>
        public string modelo
        {
            get
            {
                return GetAttribute("modelo", null);
            }
            set
            {
                // The pattern is not anchored, so any value that contains four digits in a row
                // passes: "2015" and also "ab20150x".
                if (!Regex.IsMatch(value, @"[0-9]{4}"))
                {
                    throw new System.Exception("El valor de Modelo no es válido, debe contener 4 caracteres numéricos");
                }
                SetAttribute("modelo", value);
            }
        }

        /// <summary>
        /// Atributo requerido para precisar el número  de motor del vehículo usado
        /// </summary>
        public string numeroMotor
        {
            get
            {
                return GetAttribute("numeroMotor", null);
            }
            set
            {
                // Allows 1 to 17 characters inclusive; numeroSerie and NIV apply the same bounds.
                if (value.Length < 1 || value.Length > 17)
                {
                    throw new System.Exception("El valor de Número Motor no es válido, debe contener 1 carácter como mínimo y máximo 17");
                }
                SetAttribute("numeroMotor", value);
            }
        }

        /// <summary>
        /// Atributo requerido para precisar el número  de serie del vehículo usado
        /// </summary>
        public string numeroSerie
        {
            get
            {
                return GetAttribute("numeroSerie", null);
            }
            set
            {
                if (value.Length < 1 || value.Length > 17)
                {
                    throw new System.Exception("El valor de Número Serie no es válido, debe contener 1 carácter como mínimo y máximo 17");
                }
                SetAttribute("numeroSerie", value);
            }
        }

        /// <summary>
        /// Atributo opcional para precisar el número  de Nivel Identificación Vehicular del vehículo usado
        /// </summary>
        public string NIV
        {
            get
            {
                return GetAttribute("NIV", null);
            }
            set
            {
                // Although optional in the document, once set it must hold 1 to 17 characters.
                if (value.Length < 1 || value.Length > 17)
                {
                    throw new System.Exception("El valor de NIV no es válido, debe contener 1 carácter como mínimo y máximo 17");
                }
                SetAttribute("NIV", value);
            }
        }

        /// <summary>
        /// Atributo condicional para indicar al valor del automóvil usado que es objeto de la enajenación; o bien, el valor determinado por el SAT o en términos de los valores de la Guía EBC según corresponda
        /// </summary>
        public decimal valor
        {
            get
            {
                return GetAttribute("valor", new decimal());
            }
            set
            {
                // Same six-decimal format as the amounts above.
                SetAttribute("valor", Math.Round(value, 6).ToString("0.000000"));
            }
        }
        #endregion Propiedades
    }
}
