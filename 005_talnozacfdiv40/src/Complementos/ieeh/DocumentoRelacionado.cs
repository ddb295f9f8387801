/*
 * Models the ieeh:DocumentoRelacionado element on top of Element, with three checked attributes: a
 * linked fiscal folio, the date of that folio and a month code. Each setter validates its value or
 * formats it as text before SetAttribute stores it, and a rejected value throws before anything is
 * written.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.Serialization;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class DocumentoRelacionado : Element
    {
        public static String tagName { get { return "ieeh:DocumentoRelacionado"; } }

        public DocumentoRelacionado() { Init(); }

        public DocumentoRelacionado(IDictionary<string, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }


        public String FolioFiscalVinculado { get { return GetAttribute("FolioFiscalVinculado"); }
            set
            {
                // The pattern needs 8+4+4+4+12 = 32 hex digits plus 4 hyphens, which is exactly 36
                // characters. Together with the length test, this means the whole string must have
                // that shape, for example "0a1b2c3d-0000-4abc-8def-0123456789ab".
                if (!Regex.IsMatch(value, @"[a-f0-9A-F]{8}-[a-f0-9A-F]{4}-[a-f0-9A-F]{4}-[a-f0-9A-F]{4}-[a-f0-9A-F]{12}")||value.Length != 36) throw new Exception("El valor de Folio Fiscal Vinculado no es v\u00e1lido, debe contener 36 caracteres alfanum\u00e9ricos v\u00e1lidos para el folio fiscal");
                this.SetAttribute("FolioFiscalVinculado", value);
            }
        }

        /// <summary>
        /// The getter passes new DateTime(), which is 0001-01-01 00:00:00, as the typed second
        /// argument.
        /// </summary>
        public DateTime FechaFolioFiscalVinculado { get { return GetAttribute("FechaFolioFiscalVinculado", new DateTime()); }
            set
            {
                // The DateTime is formatted first and the text is then tested. A value of
                // 2022-01-01 becomes "2022-01-01", which matches four year digits, month 01 and
                // day 01.
                if (!Regex.IsMatch(value.ToString("yyyy-MM-dd"), @"([0-9]{4})-(0[1-9]|1[0-2])-(0[1-9]|[12][0-9]|3[01])")) throw new Exception("El valor de Fecha Folio Fiscal Vinculado no es v\u00e1lido, debe seguir el formato: yyyy-MM-dd. Ejemplo: 2022-01-01");
                // Only the date part is stored, so any time of day on the value is dropped.
                this.SetAttribute("FechaFolioFiscalVinculado", value.ToString("yyyy-MM-dd"));
            }
        }

        public String Mes { get { return GetAttribute("Mes"); }
            set
            {
                // Only two-digit strings from "01" to "12" are accepted. "1", "13" or "00" throw.
                if (value != "01" && value != "02" && value != "03" && value != "04" && value != "05" && value != "06" && value != "07" && value != "08" && value != "09"
                   && value != "10" && value != "11" && value != "12" ) throw new Exception("El valor de Mes no es v\u00e1lido, se esperaba: 01, 02, ...12");
                this.SetAttribute("Mes", value);
            }
        }
       
    }
}
