/*
 * Spells whole numbers as upper-case Spanish words and formats the cents of an amount as a
 * fraction over 100. The static ParteEntera overloads call the matching enletras overload. That
 * overload truncates a decimal, or parses a string, into a long and passes it to the recursive
 * toText. toText splits each number into a leading part and a remainder, and converts both by
 * calling itself. ParteDecimal looks only at the fractional part and never uses the word
 * conversion.
 */
using System;

namespace talnoza.SE.RH.BackEnd_V40
{
    class NumerosEnLetras
    {
        /// <summary>
        /// Convierte la parte entera.
        /// Ej. 1001.35 devuelve MIL UNO
        /// </summary>
        public static string ParteEntera(decimal value)
        {
            NumerosEnLetras l = new NumerosEnLetras();
            return l.enletras(value);
        }

        /// <summary>
        /// Convierte la parte entera.
        /// Ej. 1001 devuelve MIL UNO
        /// </summary>
        public static string ParteEntera(long value)
        {
            NumerosEnLetras l = new NumerosEnLetras();
            return l.enletras(value);
        }

        /// <summary>
        /// Convierte la parte entera.
        /// Ej. 1001.35 devuelve MIL UNO
        /// </summary>
        public static string ParteEntera(string value)
        {
            NumerosEnLetras l = new NumerosEnLetras();
            return l.enletras(value);
        }

        /// <summary>
        /// Obtiene la parte decimal en base 100
        /// Ej. 1001.35 devuelve 35/100
        /// </summary>
        public static string ParteDecimal(double value)
        {
            // Convert.ToDecimal(double) keeps at most 15 significant digits, so the cents come
            // from that rounded value.
            return ParteDecimal(Convert.ToDecimal(value));
        }

        /// <summary>
        /// Obtiene la parte decimal en base 100
        /// Ej. 1001.35 devuelve 35/100
        /// </summary>
        public static string ParteDecimal(decimal value)
        {
            // Math.Truncate removes the integer part toward zero: 1001.35 leaves 0.35.
            value = value - Math.Truncate(value);
            // A whole amount such as 7.00 leaves 0 and gives an empty string rather than "00/100".
            // A negative fraction also gives an empty string.
            if (value <= 0)
                return string.Empty;
            else
                return (value * 100).ToString("00") + @"/100";
        }

        public string enletras(long num)
        {
            return toText(num);
        }

        public string enletras(int num)
        {
            return toText(Convert.ToInt64(num));
        }

        public string enletras(decimal num)
        {
            // Truncation drops the cents without rounding, so 1001.99 is spelled MIL UNO.
            long n = Convert.ToInt64(Math.Truncate(num));
            return toText(n);
        }

        public string enletras(string num)
        {
            decimal v;
            try
            {
                // Parsing follows the current culture. Any parse failure returns "" instead of
                // words, while a null string converts to 0 and yields CERO.
                v = Convert.ToDecimal(num);
            }
            catch
            {
                return "";
            }                        
            long n = Convert.ToInt64(Math.Truncate(v));
            return toText(n);
        }

