/// <summary>
/// Holds a balance, messages, and the player's email and name.
/// </summary>
public class GetBalanceDataVal
{
    public int balance;
    public object[] messages;
    public string player_email;
    public string player_name;
}
