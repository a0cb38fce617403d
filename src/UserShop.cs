using System.Collections.Generic;
using Universe;

/// <summary>
/// The shop as the server sends it ("shop" of the login payload or a shop reply). timeReceive* are
/// the times (ms since 1970) each section was handed out; a section is null when it is not on
/// offer.
/// </summary>
public class UserShop
{
    public PackCoin packCoin;
    public PackGem packGem;
    public PackCard packCard;
    public PackChest packChest;
    public ShopOffer packVip;
    public ShopOffer packOfferCard;
    public ShopOffer packOneTime;
    public List<ShopOffer> packOfferCombo;

    public long timeReceivePackCard;
    public long timeReceiveOfferCard;
    public long timeReceiveOfferCombo;
    public long timeReceiveOfferOneTime;
    public long timeReceiveOfferVip;

    public int OfferCardRemains;
    public List<Remains> OfferComboRemains;
    public List<Remains> ShopCardRemains = new List<Remains>();
    public bool IsBuyOneTime;
}
