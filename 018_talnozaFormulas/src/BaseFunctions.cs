/*
 * Provides the engine's built-in formula functions: arithmetic, trigonometric, logical and
 * date/time helpers that take loosely typed object arguments and return a decimal or a string.
 * AddTo wraps most of these private methods in matching private delegate types and registers them
 * on an eSolver under a formula name. Dates travel as plain numbers: yyyyMMdd for a day, and
 * yyyyMMdd.HHmmss with the time held in the fraction. Each date helper decodes that number with
 * the same arithmetic before working on a DateTime. The numeric helpers catch any exception and
 * return a sentinel (-1 or 0), while the date helpers let conversion errors and unknown unit codes
 * propagate to the caller.
 */
using System;
namespace talnoza.Formulas
{
    internal class BaseFunctions
    {
        /// <summary>
        /// Static and shared by every call: SQR, ABS and EXP overwrite it with a Spanish prefix
        /// plus the exception message just before returning -1, so it only ever holds the latest of
        /// those failures.
        /// </summary>
        static string error_description = "";

        /// <summary>
        /// Converts any value to decimal; a string that does not parse, or any other failed
        /// conversion, yields 0 rather than an exception, so VAL("abc") is 0.
        /// </summary>
        private static decimal VAL(object Valor)
        {
            try
            {
                return Convert.ToDecimal(Valor);
            }
            catch (Exception e)
            {
                return 0;
            }
        }
        /// <summary>
        /// Returns the argument's own ToString text, so a decimal argument comes back in its
        /// default formatting.
        /// </summary>
        private static string STR(object Valor)
        {
            return Valor.ToString();
        }

        /// <summary>
        /// Computes the root in double and converts back to decimal; a negative input gives NaN,
        /// which Convert.ToDecimal rejects with an exception, so SQR(-4) ends in the catch and
        /// returns -1.
        /// </summary>
        private static decimal SQR(object num)
        {
            try
            {
                return Convert.ToDecimal(Math.Sqrt(Convert.ToDouble(num)));
            }
            catch (Exception e)
            {
                error_description = "Error al obtener la raiz cuadrada. " + e.Message;
                return -1;
            }
        }

        /// <summary>
        /// Absolute value in decimal; a value that cannot become a decimal returns -1 and records
        /// the message in error_description.
        /// </summary>
        private static decimal ABS(object num)
        {
            try
            {
                return Math.Abs(Convert.ToDecimal(num));
            }
            catch (Exception e)
            {
                error_description = "Error al obtener el valor abosoluto. " + e.Message;
                return -1;

            }
        }

