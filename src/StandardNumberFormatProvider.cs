/*
 * Formats a double into a caller-owned char buffer using the letters of .NET standard numeric
 * format strings (C, D, E, F, G, N, P, R, X), one character at a time. ToDistinctCharArray clears
 * the static list preStore and reads the precision. It then calls one formatter, which appends the
 * sign, digits and separators to preStore, and WriteToCharArray copies the list into the buffer.
 * Digits are cut out with powers of ten or sixteen and turned into characters by ToCharaterLiteral
 * and ToHexLiteral, which wrap any int to its last digit. Every call shares preStore, so calls
 * must not run at the same time.
 */
using System.Collections.Generic;
using UnityEngine;

public static class StandardNumberFormatProvider
{
    /// <summary>
    /// FormatCurrency writes this before the digits. A space means no prefix is written, and the
    /// postfix below works the same way.
    /// </summary>
    public static char CurrencyPrefix = '$';
    public static char CurrencyPostfix = ' ';

    private static List<char> preStore = new List<char>();

    /// <summary>
    /// Only the format letter and up to two following digits count. Returns true when the buffer
    /// had to be reallocated.
    /// </summary>
    public static bool ToDistinctCharArray(double value, string format, ref char[] charArray)
    {
        // Clearing first drops the previous call's characters, which would otherwise be copied
        // into the buffer again.
        preStore.Clear();
        // A null or empty format writes no characters, so the buffer is filled with '\0'. It is
        // only allocated, at length zero, when it was null.
        if (string.IsNullOrEmpty(format)) return WriteToCharArray(ref charArray);
        char formatLiteral = format[0];
        int precision = -1;

        // Only format[1] and format[2] are read, and non-digits among them are skipped. "F12"
        // gives 1, then 1*10+2 = 12, and "F123" stops at 12. Mathf.Max turns the starting -1 into
        // 0 before the first digit is added. If there is no digit, precision stays -1 and each
        // formatter uses its own default.
        int limit = Mathf.Min(format.Length, 3);
        for (int i = 1; i < limit; i++)
        {
            int digit;
            if (TryParseInt(format[i], out digit))
                precision = Mathf.Max(0, precision) * 10 + digit;
        }

        switch (formatLiteral)
        {
            case 'C':
            case 'c':
                FormatCurrency(value, precision);
                break;

            case 'D':
            case 'd':
                // D and X cast the double to long, which truncates toward zero, so 3.9 prints as
                // 3.
                FormatDecimal((long)value, precision);
                break;

            case 'E':
            case 'e':
                FormatScientific(formatLiteral, value, precision, 3);
                break;

            case 'F':
            case 'f':
                FormatFixed(value, precision);
                break;

            case 'G':
            case 'g':
                FormatGeneral(formatLiteral, value, precision);
                break;

            case 'N':
            case 'n':
                FormatNumber(value, precision);
                break;

            case 'P':
            case 'p':
                FormatPercent(value, precision);
                break;

            case 'R':
            case 'r':
                FormatRoundTrip(value);
                break;

            case 'X':
            case 'x':
                FormatHex(formatLiteral, (long)value, precision);
                break;

            // An unknown letter writes nothing, which gives the same all-'\0' buffer as an empty
            // format.
            default: return WriteToCharArray(ref charArray);
        }
        return WriteToCharArray(ref charArray);
    }

    private static bool FormatCurrency(double value, int precision)
    {
        if (value < 0)
            preStore.Add('-');
        value = System.Math.Abs(value);

        if (CurrencyPrefix != ' ')
            preStore.Add(CurrencyPrefix);

        // The default is two decimals. Rounding is done on the scaled whole number, with midpoints
        // going away from zero: 0.125 becomes 12.5, then 13, and prints as 0.13.
        int decimals = precision < 0 ? 2 : precision;
        double scaled = System.Math.Round(value * System.Math.Pow(10, decimals), System.MidpointRounding.AwayFromZero);
        value = scaled / System.Math.Pow(10, decimals);
        // The magnitude is taken after rounding so that a carry adds a digit: 999.999 rounds to
        // 1000 and gets maxMagnitude 3. Values below 1 still print one integer digit, 0.
        int maxMagnitude = value < 1 ? 0 : (int)System.Math.Log10(value);
        for (int i = (precision < 0 ? 2 : precision), m = maxMagnitude; m >= -i; m--)
        {
            // Each place m is read from the rounded whole number. For 1234.5 with two decimals,
            // scaled is 123450, and m = 3 gives 123450 / 10^5 = 1.2345, which truncates to 1.
            double parsedDigit = (scaled / System.Math.Pow(10, m + i)) % 10;
            if (m < 0 && parsedDigit < double.Epsilon && precision < m) break;

            preStore.Add(ToCharaterLiteral((int)parsedDigit));
            // A comma follows the digits at places 3, 6, 9 and so on. A '.' follows the units
            // digit only when there are decimals, so 1234.5 becomes 1,234.50.
            if ((m > 1 && ((m + 1) % 3) == 1) || (m == 0 && i > 0))
                preStore.Add(m == 0 ? '.' : ',');
        }
        if (CurrencyPostfix != ' ')
            preStore.Add(CurrencyPostfix);

        return true;
    }

