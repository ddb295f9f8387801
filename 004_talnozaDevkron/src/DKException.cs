/*
 * Defines an exception that carries an integer error code, an optional Info text and the time it
 * was created. The constructors set the code to the given value, leave it at 0 when only a message
 * is given, or set it to -1 when wrapping another exception. ToString builds a report with the
 * timestamp, code and message, then the Info block, then passes the inner exception to
 * printException, which recurses down the chain.
 */
using System;
using System.Linq;
using System.Text;

namespace talnoza.Devkron {
    public class DKException : Exception
    {
        public string Info { get; set; }
        public static string DefaultMessage = "Excepción no controlada";
        public static string DefaultMessageWithLogCode = "Excepción no controlada. Código de seguimiento";
        private int _code = 0;

        public int errorCode => _code;
        /// <summary>
        /// Captured when the instance is constructed rather than when it is thrown.
        /// </summary>
        DateTime TimeStamp = DateTime.Now;

        public DKException(int errorCode) : base($"{DefaultMessage}: {errorCode}")
        {
            _code = errorCode;
        }
        public DKException(int errorCode, string message, Exception ex) : base(message, ex)
        {
            _code = errorCode;
        }
        public DKException(int errorCode, string message) : base(message)
        {
            _code = errorCode;
        }
        public DKException(string message, Exception ex) : base(message, ex)
        {
            
        }
        public DKException(string message) : base(message)
        {
          
        }
        /// <summary>
        /// ex must not be null, because ex.Message is read while the base constructor is being
        /// called.
        /// </summary>
        public DKException(Exception ex) : base(ex.Message, ex)
        {
            _code = -1;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Devkron Exception [" + TimeStamp.ToString() + "]");
            // The message is appended without a line break, so when Info is set the opening ***
            // lands on the same line as the message.
            sb.Append("[" + errorCode.ToString() + "] " + Message);
            if (!string.IsNullOrWhiteSpace(Info))
            {
                sb.AppendLine("***");
                sb.Append(Info);
                sb.AppendLine("***");
                sb.AppendLine("");
            }
            else
                sb.AppendLine("");


            // Only the inner chain is detailed here; this exception's own stack trace is not
            // printed.
            if (InnerException != null)
                printException(sb, InnerException);

            return sb.ToString();
        }

        /// <summary>
        /// Appends the type, message, help link, source, stack trace, Data entries and target site
        /// of one exception, then recurses into its inner exception.
        /// </summary>
        void printException(StringBuilder b, Exception ex)
        {
            if (ex == null)
                return;
            b.AppendLine("***Excepción***");
            b.AppendLine(ex.GetType().FullName);
            b.AppendLine("");
            if (!string.IsNullOrWhiteSpace(ex.Message))
                b.AppendLine(ex.Message);
            if (!string.IsNullOrWhiteSpace(ex.HelpLink))
                b.AppendLine("HelpLink:" + ex.HelpLink);
            b.AppendLine("");
            if (!string.IsNullOrWhiteSpace(ex.Source))
            {
                b.AppendLine("Source: " + ex.Source);
                b.AppendLine("");
            }

            if (!string.IsNullOrWhiteSpace(ex.StackTrace))
            {
                b.AppendLine("StackTrace:");
                b.Append(ex.StackTrace);
                b.AppendLine("");
            }

            if (ex.Data != null)
            {

                foreach (var key in ex.Data)
                {
                    // Data enumerates as DictionaryEntry items; a null key or value leaves its
                    // side of " = " empty.
                    var DictionaryEntry = (System.Collections.DictionaryEntry)key;
                    string fila = "";
                    if (DictionaryEntry.Key != null)
                        fila = DictionaryEntry.Key.ToString();

                    fila += " = ";

                    if (DictionaryEntry.Value != null)
                        fila += DictionaryEntry.Value.ToString();

                    b.AppendLine(fila);
                }



            }



            if (ex.TargetSite != null)
            {
                b.AppendLine("TargetSite:");
                b.Append(ex.TargetSite.ToString());
                b.AppendLine("");
            }

            if (ex.InnerException != null)
                printException(b, ex.InnerException);
        }

    }
}
