using System.Collections.Generic;
using UnityEngine;
using Universe;

/// <summary>The shop's combo section: one offer entry per combo offer.</summary>
public class OfferBundleUI : MonoBehaviour
{
    public OneTimeBundleUI offerPrefab;
    public Transform root;

    public void Init(List<ShopOffer> offers)
    {
        for (int i = 0; i < offers.Count; i++)
            Instantiate(offerPrefab, root, false).Init(offers[i], i);
    }
}
