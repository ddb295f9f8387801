/*
 * Models the used-vehicle element that DecretoRenovVehicular exposes, as attributes on Element.
 * Each setter validates a code list or a length range, or formats a decimal or date, and then
 * stores text through SetAttribute. A rejected value throws before the write. Compared with the
 * singular VehiculoUsadoEnajenadoPermAlFab, this class accepts TipoVeh codes up to 08 and has no
 * NumFolAvisoint attribute.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace talnoza.cfdi.v40.Complementos.decreto
{
    public class VehiculosUsadosEnajenadoPermAlFab : Element
    {
        public static string tagName { get { return "decreto:VehiculosUsadosEnajenadoPermAlFab"; } }

        public VehiculosUsadosEnajenadoPermAlFab() { Init(); }

        public VehiculosUsadosEnajenadoPermAlFab(IDictionary<string, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            TagName = tagName;
        }

        /// <summary>
        /// The setter uses banker's rounding through Math.Round's default, so 2.5000005 rounds to
        /// 2.500000 and 2.5000015 rounds to 2.500002.
        /// </summary>
        public Decimal PrecioVehUsado
        {
            // The stored text is read back as a Decimal, and the typed zero selects that type.
            get { return GetAttribute("PrecioVehUsado", (Decimal)0); }
            set
            {
                // "0.000000" keeps a leading zero, so 0.5 is written as "0.500000" and 0 as
                // "0.000000", while 1234.5 becomes "1234.500000".
                SetAttribute("PrecioVehUsado", Math.Round(value, 6).ToString("0.000000"));
            }
        }

        public String TipoVeh
        {
            get { return GetAttribute("TipoVeh"); }
            set
            {
                // Eight codes, "01" through "08", are accepted. "09" or "8" throw.
                if (value != "01" && value != "02" && value != "03" && value != "04" && value != "05" && value != "06" && value != "07" && value != "08") throw new Exception("El valor de Tipo Veh. no es v\u00e1lido, se esperaba: 01, 02, ...08");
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
                // The type or class text must have 1 to 50 characters.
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
                // 1900 is the smallest accepted year, and any later year passes.
                if (value < 1900) throw new Exception("El valor de A\u00f1o no es v\u00e1lido, debe ser mayor o igual al a\u00f1o 1900");
                SetAttribute("Año", value.ToString());
            }
        }

        public String Modelo
        {
            get { return GetAttribute("Modelo"); }
            set
            {
                // Modelo has no check and is stored as given.
                SetAttribute("Modelo", value);
            }
        }

        public String NIV
        {
            get { return GetAttribute("NIV"); }
            set
            {
                // NIV may have 1 to 17 characters.
                if (value.Length < 1 || value.Length > 17) throw new Exception("El valor de NIV no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 17");
                SetAttribute("NIV", value);
            }
        }


        public String NumSerie
        {
            get { return GetAttribute("NumSerie"); }
            set
            {
                // The serial number must have 1 to 17 characters.
                if (value.Length < 1 || value.Length > 17) throw new Exception("El valor de Num. Serie no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 17");
                SetAttribute("NumSerie", value);
            }
        }

        public String NumPlacas
        {
            get { return GetAttribute("NumPlacas"); }
            set
            {
                // The plate must have 1 to 10 characters.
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
                // Only empty text is rejected, and there is no maximum length.
                if (value.Length < 1 ) throw new Exception("El valor de Aduana no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo");
                SetAttribute("Aduana", value);
            }
        }

        public DateTime FechaRegulVeh
        {
            // The attribute is read with new DateTime(), 0001-01-01, as the typed second argument.
            get { return GetAttribute("FechaRegulVeh", (DateTime)new DateTime()); }
            set
            {
                // Formatting with "yyyy-MM-dd" drops the time of day, so 2021-07-09 23:59 is
                // stored as "2021-07-09".
                SetAttribute("FechaRegulVeh", value.ToString("yyyy-MM-dd"));
            }
        }

        public String Foliofiscal
        {
            get { return GetAttribute("Foliofiscal"); }
            set
            {
                // Any text of 1 to 36 characters is accepted.
                if (value.Length < 1 || value.Length > 36) throw new Exception("El valor de Folio Fiscal no es v\u00e1lido, debe contener al menos 1 car\u00e1cter como m\u00ednimo y m\u00e1ximo 36");
                SetAttribute("Foliofiscal", value);
            }
        }
    }
}
