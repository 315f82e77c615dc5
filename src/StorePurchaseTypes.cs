/// <summary>How the obsolete store buys its items; no code names a member.</summary>
public enum StorePurchaseTypes { }
