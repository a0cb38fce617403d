/// <summary>
/// In-game currency kinds: coins and gems.
/// </summary>
public enum CURRENCY
{
    Coin,
    Gem
}