    /// <summary>
    /// Pads with leading zeros to at least precision digits. 42 with "D5" starts at place 4 and
    /// writes 00042; with no precision it starts at place 1 and writes 42.
    /// </summary>
    private static bool FormatDecimal(long value, int precision)
    {
        if (value < 0)
            preStore.Add('-');
        value = System.Math.Abs(value);

        int maxMagnitude = value == 0 ? 0 : (int)System.Math.Log10(value);
        for (int p = Mathf.Max(precision - 1, maxMagnitude); p >= 0; p--)
        {
            // The cast truncates value / 10^p, and ToCharaterLiteral keeps only the last digit, so
            // 42 at p = 1 gives 4.
            long parsedDigit = (long)(value * System.Math.Pow(10, -p));
            // Zero digits above the requested width are skipped. Place 0 is always written, so 0
            // prints as 0.
            if (p > 0 && parsedDigit == 0 && precision < p) continue;

            preStore.Add(ToCharaterLiteral((int)parsedDigit));
        }
        return true;
    }
    /// <summary>
    /// Writes one leading digit, a point, p more digits (six by default), the exponent letter, a
    /// sign and exponentDigits exponent digits. 12345 gives 1.234500E+004. Each digit is cut from
    /// the value, not rounded.
    /// </summary>
    private static bool FormatScientific(char exponent, double value, int precision, int exponentDigits)
    {
        if (value < 0)
            preStore.Add('-');
        value = System.Math.Abs(value);

        int exp = value == 0 ? 0 : (int)System.Math.Log10(value);
        int p = precision < 0 ? 6 : precision;
        int first = (int)(value * System.Math.Pow(10, -exp));
        preStore.Add(ToCharaterLiteral(first));

        if (p > 0)
        {
            preStore.Add('.');
            for (int i = 1; i <= p; i++)
            {
                // Scales the value so that fraction digit i lands in the units place. For 12345, i
                // = 1 gives 12.345 % 10, which truncates to 2.
                double parsedDigit = (value * System.Math.Pow(10, i - exp)) % 10;
                preStore.Add(ToCharaterLiteral((int)parsedDigit));
            }
        }
        // The exponent parameter holds the format letter, so its case decides between 'E' and 'e'.
        preStore.Add(exponent);
        preStore.Add(exp < 0 ? '-' : '+');

        int abs_exp = System.Math.Abs(exp);
        // Writes the exponent zero-padded to exponentDigits digits, most significant first: 4 with
        // three digits gives 004.
        for (int i = exponentDigits - 1; i >= 0; i--)
        {
            var parsedDigit = (int)(abs_exp * System.Math.Pow(10, -i));
            preStore.Add(ToCharaterLiteral(parsedDigit));
        }
        return true;
    }
    private static bool FormatFixed(double value, int precision)
    {
        if (value < 0)
            preStore.Add('-');
        value = System.Math.Abs(value);

        int decimals = precision < 0 ? 2 : precision;
        double scaled = System.Math.Round(value * System.Math.Pow(10, decimals), System.MidpointRounding.AwayFromZero);
        value = scaled / System.Math.Pow(10, decimals);
        int maxMagnitude = value < 1 ? 0 : (int)System.Math.Log10(value);
        for (int i = (precision < 0 ? 2 : precision), m = maxMagnitude; m >= -i; m--)
        {
            double parsedDigit = (scaled / System.Math.Pow(10, m + i)) % 10;
            if (m < 0 && parsedDigit < double.Epsilon && precision < m) break;

            preStore.Add(ToCharaterLiteral((int)parsedDigit));
            if (m == 0 && i > 0) preStore.Add('.');
        }
        return true;
    }
    /// <summary>
    /// Uses fixed form when the decimal exponent is below the precision (default 15) and above -5,
    /// and scientific form otherwise. 123456 has exponent 5 and prints fixed; 0.00001234 has
    /// exponent -5 and prints scientific. For zero, infinity and NaN the loop ends at once with
    /// exponent 0.
    /// </summary>
    private static bool FormatGeneral(char format, double value, int precision)
    {
        double s = System.Math.Abs(value);
        int exponent = 0;
        int maxPrecision = precision < 1 ? 15 : precision;
        // Counts the decimal exponent by shifting the value by tens until it lies between 1 and
        // 10; the exponent decides between fixed and scientific form.
        while ((s >= 10 && !double.IsInfinity(s)) || (s > double.Epsilon && s < 1))
        {
            exponent += s >= 10 ? 1 : -1;
            s = s >= 10 ? s / 10 : s * 10;
        }
        bool isFiXed = maxPrecision > exponent && exponent > -5;
        // Rounding happens before the branch so both forms see the rounded value. With no
        // precision, FormatFixed then applies its own two-decimal default.
        if (precision > 0) value = System.Math.Round(value, precision);
        if (isFiXed)
        {
            return FormatFixed(value, precision);
        }
        format = format == 'G' ? 'E' : 'e';
        // Scientific form gets precision - 1 fraction digits, so the significant digits add up to
        // the precision. A precision of -1 lets FormatScientific use six, and 0 gives no fraction.
        return FormatScientific(format, value, precision > 0 ? precision - 1 : precision, 2);
    }
    /// <summary>
    /// Works like FormatFixed but puts ',' after places 3, 6, 9 and so on: 1234567.891 prints as
    /// 1,234,567.89.
    /// </summary>
    private static bool FormatNumber(double value, int precision)
    {
        if (value < 0) preStore.Add('-');
        value = System.Math.Abs(value);
        int p = precision < 0 ? 2 : precision;

        double scaled = System.Math.Round(value * System.Math.Pow(10, p), System.MidpointRounding.AwayFromZero);
        value = scaled / System.Math.Pow(10, p);
        int maxMagnitude = value < 1 ? 0 : (int)System.Math.Log10(value);

        for (int i = maxMagnitude; i >= -p; i--)
        {
            double parsedDigit = (scaled / System.Math.Pow(10, i + p)) % 10;
            preStore.Add(ToCharaterLiteral((int)parsedDigit));

            // C# keeps the sign of i in the remainder, so fraction places -3 and -6 also match
            // here. The i > 0 and i == 0 checks keep separators out of the decimals.
            if (i % 3 == 0)
            {
                if (i > 0) preStore.Add(',');
                else if (i == 0 && p > 0) preStore.Add('.');
            }
        }
        return true;
    }
    /// <summary>
    /// Multiplies by 100 before rounding, then prints like FormatFixed and adds '%'. 0.1234 with
    /// "P1" becomes 12.34, scales to 123 and prints as 12.3%.
    /// </summary>
    private static bool FormatPercent(double value, int precision)
    {
        if (precision < 0) precision = 2;

        if (value < 0) preStore.Add('-');
        value = System.Math.Abs(value * 100.0);

        double scaled = System.Math.Round(value * System.Math.Pow(10, precision), System.MidpointRounding.AwayFromZero);
        value = scaled / System.Math.Pow(10, precision);
        int maxMagnitude = value < 1 ? 0 : (int)System.Math.Log10(value);
        for (int i = maxMagnitude; i >= -precision; i--)
        {
            double parsedDigit = (scaled / System.Math.Pow(10, i + precision)) % 10;
            preStore.Add(ToCharaterLiteral((int)parsedDigit));
            if (i == 0 && precision > 0) preStore.Add('.');
        }
        preStore.Add('%');

        return true;
    }
    private static bool FormatRoundTrip(double value)
    {
        if (value < 0) preStore.Add('-');
        value = System.Math.Abs(value);

        // Round-trip writes up to fifteen significant digits, read from one whole number so float
        // residue cannot change them; trailing fraction zeros are left out.
        int maxMagnitude = value < 1 ? 0 : (int)System.Math.Log10(value);
        // lastMagnitude is the lowest decimal place kept: 14 places below the leading digit, but
        // never above the units place. 0.1 gives -15 and 12345 gives -10.
        int lastMagnitude = value == 0 ? 0 : Mathf.Min((int)System.Math.Floor(System.Math.Log10(value)) - 14, 0);
        double digits = System.Math.Round(value * System.Math.Pow(10, -lastMagnitude));
        // Trailing zeros are stripped only up to the units place. 0.1 is read as 10^14 and shrinks
        // to digits 1 with lastMagnitude -1, which prints 0.1. 12345 shrinks to 12345 with
        // lastMagnitude 0, so no point is written.
        while (lastMagnitude < 0 && digits % 10 == 0) { digits /= 10; lastMagnitude++; }
        for (int m = maxMagnitude; m >= lastMagnitude; m--)
        {
            preStore.Add(ToCharaterLiteral((int)(System.Math.Floor(digits / System.Math.Pow(10, m - lastMagnitude)) % 10)));
            if (m == 0 && lastMagnitude < 0)
                preStore.Add('.');
        }

        return true;
    }
    /// <summary>
    /// For negative values, writes the two's complement over whole bytes. boxes counts hex digits,
    /// two for each byte of the magnitude, and 16^boxes is added to the value. -1 gives boxes 2 and
    /// 255, which prints FF; -300 gives boxes 4 and 65236, which prints FED4.
    /// </summary>
    private static bool FormatHex(char exponent, long value, int precision)
    {
        int boxes = 0;
        if (value < 0)
        {
            boxes = (int)System.Math.Floor(System.Math.Log(System.Math.Abs(value), 256)) * 2 + 2;
            value = (long)System.Math.Pow(16, boxes) + value;
        }

        // Starting at place 15 visits all 16 hex digits of a long. Leading zeros are skipped
        // unless p is below the precision, so 255 with "X4" prints 00FF.
        for (int p = Mathf.Max(precision, Mathf.Max(boxes, 15)); p >= 0; p--)
        {
            long parsedDigit = (long)(value * System.Math.Pow(16, -p));
            if (p > 0 && parsedDigit == 0 && precision <= p) continue;

            preStore.Add(ToHexLiteral((int)parsedDigit, char.IsUpper(exponent)));
        }
        return true;
    }

