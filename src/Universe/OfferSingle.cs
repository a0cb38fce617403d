/*
 * Serializable shop models. OptionPrice is one price with its unit, SKU and IAP type. ShopBundle
 * is the abstract base with order, name and type. ShopOffer adds the offer contents, image name,
 * price options, time left, purchase limit and description.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SIS;
using UnityEngine;
using UnityEngine.UI;

namespace Universe
{
    [Serializable]
    public class OptionPrice
    {
        public double price;
        public string shopUnit;
        public string skuId;
        public string iapType;
    }

    [Serializable]
    public abstract class ShopBundle
    {
        public int order;
        public string name;
        public string type;

        /// <summary>
        /// The ShopOffer and PackGem constructors chain to this empty constructor implicitly and
        /// then set order themselves.
        /// </summary>
        public ShopBundle()
        {
            
        }

        public ShopBundle(int order)
        {
            this.order = order;
        }
    }
    
    [Serializable]
    public class ShopOffer : ShopBundle
    {
        public int id;
        public ShopCoin shopCoin;
        public ShopGem shopGem;
        public List<ShopCard> shopCards;
        public List<ShopChest> shopChests;
        public string imageName;
        public List<OptionPrice> optionPrices;
        public long timeLeft;
        public int maxPurchase;
        public string description;

        public ShopOffer(int order)
        {
            this.order = order;
        }

        public override string ToString()
        {
            // Requires at least one entry in optionPrices; with a null or empty list this throws.
            return $"Id : {id}" + $" === :{optionPrices[0].price}";
        }
    }
}
