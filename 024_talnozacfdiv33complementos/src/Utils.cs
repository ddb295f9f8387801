/*
 * Provides a new uppercase GUID string on each read, and truncation of decimals.
 */
using System;

namespace talnoza.cfdi.v33.complementos{
internal static class Utils  {
public static string IdUnico { get{ return System.Guid.NewGuid().ToString("N").ToUpper();}}
static public decimal TruncateDecimal(decimal Value, int Precision ) {
decimal stepper = (decimal)System.Math.Pow(10.0, (double)Precision);
// For example, 12.3456 at precision 2 becomes 1234.56, which truncates to 1234 and then divides
// back to 12.34.
decimal tmp = System.Math.Truncate(stepper * Value);
        return tmp / stepper;
}}}
