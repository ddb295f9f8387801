/*
 * Describes the document behind one consortium expense. Each setter checks its value against a
 * fixed list, a pattern, a length or a null rule, then stores it as an attribute string, with
 * amounts rounded to six decimals and the date kept as date only. Two setters cascade: clearing
 * FolioFiscalVinculado also clears MontoTotalIVA, and clearing NumeroPedimentoVinculado also
 * clears the pedimento key, the payment key and the IVA amount, so those dependent attributes go
 * with their parent. A rejected value throws a plain Exception before SetAttribute, so the stored
 * attribute stays as it was.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace talnoza.cfdi.v40.Complementos.ieeh
{
    public class DocumentoRelacionadoGastosConsorcio : Element
    {
        public DocumentoRelacionadoGastosConsorcio() { Init(); }
        public static string tagName { get { return "gceh:DocumentoRelacionado"; } }

        public DocumentoRelacionadoGastosConsorcio(IDictionary<String, Object> element) : base(element) { Init(); }

        public override void Init()
        {
            this.TagName = tagName;
        }

        public String OrigenErogacion
        {
            get { return this.GetAttribute("OrigenErogacion"); }
            set
            {
                // The match against "Nacional" or "Extranjero" is exact and case-sensitive. Null
                // fails both comparisons and throws.
                if( value != "Nacional" && value != "Extranjero")
                {
                    throw new Exception("El valor de Origen Erogación no es válido, se esperaba: Nacional, ó Extranjero");
                }

                this.SetAttribute("OrigenErogacion", value);
            }
        }
        public String FolioFiscalVinculado
        {
            get { return this.GetAttribute("FolioFiscalVinculado"); }
            set
            {
                // Clearing the folio also clears MontoTotalIVA and removes the attribute without
                // format validation.
                if ( String.IsNullOrEmpty(value))
                {
                    this.MontoTotalIVA = null;
                    this.SetAttribute("FolioFiscalVinculado", null);
                    return;
                }

                // The pattern spans exactly 36 characters, so together with the length test a
                // match must cover the whole value. Upper- and lower-case hex are both accepted,
                // and a 38-character braced form fails on length.
                if (!Regex.IsMatch(value, @"[a-f0-9A-F]{8}-[a-f0-9A-F]{4}-[a-f0-9A-F]{4}-[a-f0-9A-F]{4}-[a-f0-9A-F]{12}") || value.Length != 36)
                {
                    throw new Exception("El valor de Folio Fiscal Vinculado no es válido, debe contener 36 caracteres alfanuméricos válidos para el folio fiscal");
                }
                
                this.SetAttribute("FolioFiscalVinculado", value);
            }
        }
        public String RFCProveedor
        {
            get { return this.GetAttribute("RFCProveedor"); }
            set
            {
                // The pattern needs 12 characters with a three-letter prefix and 13 with a
                // four-letter one, which matches the 12-to-13 length bound. A null value makes
                // Regex.IsMatch throw ArgumentNullException.
                if (!Regex.IsMatch(value, @"[A-Z&Ñ]{3,4}[0-9]{2}(0[1-9]|1[012])(0[1-9]|[12][0-9]|3[01])[A-Z0-9]{2}[0-9A]") || value.Length < 12 || value.Length > 13)
                {
                    throw new Exception("El valor de RFC Proveedor no es válido, debe contener 36 caracteres alfanuméricos válidos para el folio fiscal");
                }

                this.SetAttribute("RFCProveedor", value);
            }
        }
        /// <summary>
        /// This amount is optional: null skips the pattern check and passes null to SetAttribute.
        /// Math.Round with no mode rounds half to even, so 1.0000005 becomes "1.000000" and
        /// 1.0000015 becomes "1.000002".
        /// </summary>
        public Decimal? MontoTotalIVA
        {
            get { return this.GetAttribute<Decimal?>("MontoTotalIVA"); }
            set 
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?"))
                {
                    throw new Exception("El valor de Monto Total IVA no es válido, puede ingresar hasta 18 digitos antes del punto decimal y 6 como máximo despues del punto.");
                }

                // Stored with exactly six decimals, for example 1234.5 becomes "1234.500000". The
                // "0" part keeps a leading zero, so 0.5 becomes "0.500000" and 0 becomes "0.000000".
                this.SetAttribute("MontoTotalIVA", value == null ? null : Math.Round(value.Value, 6).ToString("0.000000")); 
            }
        }
        /// <summary>
        /// Uses the same null handling and six-decimal, half-to-even formatting as MontoTotalIVA.
        /// No other setter here clears it.
        /// </summary>
        public Decimal? MontoRetencionISR
        {
            get { return this.GetAttribute<Decimal?>("MontoRetencionISR"); }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?"))
                {
                    throw new Exception("El valor de Monto Retención ISR no es válido, puede ingresar hasta 18 digitos antes del punto decimal y 6 como máximo despues del punto.");
                }

                this.SetAttribute("MontoRetencionISR", value == null ? null : Math.Round(value.Value, 6).ToString("0.000000"));
            }
        }
        /// <summary>
        /// Follows the MontoTotalIVA rules: optional, null passed through, six decimals rounded
        /// half to even.
        /// </summary>
        public Decimal? MontoRetencionIVA
        {
            get { return this.GetAttribute<Decimal?>("MontoRetencionIVA"); }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?"))
                {
                    throw new Exception("El valor de Monto Retención IVA no es válido, puede ingresar hasta 18 digitos antes del punto decimal y 6 como máximo despues del punto.");
                }

                this.SetAttribute("MontoRetencionIVA", value == null ? null : Math.Round(value.Value, 6).ToString("0.000000"));
            }
        }
        /// <summary>
        /// Follows the MontoTotalIVA rules: optional, null passed through, six decimals rounded
        /// half to even.
        /// </summary>
        public Decimal? MontoRetencionOtrosImpuestos
        {
            get { return this.GetAttribute<Decimal?>("MontoRetencionOtrosImpuestos"); }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?"))
                {
                    throw new Exception("El valor de Monto Retención Otros Impuestos no es válido, puede ingresar hasta 18 digitos antes del punto decimal y 6 como máximo despues del punto.");
                }

                this.SetAttribute("MontoRetencionOtrosImpuestos", value == null ? null : Math.Round(value.Value, 6).ToString("0.000000"));
            }
        }
        public String NumeroPedimentoVinculado
        {
            get { return this.GetAttribute("NumeroPedimentoVinculado"); }
            set
            {
                // Clearing the pedimento number clears its three dependent attributes first, then
                // removes the attribute without format validation.
                if (String.IsNullOrEmpty(value))
                {
                    // Each dependent setter accepts null: the two keys have no checks, and
                    // MontoIVAPedimento skips its pattern test when the value has none.
                    this.ClavePedimentoVinculado = null;
                    this.ClavePagoPedimentoVinculado = null;
                    this.MontoIVAPedimento = null;
                    this.SetAttribute("NumeroPedimentoVinculado", null);
                    return;
                }
                // Expects groups of 2, 2, 4 and 7 digits separated by single spaces, 18 characters
                // in all, such as "12 34 5678 1234567".
                if (!Regex.IsMatch(value, @"[0-9]{2} [0-9]{2} [0-9]{4} [0-9]{7}"))
                {
                    throw new Exception("El valor de Numero Pedimento Vinculado no es válido, debe contener un formato válido para el número de pedimento");
                }

                this.SetAttribute("NumeroPedimentoVinculado", value);
            }
        }
        /// <summary>
        /// There is no validation, and null is passed straight to SetAttribute, which is how
        /// NumeroPedimentoVinculado clears this key.
        /// </summary>
        public String ClavePedimentoVinculado
        {
            get { return this.GetAttribute("ClavePedimentoVinculado"); }
            set
            {
                this.SetAttribute("ClavePedimentoVinculado", value);
            }
        }
        /// <summary>
        /// Unchecked like ClavePedimentoVinculado, and cleared the same way when the pedimento
        /// number is emptied.
        /// </summary>
        public String ClavePagoPedimentoVinculado
        {
            get { return this.GetAttribute("ClavePagoPedimentoVinculado"); }
            set
            {
                this.SetAttribute("ClavePagoPedimentoVinculado", value);
            }
        }
        /// <summary>
        /// This optional amount is tied to NumeroPedimentoVinculado and set to null when that
        /// number is emptied. Otherwise it is formatted like MontoTotalIVA.
        /// </summary>
        public Decimal? MontoIVAPedimento
        {
            get { return this.GetAttribute<Decimal?>("MontoIVAPedimento"); }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?"))
                {
                    throw new Exception("El valor de Monto IVA Pedimento no es válido, puede ingresar hasta 18 digitos antes del punto decimal y 6 como máximo despues del punto.");
                }

                this.SetAttribute("MontoIVAPedimento", value == null ? null : Math.Round(value.Value, 6).ToString("0.000000"));
            }
        }
        /// <summary>
        /// Optional amount under the MontoTotalIVA rules. Clearing NumeroPedimentoVinculado leaves
        /// it unchanged.
        /// </summary>
        public Decimal? OtrosImpuestosPagadosPedimento
        {
            get { return this.GetAttribute<Decimal?>("OtrosImpuestosPagadosPedimento"); }
            set
            {
                if (value.HasValue && !Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?"))
                {
                    throw new Exception("El valor de Otros Impuestos Pagados Pedimento no es válido, puede ingresar hasta 18 digitos antes del punto decimal y 6 como máximo despues del punto.");
                }

                this.SetAttribute("OtrosImpuestosPagadosPedimento", value == null ? null : Math.Round(value.Value, 6).ToString("0.000000"));
            }
        }
        public DateTime FechaFolioFiscalVinculado
        {
            get { return this.GetAttribute<DateTime>("FechaFolioFiscalVinculado"); }
            set
            {
                // The value is formatted to yyyy-MM-dd before both the pattern test and the store,
                // so the time of day is dropped and only the date reaches the attribute.
                if (!Regex.IsMatch(value.ToString("yyyy-MM-dd"), @"([0-9]{4})-(0[1-9]|1[0-2])-(0[1-9]|[12][0-9]|3[01])" ))
                {
                    throw new Exception("El valor de Fecha Folio Fiscal Vinculado no es válido, debe seguir el formato: yyyy-MM-dd. Ejemplo: 2022-01-01");
                }

                this.SetAttribute("FechaFolioFiscalVinculado", value.ToString("yyyy-MM-dd"));
            }
        }
        public String Mes
        {
            get { return this.GetAttribute("Mes"); }
            set 
            {
                // Only the two-digit strings "01" to "12" pass, so "1" throws, and null throws
                // too.
                if (value != "01" && value != "02" && value != "03" && value != "04" && value != "05" && value != "06" && value != "07" && value != "08" && value != "09" && value != "10" && value != "11" && value != "12")
                {
                    throw new Exception("El valor de Mes no es válido, se esperaba: 01, 02, ...12");
                }

                this.SetAttribute("Mes", value);
            }
        }
        /// <summary>
        /// Unlike the optional amounts, this one is non-nullable, so there is no null path and
        /// every set writes a value.
        /// </summary>
        public Decimal MontoTotalErogaciones
        {
            get { return this.GetAttribute<Decimal>("MontoTotalErogaciones"); }
            set
            {
                if (!Regex.IsMatch(value.ToString(), @"[0-9]{1,18}(.[0-9]{1,6})?"))
                {
                    throw new Exception("El valor de Monto Total Erogaciones no es válido, puede ingresar hasta 18 digitos antes del punto decimal y 6 como máximo despues del punto.");
                }

                // Required amount, stored with six decimals; 0 is written as "0.000000".
                this.SetAttribute("MontoTotalErogaciones", Math.Round(value, 6).ToString("0.000000"));
            }
        }
    }
}
