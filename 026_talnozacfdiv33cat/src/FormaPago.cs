/*
 * Holds the payment-form catalog as a static dictionary keyed by two-digit code. Each entry uses
 * SiNoOpcional values to mark which bank-related fields are Si, No or Opcional, and it also stores
 * patterns for the ordering and beneficiary accounts. Validar calls PoblarCatalogo, which fills
 * the dictionary once, and then looks the code up. Keys are exact, case-sensitive strings, so "1"
 * does not find "01".
 */
using System;
using System.Collections.Generic;

namespace talnoza.cfdi.v33.cat
{
    public class FormaPago
    {
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public SiNoOpcional Bancarizado { get; set; }
        public SiNoOpcional NumOperacion { get; set; }
        public SiNoOpcional RFCOrdenante { get; set; }
        public SiNoOpcional CuentaOrdenante { get; set; }
        /// <summary>
        /// Holds regular-expression branches joined by "|" for the ordering account. Rows with no
        /// expression hold the literal text "No" instead, where CuentaOrdenante is No, or
        /// "Opcional", which appears only in row "99".
        /// </summary>
        public string PatronCuentaOrdenante { get; set; }
        public SiNoOpcional RFCBeneficiario { get; set; }
        public SiNoOpcional CuentaBeneficiario { get; set; }
        /// <summary>
        /// Has the same form as PatronCuentaOrdenante but for the beneficiary account. Rows whose
        /// CuentaBeneficiario is No carry "No", as in row "06".
        /// </summary>
        public string PatronCuentaBeneficiario { get; set; }
        public SiNoOpcional TipoCadenaPago { get; set; }
        public SiNoOpcional NombreBancoOrdenanteExtranjero { get; set; }

        /// <summary>
        /// Stays null until PoblarCatalogo runs, and the private setter means only this class
        /// assigns it.
        /// </summary>
        public static Dictionary<string, FormaPago> Catalogo { get; private set; }

        public FormaPago() { }
        public FormaPago(string clave, string descripcion, SiNoOpcional bancarizado, SiNoOpcional numOperacion, SiNoOpcional rfcOrdenante, SiNoOpcional cuentaOrdenante,  string patronCuentaOrdenante, SiNoOpcional rfcBeneficiario, SiNoOpcional cuentaBeneficiario,  string patronCuentaBeneficiario, SiNoOpcional tipoCadenaPago, SiNoOpcional nombreBancoOrdenanteExtranjero) {
            this.Clave = clave;
            this.Descripcion = descripcion;
            this.Bancarizado = bancarizado;
            this.NumOperacion = numOperacion;
            this.RFCOrdenante = rfcOrdenante;
            this.CuentaOrdenante = cuentaOrdenante;
            this.PatronCuentaOrdenante = patronCuentaOrdenante;
            this.RFCBeneficiario = rfcBeneficiario;
            this.CuentaBeneficiario = cuentaBeneficiario;
            this.PatronCuentaBeneficiario = patronCuentaBeneficiario;
            this.TipoCadenaPago = tipoCadenaPago;
            this.NombreBancoOrdenanteExtranjero = nombreBancoOrdenanteExtranjero;
            
        }


        public static FormaPago Validar(string clave)
        {
            PoblarCatalogo();
            // A code missing from the table, such as "07", makes the indexer throw
            // KeyNotFoundException, and a null code throws ArgumentNullException. Both become one
            // Exception with the code in its message, and the original exception is not kept as
            // the inner exception.
            try { return FormaPago.Catalogo[clave]; }
            catch (Exception) { throw new Exception("La forma de pago [" + clave + "] no es válida o no existe en el catálogo publicado por el SAT"); }
        }

