/// <summary>
/// Holds whether a spin is allowed and the synced currency amount.
/// </summary>
public class SyncDataAndCheckIfCanSpinResult
{
    public SyncDataAndCheckIfCanSpinResult()
    {
    }

    public bool CanSpin { get; set; }

    public int CurrencyAmount { get; set; }
}
