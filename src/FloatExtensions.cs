/// <summary>
/// Sign helper that counts zero as positive, plus a check that rejects NaN and infinities.
/// </summary>
public static class FloatExtensions
{
    public static float GetSign(this float val)
    {
        return (val >= 0) ? 1 : -1;
    }

    public static bool IsNumb(this float val)
    {
        return !(float.IsInfinity(val) || float.IsNaN(val));
    }
}