        /// <summary>
        /// Filled once, under the method's lock; later calls return early.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public static void PoblarCatalogo()
        {
            // The null test runs inside the lock, so a caller that waited for the first one sees
            // the filled dictionary and returns without adding the entries again.
            if (FormaPago.Catalogo != null)
                return;

            // Catalogo becomes non-null here, before any entry is added, so the table is complete
            // only when this locked call returns. Readers that call PoblarCatalogo first wait on
            // the lock and see it full.
            FormaPago.Catalogo = new Dictionary<string, FormaPago>();
            // Twenty rows follow, and every key is distinct; a repeated key would make Add throw
            // ArgumentException. Codes that are not listed, such as 07, 09 to 11 and 16, fail in
            // Validar. In every row the key equals the Clave passed to the constructor.
            FormaPago.Catalogo.Add("01", new FormaPago("01", "Efectivo", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            // Take the pattern "[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}". It accepts
            // 10 or 11 digits, 15 or 16 digits, 18 digits, or 10 to 50 capital letters, digits or
            // underscores, so a 16-digit card number fits the second branch.
            FormaPago.Catalogo.Add("02", new FormaPago("02", "Cheque nominativo", SiNoOpcional.Si, SiNoOpcional.Opcional, SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{11}|[0-9]{18}", SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}", SiNoOpcional.No, SiNoOpcional.Opcional));
            // Apart from row 99, this is the only row with TipoCadenaPago Opcional, and its
            // beneficiary pattern accepts only 10 or 18 digits.
            FormaPago.Catalogo.Add("03", new FormaPago("03", "Transferencia electrónica de fondos", SiNoOpcional.Si, SiNoOpcional.Opcional, SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{10}|[0-9]{16}|[0-9]{18}", SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{10}|[0-9]{18}", SiNoOpcional.Opcional, SiNoOpcional.Opcional));
            FormaPago.Catalogo.Add("04", new FormaPago("04", "Tarjeta de crédito", SiNoOpcional.Si, SiNoOpcional.Opcional, SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{16}", SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}", SiNoOpcional.No, SiNoOpcional.Opcional));
            // This row uses the broad pattern for both accounts. The card rows instead limit the
            // ordering account to exactly 16 digits (04, 28) or to 15 or 16 (29).
            FormaPago.Catalogo.Add("05", new FormaPago("05", "Monedero electrónico", SiNoOpcional.Si, SiNoOpcional.Opcional, SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}", SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}", SiNoOpcional.No, SiNoOpcional.No));
            // This row allows an ordering account of exactly 10 digits but sets RFCBeneficiario
            // and CuentaBeneficiario to No, so its beneficiary pattern is "No".
            FormaPago.Catalogo.Add("06", new FormaPago("06", "Dinero electrónico", SiNoOpcional.Si, SiNoOpcional.Opcional, SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{10}", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            // Rows 08 through 27 share one shape: Bancarizado is No, only NumOperacion is
            // Opcional, and every other field, including both patterns, is No.
            FormaPago.Catalogo.Add("08", new FormaPago("08", "Vales de despensa", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("12", new FormaPago("12", "Dación en pago", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("13", new FormaPago("13", "Pago por subrogación", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("14", new FormaPago("14", "Pago por consignación", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("15", new FormaPago("15", "Condonación", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("17", new FormaPago("17", "Compensación", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("23", new FormaPago("23", "Novación", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("24", new FormaPago("24", "Confusión", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("25", new FormaPago("25", "Remisión de deuda", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("26", new FormaPago("26", "Prescripción o caducidad", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("27", new FormaPago("27", "A satisfacción del acreedor", SiNoOpcional.No, SiNoOpcional.Opcional, SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No, "No", SiNoOpcional.No, SiNoOpcional.No));
            FormaPago.Catalogo.Add("28", new FormaPago("28", "Tarjeta de débito", SiNoOpcional.Si, SiNoOpcional.Opcional, SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{16}", SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}", SiNoOpcional.No, SiNoOpcional.Opcional));
            FormaPago.Catalogo.Add("29", new FormaPago("29", "Tarjeta de servicios", SiNoOpcional.Si, SiNoOpcional.Opcional, SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{15,16}", SiNoOpcional.Opcional, SiNoOpcional.Opcional, "[0-9]{10,11}|[0-9]{15,16}|[0-9]{18}|[A-Z0-9_]{10,50}", SiNoOpcional.No, SiNoOpcional.Opcional));
            // Every field in this row is Opcional, and both pattern columns hold the text
            // "Opcional" rather than an expression.
            FormaPago.Catalogo.Add("99", new FormaPago("99", "Por definir", SiNoOpcional.Opcional, SiNoOpcional.Opcional, SiNoOpcional.Opcional, SiNoOpcional.Opcional, "Opcional", SiNoOpcional.Opcional, SiNoOpcional.Opcional, "Opcional", SiNoOpcional.Opcional, SiNoOpcional.Opcional));
        }
    }
}