    public static bool TryParseInt(char digit, out int value)
    {
        switch (digit)
        {
            case '0': value = 0; return true;
            case '1': value = 1; return true;
            case '2': value = 2; return true;
            case '3': value = 3; return true;
            case '4': value = 4; return true;
            case '5': value = 5; return true;
            case '6': value = 6; return true;
            case '7': value = 7; return true;
            case '8': value = 8; return true;
            case '9': value = 9; return true;

            default:
                value = 0;
                return false;
        }
    }
    /// <summary>
    /// Applies a floored modulus first, so callers can pass quotients that are not reduced: 12
    /// gives '2' and -3 gives '7'.
    /// </summary>
    public static char ToCharaterLiteral(int value)
    {
        value = Modulus(value, 10);
        switch (value)
        {
            case 1: return '1';
            case 2: return '2';
            case 3: return '3';
            case 4: return '4';
            case 5: return '5';
            case 6: return '6';
            case 7: return '7';
            case 8: return '8';
            case 9: return '9';
            case 0:
            default:
                return '0';
        }
    }
    private static char ToHexLiteral(int value, bool uppercase = false)
    {
        value = Modulus(value, 16);
        switch (value)
        {
            case 1: return '1';
            case 2: return '2';
            case 3: return '3';
            case 4: return '4';
            case 5: return '5';
            case 6: return '6';
            case 7: return '7';
            case 8: return '8';
            case 9: return '9';
            case 10: return uppercase ? 'A' : 'a';
            case 11: return uppercase ? 'B' : 'b';
            case 12: return uppercase ? 'C' : 'c';
            case 13: return uppercase ? 'D' : 'd';
            case 14: return uppercase ? 'E' : 'e';
            case 15: return uppercase ? 'F' : 'f';
            case 0:
            default:
                return '0';
        }
    }

    /// <summary>
    /// Allocates a new array of exactly the content length only when the buffer is null or too
    /// short, and returns true only then. A longer buffer keeps its size, and every slot after the
    /// content is set to '\0': "12.50" in an 8-slot buffer ends with three '\0'.
    /// </summary>
    private static bool WriteToCharArray(ref char[] charArray)
    {
        int length = preStore.Count;
        bool hasBeenExpanded = false;
        if (charArray == null || charArray.Length < length)
        {
            charArray = new char[length];
            hasBeenExpanded = true;
        }
        int limit = charArray.Length;
        for (int i = 0; i < limit; i++)
        {
            charArray[i] = i < length ? preStore[i] : '\0';
        }
        return hasBeenExpanded;
    }

    /// <summary>
    /// Floored modulus, so the result takes the sign of modulus: Modulus(-3, 10) = -3 - 10 *
    /// Floor(-0.3) = 7. A modulus of 0 returns the input unchanged.
    /// </summary>
    private static int Modulus(int baseNumber, int modulus)
    {
        return modulus == 0 ? baseNumber : baseNumber - modulus * (int)Mathf.Floor((float)baseNumber / modulus);
    }
}