        private string toText(long value)
        {
            string Num2Text = "";

            // Exact words are tested before ranges, and the ranges run upward, so each range only
            // sees numbers not caught earlier. Reordering the branches changes the output. Traces:
            // 17 gives DIECISIETE, 23 gives VEINTITRES, 45 gives CUARENTA Y CINCO, 115 gives
            // CIENTO QUINCE, 300 gives TRESCIENTOS, 345 gives TRESCIENTOS CUARENTA Y CINCO, and
            // 1001 gives MIL UNO.
            if (value == 0) Num2Text = "CERO";
            else if (value == 1) Num2Text = "UNO";
            else if (value == 2) Num2Text = "DOS";
            else if (value == 3) Num2Text = "TRES";
            else if (value == 4) Num2Text = "CUATRO";
            else if (value == 5) Num2Text = "CINCO";
            else if (value == 6) Num2Text = "SEIS";
            else if (value == 7) Num2Text = "SIETE";
            else if (value == 8) Num2Text = "OCHO";
            else if (value == 9) Num2Text = "NUEVE";
            else if (value == 10) Num2Text = "DIEZ";
            else if (value == 11) Num2Text = "ONCE";
            else if (value == 12) Num2Text = "DOCE";
            else if (value == 13) Num2Text = "TRECE";
            else if (value == 14) Num2Text = "CATORCE";
            else if (value == 15) Num2Text = "QUINCE";
            else if (value < 20) Num2Text = "DIECI" + toText(value - 10);
            else if (value == 20) Num2Text = "VEINTE";
            else if (value < 30) Num2Text = "VEINTI" + toText(value - 20);
            else if (value == 30) Num2Text = "TREINTA";
            else if (value == 40) Num2Text = "CUARENTA";
            else if (value == 50) Num2Text = "CINCUENTA";
            else if (value == 60) Num2Text = "SESENTA";
            else if (value == 70) Num2Text = "SETENTA";
            else if (value == 80) Num2Text = "OCHENTA";
            else if (value == 90) Num2Text = "NOVENTA";
            else if (value < 100) Num2Text = toText(Convert.ToInt64(Math.Truncate((Convert.ToDecimal(value) / 10)) * 10)) + " Y " + toText(value % 10);
            else if (value == 100) Num2Text = "CIEN";
            else if (value < 200) Num2Text = "CIENTO " + toText(value - 100);
            else if ((value == 200) || (value == 300) || (value == 400) || (value == 600) || (value == 800)) Num2Text = toText(Convert.ToInt64(Math.Truncate((Convert.ToDecimal(value) / 100)))) + "CIENTOS";
            else if (value == 500) Num2Text = "QUINIENTOS";
            else if (value == 700) Num2Text = "SETECIENTOS";
            else if (value == 900) Num2Text = "NOVECIENTOS";
            else if (value < 1000) Num2Text = toText(Convert.ToInt64(Math.Truncate((Convert.ToDecimal(value) / 100)) * 100)) + " " + toText(value % 100);
            else if (value == 1000) Num2Text = "MIL";
            else if (value < 2000) Num2Text = "MIL " + toText(value % 1000);
            else if (value < 1000000)
            {
                // From 2000 to 999999, the count of thousands is spelled by recursion and followed
                // by MIL: 2500 gives DOS MIL QUINIENTOS.
                Num2Text = toText(Convert.ToInt64(Math.Truncate((Convert.ToDecimal(value) / 1000)))) + " MIL";
                // The remainder is appended only when it is non-zero, so 3000 gives TRES MIL and
                // not TRES MIL CERO.
                if ((value % 1000) > 0) Num2Text = Num2Text + " " + toText(value % 1000);
            }

            else if (value == 1000000) Num2Text = "UN MILLON";
            else if (value < 2000000) Num2Text = "UN MILLON " + toText(value % 1000000);
            else if (value < 1000000000000)
            {
                // From 2000000 up to just under 10^12, the millions count is spelled by recursion
                // and followed by MILLONES. 1000000 through 1999999 were already taken by the UN
                // MILLON branches.
                Num2Text = toText(Convert.ToInt64(Math.Truncate((Convert.ToDecimal(value) / 1000000)))) + " MILLONES ";
                // The remainder is appended only when it is above zero: 2000005 gives DOS MILLONES
                // followed by CINCO.
                if ((value - (Math.Truncate((Convert.ToDecimal(value) / 1000000)) * 1000000)) > 0) Num2Text = Num2Text + " " + toText(Convert.ToInt64(value - (Math.Truncate((Convert.ToDecimal(value) / 1000000)) * 1000000)));
            }

            else if (value == 1000000000000) Num2Text = "UN BILLON";
            else if (value < 2000000000000) Num2Text = "UN BILLON " + toText(Convert.ToInt64(value - Math.Truncate((Convert.ToDecimal(value) / 1000000000000)) * 1000000000000));

            else
            {
                // From 2×10^12 upward, the count of 10^12 units goes through recursion. For the
                // largest long, that count is 9223372, which the millions branch spells.
                Num2Text = toText(Convert.ToInt64(Math.Truncate((Convert.ToDecimal(value) / 1000000000000)))) + " BILLONES";
                if ((value - Math.Truncate((Convert.ToDecimal(value) / 1000000000000)) * 1000000000000) > 0) Num2Text = Num2Text + " " + toText(Convert.ToInt64(Convert.ToDecimal(value) - Math.Truncate((Convert.ToDecimal(value) / 1000000000000)) * 1000000000000));
            }
            return Num2Text;
        }
    }
}