        /// <summary>
        /// decimal.Round with no mode rounds halves to even, so ROUND(2.5, 0) is 2 and ROUND(3.5,
        /// 0) is 4; a decimal count outside 0 to 28 throws and returns -1.
        /// </summary>
        private static decimal ROUND(object Valor, object Decimales)
        {
            try
            {
                return decimal.Round(Convert.ToDecimal(Valor), Convert.ToInt32(Decimales));
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Random.Next treats the upper bound as exclusive, so RND(1, 6) yields 1 to 5; an upper
        /// bound below the lower one throws and returns -1, and equal bounds return that bound.
        /// </summary>
        private static decimal RND(object limiteInferior, object limiteSuperior)
        {
            try
            {
                Random num = new Random();
                Int32 n = num.Next(Convert.ToInt32(limiteInferior), Convert.ToInt32(limiteSuperior));
                return Convert.ToDecimal(n);
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Raises num to the power potencia through Math.Pow, so EXP(2, 10) is 1024; a result
        /// outside the decimal range, or NaN, fails the conversion and returns -1.
        /// </summary>
        private static decimal EXP(object num, object potencia)
        {
            try
            {
                return Convert.ToDecimal(Math.Pow(Convert.ToDouble(num), Convert.ToDouble(potencia)));
            }
            catch (Exception e)
            {
                error_description = "Error al obtener el exponencial." + e.Message;
                return -1;
            }
        }

        /// <summary>
        /// Angles are in radians, as with Math.Sin; COS and TAN follow the same double round trip
        /// and also return -1 when conversion fails.
        /// </summary>
        private static decimal SEN(object numero)
        {
            try
            {
                return Convert.ToDecimal(Math.Sin(Convert.ToDouble(numero)));
            }
            catch (Exception)
            {
                return -1;
            }
        }

        private static decimal COS(object numero)
        {
            try
            {
                return Convert.ToDecimal(Math.Cos(Convert.ToDouble(numero)));
            }
            catch (Exception)
            {
                return -1;
            }
        }


        private static decimal TAN(object numero)
        {
            try
            {
                return Convert.ToDecimal(Math.Tan(Convert.ToDouble(numero)));
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Both arguments are converted to Int64 first, which rounds halves to even, and
        /// Math.DivRem returns the quotient truncated toward zero: DIVLNG(7, 2) is 3 and DIVLNG(-7,
        /// 2) is -3. A zero denominator throws and returns -1.
        /// </summary>
        private static decimal DIVLNG(object numerador, object denominador)
        {
            try
            {
                Int64 r = 0;
                return Convert.ToDecimal(Math.DivRem(Convert.ToInt64(numerador), Convert.ToInt64(denominador), out r));
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Exact decimal division; a zero denominator or a non-numeric argument lands in the catch
        /// and returns 0.
        /// </summary>
        private static decimal DIV(object numerador, object denominador)
        {
            try
            {
                return (Convert.ToDecimal(numerador) / Convert.ToDecimal(denominador));
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Keeps only the remainder from Math.DivRem, whose sign follows the dividend: MOD(7, 3) is
        /// 1 and MOD(-7, 3) is -1. A zero denominator returns -1.
        /// </summary>
        private static decimal MOD(object numero, object denominador)
        {
            try
            {
                Int64 r = 0;
                Math.DivRem(Convert.ToInt64(numero), Convert.ToInt64(denominador), out r);
                return Convert.ToDecimal(r);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Logarithm of numero in base nBase, so LOG(8, 2) is 3; inputs for which Math.Log gives
        /// NaN or infinity fail the decimal conversion and return -1.
        /// </summary>
        private static decimal LOG(object numero, object nBase)
        {
            try
            {
                return Convert.ToDecimal(Math.Log(Convert.ToDouble(numero), Convert.ToDouble(nBase)));
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Drops the fraction toward zero: TRUN(2.7) is 2 and TRUN(-2.7) is -2.
        /// </summary>
        private static decimal TRUN(object numero)
        {
            try
            {
                return Math.Truncate(Convert.ToDecimal(numero));
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Subtracts the truncated part from the value, so the fraction keeps the sign: DEC(2.75)
        /// is 0.75 and DEC(-2.75) is -0.75.
        /// </summary>
        private static decimal DEC(object numero)
        {
            try
            {
                decimal n = TRUN(numero);
                return Convert.ToDecimal(numero) - n;
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// Parses fecha as a DateTime, formats it with the given pattern and reads the text back as
        /// a number, so "2024-03-15" with format "yyyy-MM-dd" becomes 20240315.
        /// </summary>
        private static decimal STRTONDT(object fecha, object formato)
        {
            DateTime n = Convert.ToDateTime(fecha);
            // Separators are stripped so the formatted text is digits only and can be read as a
            // decimal; "dd/MM/yyyy" becomes "ddMMyyyy".
            string s = formato.ToString().Replace("-","").Replace("/","");
            return Convert.ToDecimal(n.ToString(s));
        }
        /// <summary>
        /// Inverse of STRTONDT for day values: splits yyyyMMdd into its parts, rebuilds a
        /// "yyyy/MM/dd" string, parses it and formats it with formato.
        /// </summary>
        private static string NDTTOSTR(object fecha, object formato)
        {
            decimal n = Convert.ToDecimal(fecha);
            // For 20240315, n/10000 is 2024.0315 and rounds to 2024; 20240315 - 20240000 = 315,
            // and 315 / 100 in integer division gives month 3; n/100 is 202403.15, which rounds to
            // 202403, leaving day 15.
            Int32 y = Convert.ToInt32(n / 10000);
            Int32 m = Convert.ToInt32(Convert.ToInt32(n - ((y*10000))) / 100);
            Int32 d = Convert.ToInt32(n - ((Convert.ToInt32(n / 100))*100));

            return Convert.ToDateTime(y.ToString("0000") + "/" + m.ToString("00") + "/" + d.ToString("00")).ToString(formato.ToString());
        }

        /// <summary>
        /// Decodes both yyyyMMdd numbers into dates and measures the first minus the second in the
        /// unit named by tipo ("d", "w", "m" or "y"); any other code throws.
        /// </summary>
        private static decimal DATETIMEDIFF(object NDT1, object NDT2, object tipo)
        {
            decimal n = Convert.ToDecimal(NDT1);
            Int32 y = Convert.ToInt32(n / 10000);
            Int32 m = Convert.ToInt32(Convert.ToInt32(n - ((y * 10000))) / 100);
            Int32 d = Convert.ToInt32(n - ((Convert.ToInt32(n / 100)) * 100));
            string s = y.ToString("0000") + "/" + m.ToString("00") + "/" + d.ToString("00");
            DateTime f = Convert.ToDateTime(s);

             n = Convert.ToDecimal(NDT2);
             y = Convert.ToInt32(n / 10000);
             m = Convert.ToInt32(Convert.ToInt32(n - ((y * 10000))) / 100);
             d = Convert.ToInt32(n - ((Convert.ToInt32(n / 100)) * 100));
            s = y.ToString("0000") + "/" + m.ToString("00") + "/" + d.ToString("00");
            DateTime c = Convert.ToDateTime(s);

            // The order is NDT1 minus NDT2, so a later first date gives a positive result.
            TimeSpan diff = f.Subtract(c);
           switch(tipo.ToString())
            {
                case "d":
                    return diff.Days;
                case "w":
                    // Weeks keep their fraction: a 10-day gap gives 10 / 7, about 1.43.
                    return Convert.ToDecimal(diff.TotalDays / 7);
                case "m":
                    // Counts calendar month boundaries and ignores the day: 20240301 minus
                    // 20231231 gives (3 - 12) + 12 * 1 = 3.
                    return (f.Month - c.Month) + ( 12 * (f.Year - c.Year));
                case "y":
                    return f.Year - c.Year;
                default:
                    throw new Exception("Tipo " + tipo.ToString() + " no reconocido para la diferencia de fechas");
            }
        }
        /// <summary>
        /// Decodes a yyyyMMdd number, adds num units of tipo ("d", "w", "m" or "y") and returns the
        /// new day as a yyyyMMdd number; an unknown code throws.
        /// </summary>
        private static decimal DATETIMEADD(object NDT, object num, object tipo)
        {
            decimal n = Convert.ToDecimal(NDT);
            Int32 y = Convert.ToInt32(n / 10000);
            Int32 m = Convert.ToInt32(Convert.ToInt32(n - ((y * 10000))) / 100);
            Int32 d = Convert.ToInt32(n - ((Convert.ToInt32(n / 100)) * 100));
            DateTime dt = Convert.ToDateTime(y.ToString("0000") + "/" + m.ToString("00") + "/" + d.ToString("00"));

            switch (tipo.ToString())
            {
                case "d":
                    dt = dt.AddDays(Convert.ToDouble(num));
                    break;
                case "w":
                    // A week is added as seven days, so 1.5 weeks adds 10.5 days.
                    n = Convert.ToDecimal(num) * 7;
                    dt = dt.AddDays(Convert.ToDouble(n));
                    break;
                case "m":
                    // The count is rounded to an Int32 first, and AddMonths clamps to the month's
                    // last day: 20240131 plus one month gives 20240229.
                    dt = dt.AddMonths(Convert.ToInt32(num));
                    break;
                case "y":
                    dt = dt.AddYears(Convert.ToInt32(num));
                    break;
                default:
                    throw new Exception("Tipo " + tipo.ToString() + " no reconocido para agregar fechas");
            }
            return Convert.ToDecimal(dt.ToString("yyyyMMdd"));
        }
        /// <summary>
        /// Like DATETIMEADD, but it also reads the HHmmss time from the fraction and adds hours
        /// ("H"), minutes ("m") or seconds ("S"), returning yyyyMMdd.HHmmss.
        /// </summary>
        private static decimal TIMEADD(object NDT, object num, object tipo)
        {
            decimal n = Convert.ToDecimal(NDT);
            Int32 y = Convert.ToInt32(n / 10000);
            Int32 m = Convert.ToInt32(Convert.ToInt32(n - ((y * 10000))) / 100);
            Int32 d = Convert.ToInt32(n - ((Convert.ToInt32(n / 100)) * 100));
            
            // The fraction holds HHmmss in the form yyyyMMdd.HHmmss; each part is truncated,
            // not rounded.
            Int32 hh = Convert.ToInt32(Math.Truncate((n - Math.Truncate(n)) * 100));
            // For 20240315.143005 the fraction is .143005: times 100 gives 14.3005, so hh is 14;
            // the remainder .3005 times 100 gives 30.05, so mm is 30; the remainder .05 times 100
            // gives ss 5.
            Int32 mm = Convert.ToInt32(Math.Truncate(((n - Math.Truncate(n)) * 100 - Math.Truncate((n - Math.Truncate(n)) * 100)) * 100));
            Int32 ss = Convert.ToInt32((((n - Math.Truncate(n)) * 100 - Math.Truncate((n - Math.Truncate(n)) * 100)) * 100 - Math.Truncate(((n - Math.Truncate(n)) * 100 - Math.Truncate((n - Math.Truncate(n)) * 100)) * 100)) * 100);

            DateTime dt = Convert.ToDateTime(y.ToString("0000") + "/" + m.ToString("00") + "/" + d.ToString("00") + "T" + hh.ToString("00") + ":" + mm.ToString("00") + ":" + ss.ToString("00"));

            switch (tipo.ToString())
            {
                case "H":
                    dt = dt.AddHours(Convert.ToDouble(num));
                    break;
                case "S":
                    dt = dt.AddSeconds(Convert.ToDouble(num));
                    break;
                case "m":
                    dt = dt.AddMinutes(Convert.ToDouble(num));
                    break;
                default:
                    throw new Exception("Tipo " + tipo.ToString() + " no reconocido para agregar tiempo");
            }

            // The format puts a literal dot between date and time, and the invariant culture makes
            // that dot read as the decimal point whatever the current culture is.
            return Convert.ToDecimal(dt.ToString("yyyyMMdd.HHmmss"), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Decodes two yyyyMMdd.HHmmss values as TIMEADD does and returns one component of their
        /// TimeSpan rather than a total: a gap of 1 hour 30 minutes gives 30 for "m" and 1 for "H".
        /// </summary>
        private static decimal TIMEDIFF(object NDT1, object NDT2, object tipo)
        {
            decimal n = Convert.ToDecimal(NDT1);
            Int32 y = Convert.ToInt32(n / 10000);
            Int32 m = Convert.ToInt32(Convert.ToInt32(n - ((y * 10000))) / 100);
            Int32 d = Convert.ToInt32(n - ((Convert.ToInt32(n / 100)) * 100));
            Int32 hh = Convert.ToInt32(Math.Truncate((n - Math.Truncate(n)) * 100));
            Int32 mm = Convert.ToInt32(Math.Truncate(((n - Math.Truncate(n)) * 100 - Math.Truncate((n - Math.Truncate(n)) * 100)) * 100));
            Int32 ss = Convert.ToInt32((((n - Math.Truncate(n)) * 100 - Math.Truncate((n - Math.Truncate(n)) * 100)) * 100 - Math.Truncate(((n - Math.Truncate(n)) * 100 - Math.Truncate((n - Math.Truncate(n)) * 100)) * 100)) * 100);

            DateTime dt1 = Convert.ToDateTime(y.ToString("0000") + "/" + m.ToString("00") + "/" + d.ToString("00") + "T" + hh.ToString("00") + ":" + mm.ToString("00") + ":" + ss.ToString("00"));
            n = Convert.ToDecimal(NDT2);
            y = Convert.ToInt32(n / 10000);
            m = Convert.ToInt32(Convert.ToInt32(n - ((y * 10000))) / 100);
            d = Convert.ToInt32(n - ((Convert.ToInt32(n / 100)) * 100));
            hh = Convert.ToInt32(Math.Truncate((n - Math.Truncate(n)) * 100));
            mm = Convert.ToInt32(Math.Truncate(((n - Math.Truncate(n)) * 100 - Math.Truncate((n - Math.Truncate(n)) * 100)) * 100));
            ss = Convert.ToInt32((((n - Math.Truncate(n)) * 100 - Math.Truncate((n - Math.Truncate(n)) * 100)) * 100 - Math.Truncate(((n - Math.Truncate(n)) * 100 - Math.Truncate((n - Math.Truncate(n)) * 100)) * 100)) * 100);
            DateTime dt2 = Convert.ToDateTime(y.ToString("0000") + "/" + m.ToString("00") + "/" + d.ToString("00") + "T" + hh.ToString("00") + ":" + mm.ToString("00") + ":" + ss.ToString("00"));

            TimeSpan diff = dt1 - dt2;
            switch (tipo.ToString())
            {
                case "H":
                    return Convert.ToDecimal(diff.Hours);
                case "S":
                    return Convert.ToDecimal(diff.Seconds);
                case "m":
                    return Convert.ToDecimal(diff.Minutes);
                default:
                    throw new Exception("Tipo " + tipo.ToString() + " no reconocido para diferencia de horas");
            }
        }
        /// <summary>
        /// Current local date and time as yyyyMMdd.HHmmss, read with the invariant culture so the
        /// dot is the decimal point.
        /// </summary>
        private static decimal NOW()
        {
            return Convert.ToDecimal(DateTime.Now.ToString("yyyyMMdd.HHmmss"), System.Globalization.CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Integer part of n/10000, so 20240315 gives 2024; with a time fraction, 20240315.143005
        /// still gives 2024.
        /// </summary>
        private static decimal YEAR(object NDT)
        {
            decimal n = Convert.ToDecimal(NDT);
            return Convert.ToInt32(n / 10000);
        }
        /// <summary>
        /// Subtracts the year block and divides the rest by 100: 20240315 gives 315 / 100 = 3.
        /// </summary>
        private static decimal MONTH(object NDT)
        {
            decimal n = Convert.ToDecimal(NDT);
            decimal y = YEAR(NDT);
            return Convert.ToInt32(Convert.ToInt32(n - ((y * 10000))) / 100);
        }
        /// <summary>
        /// Removes everything above the last two integer digits: 20240315 gives 15. A time fraction
        /// rounds away because .HHmmss never reaches .5.
        /// </summary>
        private static decimal DAY(object NDT)
        {
            decimal n = Convert.ToDecimal(NDT);
            return Convert.ToInt32(n - ((Convert.ToInt32(n / 100)) * 100));
        }

        /// <summary>
        /// A numeric zero selects expr3 and any other number selects expr2; the chosen value must
        /// itself convert to decimal, and any failed conversion returns 0.
        /// </summary>
        private static decimal IF(object expr1, object expr2, object expr3)
        {
            try
            {
                if (Convert.ToDecimal(expr1) == Convert.ToDecimal(0))
                    return Convert.ToDecimal(expr3);
                else
                    return Convert.ToDecimal(expr2);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// String form of IF: a zero condition returns expr3 as text, otherwise expr2; a condition
        /// that is not numeric returns "".
        /// </summary>
        private static string IFSTR(object expr1, object expr2, object expr3)
        {
            try
            {
                if (Convert.ToDecimal(expr1) == Convert.ToDecimal(0))
                    return expr3.ToString();
                else
                    return expr2.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Treats any non-zero number as true and returns 1 or 0; an argument that is not numeric
        /// sends both cases to 0.
        /// </summary>
        private static decimal OR(object expr1, object expr2)
        {
            try
            {
                bool b = false;
                bool b1 = false;

                b = (Convert.ToDecimal(expr1) != Convert.ToDecimal(0));
                b1 = (Convert.ToDecimal(expr2) != Convert.ToDecimal(0));

                if ((b | b1))
                    return 1;
                else
                    return Convert.ToDecimal(0);
            }
            catch (Exception)
            {
                return Convert.ToDecimal(0);
            }
        }

        /// <summary>
        /// Returns 1 only when both arguments are non-zero numbers; a non-numeric argument gives 0.
        /// </summary>
        private static decimal AND(object expr1, object expr2)
        {
            try
            {
                bool b = false;
                bool b1 = false;

                b = (Convert.ToDecimal(expr1) != Convert.ToDecimal(0));
                b1 = (Convert.ToDecimal(expr2) != Convert.ToDecimal(0));

                if ((b & b1))
                    return 1;
                else
                    return 0;
            }
            catch (Exception e)
            {
                return Convert.ToDecimal(0);
            }
        }

        /// <summary>
        /// Returns 1 for a numeric zero and 0 for any other number; a non-numeric argument also
        /// gives 0.
        /// </summary>
        private static decimal NOT(object expr1)
        {
            try
            {
                bool b = false;

                b = (Convert.ToDecimal(expr1) == Convert.ToDecimal(0));

                if (b )
                    return Convert.ToDecimal(1);
                else
                    return Convert.ToDecimal(0);
            }
            catch (Exception)
            {
                return Convert.ToDecimal(0);
            }
        }

        /// <summary>
        /// One delegate type per registered signature, so AddTo can hand each private method to
        /// RegisterFunction as a typed delegate.
        /// </summary>
        private delegate decimal fIF(object expr1, object expr2, object expr3);
        private delegate string fIFSTR(object expr1, object expr2, object expr3);
        private delegate decimal fAND(object expr1, object expr2);
        private delegate decimal fOR(object expr1, object expr2);
        private delegate decimal fNOT(object expr);
        private delegate decimal fVAL(object numero);
        private delegate string fSTR(object numero);
        private delegate decimal fSQR(object numero);
        private delegate decimal fABS(object numero);
        private delegate decimal fROUND(object num, object Decimales);
        private delegate decimal fRND(object numero1, object numero2);
        private delegate decimal fEXP(object num, object potencia);
        private delegate decimal fSEN(object numero);
        private delegate decimal fCOS(object numero);
        private delegate decimal fTAN(object numero);
        private delegate decimal fDIV(object numerador, object denominador);
        private delegate decimal fDIVLNG(object numerador, object denominador);
        private delegate decimal fMOD(object numero, object denominador);
        private delegate decimal fLOG(object numero, object bas);
        private delegate decimal fTRUN(object numero);
        private delegate decimal fDEC(object numero);

        private delegate decimal fSTRTONDT(object a, object b);
        private delegate string fNDTTOSTR(object a, object b);
        private delegate decimal fDATETIMEDIFF(object a, object b, object c);
        private delegate decimal fDATETIMEADD(object a, object b, object c);
        private delegate decimal fNOW();
        private delegate decimal fYEAR(object a);
        private delegate decimal fMONTH(object a);
        private delegate decimal fDAY(object a);

        /// <summary>
        /// Registers each function on the given solver under its formula name; the date helpers
        /// appear under the NDATETIME prefix, for example STRTONDT as NDATETIME.FROMSTR. TIMEADD
        /// and TIMEDIFF have no entry here.
        /// </summary>
        public static void AddTo(eSolver core)
        {
            core.RegisterFunction("IF", new fIF(BaseFunctions.IF));
            core.RegisterFunction("IFSTR", new fIFSTR(BaseFunctions.IFSTR));
            core.RegisterFunction("AND", new fAND(BaseFunctions.AND));
            core.RegisterFunction("OR", new fOR(BaseFunctions.OR));
            core.RegisterFunction("NOT", new fNOT(BaseFunctions.NOT));

            core.RegisterFunction("STR", new fSTR(BaseFunctions.STR));
            core.RegisterFunction("VAL", new fVAL(BaseFunctions.VAL));
            core.RegisterFunction("SQR", new fSQR(BaseFunctions.SQR));
            core.RegisterFunction("ABS", new fABS(BaseFunctions.ABS));
            core.RegisterFunction("ROUND", new fROUND(BaseFunctions.ROUND));
            core.RegisterFunction("RND", new fRND(BaseFunctions.RND));
            core.RegisterFunction("EXP", new fEXP(BaseFunctions.EXP));
            core.RegisterFunction("SEN", new fSEN(BaseFunctions.SEN));
            core.RegisterFunction("COS", new fCOS(BaseFunctions.COS));
            core.RegisterFunction("TAN", new fTAN(BaseFunctions.TAN));
            core.RegisterFunction("DIV", new fDIV(BaseFunctions.DIV));
            core.RegisterFunction("DIVLNG", new fDIVLNG(BaseFunctions.DIVLNG));
            core.RegisterFunction("MOD", new fMOD(BaseFunctions.MOD));
            core.RegisterFunction("LOG", new fLOG(BaseFunctions.LOG));
            core.RegisterFunction("TRUN", new fTRUN(BaseFunctions.TRUN));
            core.RegisterFunction("DEC", new fDEC(BaseFunctions.DEC));

            core.RegisterFunction("NDATETIME.FROMSTR", new fSTRTONDT(BaseFunctions.STRTONDT)); 
            core.RegisterFunction("NDATETIME.TOSTR", new fNDTTOSTR(BaseFunctions.NDTTOSTR));
            core.RegisterFunction("NDATETIME.DIFF", new fDATETIMEDIFF(BaseFunctions.DATETIMEDIFF));
            core.RegisterFunction("NDATETIME.ADD", new fDATETIMEADD(BaseFunctions.DATETIMEADD));
            core.RegisterFunction("NDATETIME.NOW", new fNOW(BaseFunctions.NOW));
            core.RegisterFunction("NDATETIME.YEAR", new fYEAR(BaseFunctions.YEAR));
            core.RegisterFunction("NDATETIME.MONTH", new fMONTH(BaseFunctions.MONTH));
            core.RegisterFunction("NDATETIME.DAY", new fDAY(BaseFunctions.DAY));
        }
    }
}
