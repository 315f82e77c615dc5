namespace CandyCatch
{
    /// <summary>
    /// The kinds of falling candy: good ones score, combo ones multiply, bad ones count towards losing.
    /// </summary>
    public enum CandyType
    {
        Good,
        Bad,
        Combo
    }
}
