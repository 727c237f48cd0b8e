/// <summary>
/// Holds a money balance and the amount of the latest transaction.
/// </summary>
public class ProfileData
{
    public int money;
    public int lastTransactionAmount;
}
