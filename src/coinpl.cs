/*
 * Keeps the coin count in the save in a locked form, so the number in the file is not the coins
 * the player has. Locking multiplies by an odd key modulo 2^32 and unlocking by its inverse, so
 * every count comes back exactly and 0 (an empty save) stays 0.
 */
public static class coinpl
{
    private const int Key = 0x2C1B3C6D;
    private const int InverseKey = 0x64EA2D65;

    public static int SwtichToLockNumber(int reallyNumber)
    {
        return unchecked(reallyNumber * Key);
    }

    public static int SwtichToReallyNumber(int lockNumber)
    {
        return unchecked(lockNumber * InverseKey);
    }

    /// <summary>
    /// The coin count as the text the channel's item-use event carries.
    /// </summary>
    public static string traslate(int coins)
    {
        return coins.ToString();
    }
}
