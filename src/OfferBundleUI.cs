using System.Collections.Generic;
using UnityEngine;
using Universe;

/// <summary>The shop's combo section: one offer entry per combo offer that can still be bought.</summary>
public class OfferBundleUI : MonoBehaviour
{
    public OneTimeBundleUI offerPrefab;
    public Transform root;

    public void Init(List<ShopOffer> offers)
    {
        for (int i = 0; i < offers.Count; i++)
        {
            if (UserDatabaseController.GetShopComboRemains(offers[i].id) <= 0)
                continue;
            Instantiate(offerPrefab, root, false).Init(offers[i], i);
        }
    }
}
