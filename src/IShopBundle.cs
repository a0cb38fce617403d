using Universe;

/// <summary>A shop section that shows one bundle of the shop.</summary>
public interface IShopBundle
{
    void Init(ShopBundle bundle, int index);
}
