/*
 * A serializable record of one in-app purchase: device, store type, order and product ids,
 * purchase state and time, token, signature and user id. The constructor copies each argument into
 * the public field of the same name.
 */
using System;
using UnityEngine;

/// <summary>
/// Serializable, together with public fields, lets Unity and .NET serializers include every field.
/// </summary>
[Serializable]
public class IAPInformation
{
    public string device;
    public string iapType;
    public string orderId;
    public string productId;
    public int purchaseState;
    public long purchaseTime;
    public string purchaseToken;
    public string signature;
    public int userId;

    public IAPInformation(string device, string iapType, string orderId, string productId, int purchaseState, long purchaseTime, string purchaseToken, string signature, int userId)
    {
        this.device = device;
        this.iapType = iapType;
        this.orderId = orderId;
        this.productId = productId;
        this.purchaseState = purchaseState;
        this.purchaseTime = purchaseTime;
        this.purchaseToken = purchaseToken;
        this.signature = signature;
        this.userId = userId;
    }
}
