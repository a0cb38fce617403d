/*
 * Plays a coin or gem animation whose variant depends on the amount and runs a callback when it
 * finishes. Init chooses the Spine animation name and stores the callback. The skeleton's Start
 * event plays an attached DOTween animation. Its Stop event places the object at the gem or coin
 * end point, invokes the callback and destroys the object.
 */
using Spine.Unity;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;
using Spine;
using System;

public class CurrencyEffect : MonoBehaviour
{
    public SkeletonAnimation currencyAnim;
    private Vector3 LastpointCoin = new Vector3(17.5f, 8f, 10f);
    private Vector3 LastpointGem = new Vector3(10f, 8f, 10f);
    public CURRENCY currency;
    private Action thisAct;
    /// <summary>
    /// For gems, up to 80 gives animation "1", 81 to 500 gives "2", 501 to 2500 gives "3" and
    /// anything higher gives "4". Any other currency uses 1000 and 10000 as the bounds, so 5000
    /// coins gives "2".
    /// </summary>
    public void Init(Action t,int value)
    {
        thisAct = t;
        if (currency == CURRENCY.Gem)
        {
            if (value <= 80)
            {
                currencyAnim.AnimationName = "1";
            }
            else if (value > 80 && value <= 500)
            {
                currencyAnim.AnimationName = "2";
            }
            else if (value > 500 && value <= 2500)
            {
                currencyAnim.AnimationName = "3";
            }
            else if (value > 2500)
            {
                currencyAnim.AnimationName = "4";
            }
        }
        else
        {
            if (value <= 1000)
            {
                currencyAnim.AnimationName = "1";
            }
            else if (value > 1000 && value <= 10000)
            {
                currencyAnim.AnimationName = "2";
            }
            else if (value > 10000)
            {
                currencyAnim.AnimationName = "3";
            }
        }
    }
    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps the handler attached only while
    /// the object is active.
    /// </summary>
    protected void OnEnable() {currencyAnim.AnimationState.Event += HandleEvent; }
    protected void OnDisable() { currencyAnim.AnimationState.Event -= HandleEvent; }

    protected void HandleEvent(TrackEntry trackEntry, Spine.Event e) { 
        switch (e.data.name) {
            case "Start": 
                GetComponent<DOTweenAnimation>().DOPlay();
                break;
            case "Stop":
                if (currency == CURRENCY.Gem) this.transform.position = LastpointGem;
                else this.transform.position = LastpointCoin;
                if (thisAct != null)
                {
                    thisAct();
                }
                Destroy(this.gameObject);
                break;
        }
    }
}
