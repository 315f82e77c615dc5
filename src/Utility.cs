/*
 * Regex checks that return false for null or whitespace-only input, and otherwise report whether
 * the pattern matches anywhere in the string.
 */
using System.Text.RegularExpressions;

public class Utility {
    public Utility() {
    }

    public static bool CheckIsUrlFormat(string strValue) {
        return CheckIsFormat(@"(http://)?([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?", strValue);
    }

    public static bool CheckIsFormat(string strRegex, string strValue) {
        if (strValue != null && strValue.Trim() != string.Empty) {
            Regex r = new Regex(strRegex);
            return r.IsMatch(strValue);
        }
        return false;
    }
}
