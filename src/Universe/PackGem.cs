/*
 * Shop bundle that holds a list of gem packs; its constructor sets only the inherited order.
 */
using System.Collections.Generic;


namespace Universe
{
    public class PackGem : ShopBundle
    {
        public List<ShopGem> shopGems;

        public PackGem(int order)
        {
            this.order = order;
        }
    }
}
