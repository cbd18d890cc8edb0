/*
 * Division that gives 0 instead of throwing when the denominator is zero, and a conversion of
 * blank or whitespace-only strings to null.
 */
namespace Draveza.ClassLib
{
    public static class Extensions
    {
        public static decimal SafeDivision(this decimal Numerator, decimal Denominator)
        {
            return Denominator == 0 ? 0 : Numerator / Denominator;
        }

        public static string CheckNullable(this string Value)
        {
            return string.IsNullOrWhiteSpace(Value) ? null : Value;
        }
    }
}
