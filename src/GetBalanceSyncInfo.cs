/// <summary>
/// Plain data holders: a balance sync response with an HTTP code, a player string and nested
/// balance data, plus a user record with coins, boost counts and XP.
/// </summary>
public class Data
{
    public Data()
    {
    }

    public int balance { get; set; }
}

public class GetBalanceSyncInfo
{
    public GetBalanceSyncInfo()
    {
    }

    public int httpCode { get; set; }

    public Data data { get; set; }

    public string player { get; set; }
}

public class UserData
{
    public int coins;
    public int[] boostsNum;
    public int xp;
}
