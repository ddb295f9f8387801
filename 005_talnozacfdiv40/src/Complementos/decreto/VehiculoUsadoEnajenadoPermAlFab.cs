/*
 * Models the used-vehicle element that DecretoSustitVehicular exposes, as a flat set of attributes
 * on Element. Each property reads its attribute with GetAttribute. Each setter either checks the
 * value against a list of codes or a length range, or formats a number or date, before
 * SetAttribute stores it as text. A check that fails throws before anything is written, so an
 * attribute holds either its last accepted value or whatever it was loaded with.
 */
using talnoza.cfdi.v40.Complementos.pfic;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace talnoza.cfdi.v40.Complementos.decreto
{
    public class VehiculoUsadoEnajenadoPermAlFab : Element
    {
        public static string tagName { get { return "decreto:VehiculoUsadoEnajenadoPermAlFab"; } }

        public VehiculoUsadoEnajenadoPermAlFab() { Init(); }

        public VehiculoUsadoEnajenadoPermAlFab(IDictionary<string, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// Rounded to six decimals and written with "0.000000", so values below 1 keep their
        /// leading zero; for example, 0.25 is written as "0.250000".
        /// </summary>
        public Decimal PrecioVehUsado
        {
            // The getter reads the stored text back as a Decimal, and the typed 0 argument selects
            // that type.
            get { return GetAttribute("PrecioVehUsado", (Decimal)0); }
            set
            {
                // Math.Round defaults to banker's rounding, so 1.0000015 becomes 1.000002 and
                // 1.0000025 also becomes 1.000002 before the six-decimal formatting.
                SetAttribute("PrecioVehUsado", Math.Round(value, 6).ToString("0.000000"));
            }
        }


        public String TipoVeh
        {
            get { return GetAttribute("TipoVeh"); }
            set
            {
                // Codes "01" to "06" are accepted here. The plural
                // VehiculosUsadosEnajenadoPermAlFab goes up to "08", so "07" throws in this class.
                if (value != "01" && value != "02" && value != "03" && value != "04" && value != "05" && value != "06") throw new Exception("El valor de Tipo Veh. no es v\u00e1lido, se esperaba: 01, 02, ...06");
                SetAttribute("TipoVeh", value);
            }
        }
        public String Marca
        {
            get { return GetAttribute("Marca"); }
            set
            {
                // The brand must have 1 to 50 characters.
                if (value.Length < 1 || value.Length > 50) throw new Exception("El valor de Marca no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 50");
                SetAttribute("Marca", value);
            }
        }
        public String TipooClase
        {
            get { return GetAttribute("TipooClase"); }
            set
            {
                // The type or class text must have 1 to 50 characters, under the same rule as
                // Marca.
                if (value.Length < 1 || value.Length > 50) throw new Exception("El valor de Tipo o Clase no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 50");
                SetAttribute("TipooClase", value);
            }
        }
        public Int32 Año
        {
            // The 0 argument gives GetAttribute an Int32 type to return.
            get { return GetAttribute("Año", 0); }
            set
            {
                // The year must be 1900 or later. It is stored through Int32.ToString, so 2015
                // becomes "2015".
                if (value < 1900) throw new Exception("El valor de A\u00f1o no es v\u00e1lido, debe ser mayor o igual al a\u00f1o 1900");
                SetAttribute("Año", value.ToString());
            }
        }

        public String Modelo
        {
            get { return GetAttribute("Modelo"); }
            set
            {
                // Modelo is the one text attribute here with no length check.
                SetAttribute("Modelo", value);
            }
        }

        public String NIV
        {
            get { return GetAttribute("NIV"); }
            set
            {
                // NIV may have 1 to 17 characters, so a 17-character value passes and an
                // 18-character one throws.
                if (value.Length < 1 || value.Length > 17) throw new Exception("El valor de NIV no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 17");
                SetAttribute("NIV", value);
            }
        }


        public String NumSerie
        {
            get { return GetAttribute("NumSerie"); }
            set
            {
                // The serial number has the same 1 to 17 range as NIV.
                if (value.Length < 1 || value.Length > 17) throw new Exception("El valor de Num. Serie no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 17");
                SetAttribute("NumSerie", value);
            }
        }
        public String NumPlacas
        {
            get { return GetAttribute("NumPlacas"); }
            set
            {
                // The plate text must have 1 to 10 characters.
                if (value.Length < 1 || value.Length > 10) throw new Exception("El valor de Num. Placas no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 10");
                SetAttribute("NumPlacas", value);
            }
        }

        public String NumMotor
        {
            get { return GetAttribute("NumMotor"); }
            set
            {
                // The engine number must have 1 to 17 characters.
                if (value.Length < 1 || value.Length > 17) throw new Exception("El valor de Num. Motor no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 17");
                SetAttribute("NumMotor", value);
            }
        }
        public String NumFolTarjCir
        {
            get { return GetAttribute("NumFolTarjCir"); }
            set
            {
                // The length must be 1 to 40.
                if (value.Length < 1 || value.Length > 40) throw new Exception("El valor de Num. Fol. Tarj. Cir. no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 40");
                SetAttribute("NumFolTarjCir", value);
            }
        }
        public String NumFolAvisoint
        {
            get { return GetAttribute("NumFolAvisoint"); }
            set
            {
                // This attribute has a limit of 1 to 20 characters and appears only in this class,
                // not in the plural used-vehicle class.
                if (value.Length < 1 || value.Length > 20) throw new Exception("El valor de Num. Fol. Aviso int. no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 20");
                SetAttribute("NumFolAvisoint", value);
            }
        }
        public String NumPedIm
        {
            get { return GetAttribute("NumPedIm"); }
            set
            {
                // The length must be 1 to 40.
                if (value.Length < 1 || value.Length > 40) throw new Exception("El valor de Num. Ped. Im. no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 40");
                SetAttribute("NumPedIm", value);
            }
        }
        public String Aduana
        {
            get { return GetAttribute("Aduana"); }
            set
            {
                // Only an empty string is rejected here, because this attribute has no upper
                // length bound.
                if (value.Length < 1 ) throw new Exception("El valor de Aduana no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo");
                SetAttribute("Aduana", value);
            }
        }

        public DateTime FechaRegulVeh
        {
            // When read back, the value comes through GetAttribute with new DateTime(), which is
            // 0001-01-01 00:00:00, as the typed second argument.
            get { return GetAttribute("FechaRegulVeh", (DateTime)new DateTime()); }
            set
            {
                // Only the date part is written. A value of 2022-03-05 14:30 is stored as
                // "2022-03-05", and the time is lost.
                SetAttribute("FechaRegulVeh", value.ToString("yyyy-MM-dd"));
            }
        }

        public String Foliofiscal
        {
            get { return GetAttribute("Foliofiscal"); }
            set
            {
                // Any text of 1 to 36 characters is accepted, with no format check.
                if (value.Length < 1 || value.Length > 36) throw new Exception("El valor de Folio Fiscal no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 36");
                SetAttribute("Foliofiscal", value);
            }


        }
    }
}
