/// <summary>
/// One store product of the static data's sku table: its sku and its product type (a SKU_TYPE name
/// or another product type).
/// </summary>
public class BeCastleIAPObject
{
    public string sku;
    public string productType;

    public BeCastleIAPObject(string sku, string productType)
    {
        this.sku = sku;
        this.productType = productType;
    }
}
