/// <summary>
/// Shop sections; the names are the keys of the shop payload and of the shop order list.
/// </summary>
public enum PACK_TYPE
{
    packGem,
    packChest,
    packCoin,
    packCard,
    vip,
    offerCards,
    offerCompo,
    oneTime
}

/// <summary>
/// Subscription product types; the names are the product types of the in-app sku table.
/// </summary>
public enum SKU_TYPE
{
    SUBSCRIPTION_WEEK,
    SUBSCRIPTION_MONTH,
    SUBSCRIPTION_YEAR
}

/// <summary>
/// Currency names accepted by UserDatabaseController.GetCurrency/UpdateCurrency.
/// </summary>
public static class CurrencyType
{
    public const string coin = "coin";
    public const string gem = "gem";
}
