/*
 * Formats a DateTime, a TimeSpan or a count of seconds into a caller-supplied char array, using a
 * pattern language that looks like custom date format strings, without building a string. Each
 * overload walks the format and groups each run of the same letter into one token. Quoted text and
 * unrecognised runs are copied through as literal text. Recognised tokens go to per-field helpers
 * that append digits to the shared static preStore list, and WriteToCharArray then copies preStore
 * into the caller's array. preStore is cleared at the start of every call and read at its end, so
 * calls must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DateTimeFormatProvider
{
    #region Constants
    /// <summary>
    /// Reciprocal factors, so the seconds overload converts with a multiply; e.g. 7200 *
    /// secsToHours = 2.
    /// </summary>
    private const double secsToMinutes = 1.0 / 60.0;
    private const double secsToHours = 1.0 / (60.0 * 60.0);
    private const double secsToDays = 1.0 / (24.0 * 60.0 * 60.0);
    #endregion

    /// <summary>
    /// Output buffer shared by every call; helpers append to it in format order and
    /// WriteToCharArray copies it out.
    /// </summary>
    private static List<char> preStore = new List<char>();

    /// <summary>
    /// Returns true only when charArray was replaced by a new, larger array. The run length of each
    /// token decides its padding. A run a helper rejects, such as ddd or hhh, is copied as literal
    /// text.
    /// </summary>
    public static bool ToDistinctCharArray(DateTime dateTime, string format, ref char[] charArray)
    {
        preStore.Clear();
        int tokenLength = 0;
        // i advances by the length of the token just handled, so each run or quoted section is
        // consumed exactly once.
        for (int i = 0; i < format.Length; i += tokenLength)
        {
            char token = format[i];
            if (token == '\'')
            {
                // HandleStringLiteral appends the quoted text and returns its length. Adding 2
                // here, plus tokenLength in the loop step, skips both quotes; e.g. 'at' at i=0
                // moves i to 4. An unclosed quote copies to the end of the format.
                tokenLength = HandleStringLiteral(format, i + 1);
                i += 2;
                continue;
            }

            tokenLength = 1;
            // Counts how often the token repeats, so HH becomes one token of length 2.
            for (int x = i + 1; x < format.Length; x++)
            {
                if (token != format[x])
                    break;

                tokenLength++;
            }
            // Each helper returns true when it wrote the field, and continue then skips the
            // literal copy below; false falls through to that copy.
            switch (token)
            {
                case 'd':
                    if (FormatDays(dateTime.Day, tokenLength, false))
                        continue;
                    break;
                case 'f':
                    if (FormatMilliseconds(dateTime.Millisecond, tokenLength, false))
                        continue;
                    break;
                case 'F':
                    if (FormatMilliseconds(dateTime.Millisecond, tokenLength, true))
                        continue;
                    break;
                case 'h':
                    if (FormatHours(dateTime.Hour, tokenLength, 12))
                        continue;
                    break;
                case 'H':
                    if (FormatHours(dateTime.Hour, tokenLength, 24))
                        continue;
                    break;
                case 'm':
                    if (FormatMinutes(dateTime.Minute, tokenLength))
                        continue;
                    break;
                case 'M':
                    if (FormatMonths(dateTime.Month, tokenLength))
                        continue;
                    break;
                case 's':
                    if (FormatSeconds(dateTime.Second, tokenLength))
                        continue;
                    break;
                case 't':
                    // The run length is ignored here, so t and tt both write a single AM or PM.
                    if (FormatAnteMeridiem(dateTime.Hour))
                        continue;
                    break;
                case 'y':
                    if (FormatYears(dateTime.Year, tokenLength))
                        continue;
                    break;
            }

            // Reached for characters with no case and for runs a helper rejected; the run is
            // copied unchanged, e.g. ':' or ddd.
            AddRange(format, i, tokenLength);

        }




        return WriteToCharArray(ref charArray);
    }
    /// <summary>
    /// Same walk as the DateTime overload, but d pads TotalDays to the run length (up to 4 digits)
    /// instead of writing the day of the month. h, t, M and y have no case here, so they are copied
    /// literally.
    /// </summary>
    public static bool ToDistinctCharArray(TimeSpan timespan, string format, ref char[] charArray)
    {
        preStore.Clear();
        int tokenLength = 0;
        for (int i = 0; i < format.Length; i += tokenLength)
        {
            char token = format[i];
            if (token == '\'')
            {
                tokenLength = HandleStringLiteral(format, i + 1);
                i += 2;
                continue;
            }

            tokenLength = 1;
            for (int x = i + 1; x < format.Length; x++)
            {
                if (token != format[x])
                    break;

                tokenLength++;
            }

            switch (token)
            {
                case 'd':
                    // The cast truncates toward zero, so 1.9 days counts as 1.
                    if (FormatDays((int)timespan.TotalDays, tokenLength, true))
                        continue;
                    break;
                case 'f':
                    if (FormatMilliseconds(timespan.Milliseconds, tokenLength, false))
                        continue;
                    break;
                case 'F':
                    if (FormatMilliseconds(timespan.Milliseconds, tokenLength, true))
                        continue;
                    break;
                case 'H':
                    if (FormatHours(timespan.Hours, tokenLength, 24))
                        continue;
                    break;
                case 'm':
                    if (FormatMinutes(timespan.Minutes, tokenLength))
                        continue;
                    break;
                case 's':
                    if (FormatSeconds(timespan.Seconds, tokenLength))
                        continue;
                    break;
            }

            AddRange(format, i, tokenLength);
        }
        return WriteToCharArray(ref charArray);
    }
    /// <summary>
    /// Treats seconds as a duration. d, h/H and m come from total days, hours and minutes; hours
    /// and minutes are then wrapped by their helpers, s is wrapped to 0-59, and f/F read the
    /// fractional part. E.g. 3725.5 with HH:mm:ss.ff gives 01:02:05.50. M and y are copied
    /// literally.
    /// </summary>
    public static bool ToDistinctCharArray(double seconds, string format, ref char[] charArray)
    {
        preStore.Clear();
        int tokenLength = 0;
        for (int i = 0; i < format.Length; i += tokenLength)
        {
            char token = format[i];
            if (token == '\'')
            {
                tokenLength = HandleStringLiteral(format, i + 1);
                i += 2;
                continue;
            }

            tokenLength = 1;
            for (int x = i + 1; x < format.Length; x++)
            {
                if (token != format[x])
                    break;

                tokenLength++;
            }

            switch (token)
            {
                case 'd':
                    if (FormatDays((int)(seconds * secsToDays), tokenLength, true))
                        continue;
                    break;
                case 'f':
                    if (FormatMilliseconds(Modulus(seconds, 1), tokenLength, false))
                        continue;
                    break;
                case 'F':
                    if (FormatMilliseconds(Modulus(seconds, 1), tokenLength, true))
                        continue;
                    break;
                case 'h':
                    if (FormatHours((int)(seconds * secsToHours), tokenLength, 12))
                        continue;
                    break;
                case 'H':
                    if (FormatHours((int)(seconds * secsToHours), tokenLength, 24))
                        continue;
                    break;
                case 'm':
                    if (FormatMinutes((int)(seconds * secsToMinutes), tokenLength))
                        continue;
                    break;
                case 's':
                    if (FormatSeconds((int)(seconds), tokenLength))
                        continue;
                    break;
                case 't':
                    if (FormatAnteMeridiem((int)(seconds * (secsToHours))))
                        continue;
                    break;
            }
            AddRange(format, i, tokenLength);
        }

        return WriteToCharArray(ref charArray);
    }

    /// <summary>
    /// Scans from just after an opening quote to the next quote or the end of the format. It
    /// appends that text to preStore and returns its length, which excludes both quotes; '' yields
    /// 0.
    /// </summary>
    private static int HandleStringLiteral(string format, int startIndex)
    {
        int tokenLength = 0;
        for (int x = startIndex; x < format.Length; x++)
        {
            if (format[x] == '\'')
                break;

            tokenLength++;
        }
        AddRange(format, startIndex, tokenLength);

        return tokenLength;
    }

    /// <summary>
    /// With showTotalDays, writes every significant digit of days and left-pads with zeros to the
    /// run length, capped at 4; e.g. 5 with dd gives 05 and 123 with d gives 123. Otherwise d gives
    /// one or two digits without a leading zero and dd gives two. Longer runs return false, so the
    /// caller copies them literally.
    /// </summary>
    private static bool FormatDays(int days, int count, bool showTotalDays)
    {
        if (showTotalDays)
        {
            // Math.Max keeps Log10 defined when days is 0, which then counts as one digit.
            int exponentForDays = (int)Math.Log10(Math.Max(days, 1));
            count = Math.Min(count, 4);
            exponentForDays = Math.Max(exponentForDays, count - 1);
            for (int i = 0; i <= exponentForDays; i++)
            {
                int divisor = (int)Math.Pow(10, exponentForDays - i);
                if (divisor < 1)
                    break;
                int digit = days / divisor;

                preStore.Add(ToCharaterLiteral(digit));
                days -= divisor * digit;
            }
            return true;
        }
        switch (count)
        {
            case 1:
                int digit = days / 10;
                if (digit > 0)
                    preStore.Add(ToCharaterLiteral(digit));

                preStore.Add(ToCharaterLiteral(Modulus(days, 10)));
                return true;
            case 2:
                preStore.Add(ToCharaterLiteral(days / 10));
                preStore.Add(ToCharaterLiteral(Modulus(days, 10)));
                return true;
        }
        return false;
    }
    /// <summary>
    /// Writes count digits of a 0-999 value from the hundreds place rightward. Digits past the
    /// third are always 0, since the divisor truncates to 0; e.g. 45 with fff gives 045 and with
    /// ffff gives 0450. With truncate, writing stops once the remaining value is below 1, so 450
    /// with FFF gives 45 and 0 gives nothing.
    /// </summary>
    private static bool FormatMilliseconds(int milliseconds, int count, bool truncate)
    {
        int exponentForSeconds = 2;
        count = Math.Min(count, 7);
        for (int i = 0; i < count; i++)
        {
            int divisor = (int)Math.Pow(10, exponentForSeconds - i);
            int digit = divisor < 1 ? 0 : milliseconds / divisor;
            if (truncate && milliseconds < 1)
                break;

            preStore.Add(ToCharaterLiteral(digit));
            milliseconds -= divisor * digit;
        }
        return true;
    }
    /// <summary>
    /// Takes a fraction in [0, 1). Each step shifts it one decimal place left and writes the
    /// integer part, which ToCharaterLiteral reduces mod 10 to its last digit; e.g. 0.25 with fff
    /// gives 2, 5, 0. With truncate, a zero fraction writes no digits.
    /// </summary>
    private static bool FormatMilliseconds(double milliseconds, int count, bool truncate)
    {
        count = Math.Min(count, 7);
        for (int i = 0; i < count; i++)
        {
            if (truncate && milliseconds < double.Epsilon)
                break;

            milliseconds *= 10;

            int digit = (int)(milliseconds);
            preStore.Add(ToCharaterLiteral(digit));
        }
        return true;
    }
    /// <summary>
    /// Wraps hours into 0..modulus-1 when modulus is positive, then maps 0 to 12 for the 12-hour
    /// clock; e.g. 13 with h gives 1 and 0 with hh gives 12. A run of one has no leading zero, a
    /// run of two gives two digits, and longer runs return false.
    /// </summary>
    private static bool FormatHours(int hours, int count, int modulus)
    {
        if (modulus > 0)
            hours = Modulus(hours, modulus);
        if (modulus == 12 && hours == 0)
            hours = 12;

        switch (count)
        {
            case 1:
                int digit = hours / 10;
                if (digit > 0)
                    preStore.Add(ToCharaterLiteral(digit));

                preStore.Add(ToCharaterLiteral(Modulus(hours, 10)));
                return true;
            case 2:
                preStore.Add(ToCharaterLiteral(hours / 10));
                preStore.Add(ToCharaterLiteral(Modulus(hours, 10)));
                return true;
        }
        return false;
    }
    /// <summary>
    /// Wrapping to 0-59 lets the seconds overload pass total minutes; e.g. 62 with mm gives 02.
    /// Runs longer than two return false.
    /// </summary>
    private static bool FormatMinutes(int minutes, int count)
    {
        minutes = Modulus(minutes, 60);
        switch (count)
        {
            case 1:
                int digit = minutes / 10;
                if (digit > 0)
                    preStore.Add(ToCharaterLiteral(digit));

                preStore.Add(ToCharaterLiteral(Modulus(minutes, 10)));
                return true;
            case 2:
                preStore.Add(ToCharaterLiteral(minutes / 10));
                preStore.Add(ToCharaterLiteral(Modulus(minutes, 10)));
                return true;
        }
        return false;
    }
    /// <summary>
    /// Like FormatMinutes, except that runs of three or more fall to default and write two digits.
    /// This always returns true, so s runs are never copied literally.
    /// </summary>
    private static bool FormatSeconds(int seconds, int count)
    {
        seconds = Modulus(seconds, 60);
        switch (count)
        {
            case 1:
                int digit = seconds / 10;
                if (digit > 0)
                    preStore.Add(ToCharaterLiteral(digit));

                preStore.Add(ToCharaterLiteral(Modulus(seconds, 10)));
                return true;
            case 2:
            default:
                preStore.Add(ToCharaterLiteral(seconds / 10));
                preStore.Add(ToCharaterLiteral(Modulus(seconds, 10)));
                return true;
        }
    }

    /// <summary>
    /// Writes AM when hours mod 24 is below 12, else PM; the wrap lets the seconds overload pass
    /// total hours, e.g. 30 hours gives AM.
    /// </summary>
    private static bool FormatAnteMeridiem(int hours)
    {
        var am = Modulus(hours, 24) < 12;
        preStore.Add(am ? 'A' : 'P');
        preStore.Add('M');


        return true;

    }
    private static bool FormatMonths(int months, int count)
    {
        // Maps any month into 1-12 by a floored modulus; e.g. 13 becomes 1 and 0 becomes 12.
        months = Modulus(months - 1, 12) + 1;
        switch (count)
        {
            case 1:
                int digit = months / 10;
                if (digit > 0)
                    preStore.Add(ToCharaterLiteral(digit));

                preStore.Add(ToCharaterLiteral(Modulus(months, 10)));
                return true;
            case 2:
                preStore.Add(ToCharaterLiteral(months / 10));
                preStore.Add(ToCharaterLiteral(Modulus(months, 10)));
                return true;
        }
        return false;
    }

    /// <summary>
    /// Runs of two to five write that many trailing digits of the year, falling through from the
    /// highest place; e.g. 345 with yyyy gives 0345. Runs longer than five act like five. A single
    /// y writes the last two digits without a leading zero; e.g. 345 gives 45 and 305 gives 5.
    /// </summary>
    private static bool FormatYears(int years, int count)
    {
        switch (count)
        {
            case 5:
            default:
                preStore.Add(ToCharaterLiteral(Modulus(years, 100000) / 10000));
                goto case 4;
            case 4:
                preStore.Add(ToCharaterLiteral(Modulus(years, 10000) / 1000));
                goto case 3;
            case 3:
                preStore.Add(ToCharaterLiteral(Modulus(years, 1000) / 100));
                goto case 2;
            case 2:
                preStore.Add(ToCharaterLiteral(Modulus(years, 100) / 10));
                preStore.Add(ToCharaterLiteral(Modulus(years, 10)));
                return true;
            case 1:
                years = Modulus(years, 100);
                int digit = years / 10;
                if (digit > 0)
                    preStore.Add(ToCharaterLiteral(digit));

                preStore.Add(ToCharaterLiteral(Modulus(years, 10)));
                return true;
        }
    }

    /// <summary>
    /// Maps any int to a digit character by a floored modulus of 10, so callers may pass values
    /// above 9 or below 0; e.g. 25 gives '5' and -3 gives '7'.
    /// </summary>
    private static char ToCharaterLiteral(int value)
    {
        value = Modulus(value, 10);
        switch (value)
        {
            case 1:
                return '1';
            case 2:
                return '2';
            case 3:
                return '3';
            case 4:
                return '4';
            case 5:
                return '5';
            case 6:
                return '6';
            case 7:
                return '7';
            case 8:
                return '8';
            case 9:
                return '9';
            default:
            case 0:
                return '0';
        }
    }

    /// <summary>
    /// Appends count characters from startIndex, clamped so the copy stops at the end of
    /// baseString.
    /// </summary>
    private static void AddRange(string baseString, int startIndex, int count)
    {
        count = Math.Min(count, baseString.Length - startIndex);
        for (int i = 0; i < count; i++)
        {
            preStore.Add(baseString[startIndex + i]);
        }
    }

    /// <summary>
    /// Reallocates only when charArray is null or shorter than the output, then fills every slot.
    /// Slots past the output get '\0', so a reused array keeps no characters from an earlier,
    /// longer result. Returns whether a new array was made.
    /// </summary>
    private static bool WriteToCharArray(ref char[] charArray)
    {
        var preLength = preStore.Count;
        var flag = false;
        if (charArray == null || charArray.Length < preLength)
        {
            charArray = new char[preLength];
            flag = true;
        }

        int baseLength = charArray.Length;
        for (int i = 0; i < baseLength; i++)
        {
            charArray[i] = (i < preLength) ? preStore[i] : '\0';
        }



        return flag;
    }

    /// <summary>
    /// Floored modulus in decimal arithmetic, so the result takes the sign of modulus; e.g. -0.25
    /// mod 1 is 0.75 and 3725.5 mod 1 is 0.5. A modulus within double.Epsilon of zero returns
    /// baseNumber unchanged. NaN, infinities and values outside the decimal range throw
    /// OverflowException at the casts.
    /// </summary>
    private static double Modulus(double baseNumber, double modulus)
    {
        double result = baseNumber;
        if (Math.Abs(modulus) > double.Epsilon)
        {
            decimal quotient = Math.Floor((decimal)baseNumber / (decimal)modulus);
            result = (double)((decimal)baseNumber - (decimal)modulus * quotient);
        }
        return result;
    }
    /// <summary>
    /// Integer floored modulus through float division, e.g. -1 mod 12 is 11; a modulus of 0 returns
    /// baseNumber.
    /// </summary>
    private static int Modulus(int baseNumber, int modulus) => modulus == 0 ? baseNumber : baseNumber - modulus * (int)Mathf.Floor(baseNumber / (float)modulus);
}
