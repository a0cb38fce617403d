using TMPro;

namespace BW
{
    /// <summary>
    /// One entry of a shop section: shows its label and price, and a tap that is not a drag of
    /// the scroll view buys it through ClickShopItem.
    /// </summary>
    public class BaseShopItemUI : SelectItemController
    {
        public TextMeshProUGUI labelTxT;
        public TextMeshProUGUI priceTxT;
        public object item;

        public void Init(object item, string label, string price)
        {
            this.item = item;
            labelTxT.text = label;
            priceTxT.text = price;
        }

        public override void TaskOnClick()
        {
            if (!SkipTaskOnClickMethod && DoChecking()) ClickShopItem();
        }

        public virtual void ClickShopItem()
        {
        }
    }
}
