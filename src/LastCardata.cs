/*
 * A reward card tile shown after a chest opens. SetUp sets the icon by card id, the border and an
 * opening effect by rarity, the "+amount" count, and an optional "new" animation. SetPositionLower
 * moves the tile and its effect canvas down together.
 */
using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random = UnityEngine.Random;

public class LastCardata : MonoBehaviour
{
    public Transform RootCanvasEffect;
    public SkeletonAnimation SquardNew;
    public Image ImageIcon, Boder;
    public TextMeshProUGUI CountCard;
    public Image NewCardImg;
    public RectTransform rect, rectcanvasEffect;
    /// <summary>
    /// enemyId is 1-based against the IconEnemy list. kindCard is trimmed and lowercased before it
    /// is matched.
    /// </summary>
    public void SetUp(int enemyId, string kindCard, int amount, bool isNewCard = false)
    {

        ImageIcon.sprite = Singleton<CharacterAssets>.Instance.CardData.IconEnemy[enemyId - 1];
        OpenChestUI chestUI = Singleton<GuiMenuController>.Instance.GetComponent<ChestGroupUI>().OpenChestUIInstance;
        // An unmatched rarity leaves the border unchanged and adds no effect; common sets a border
        // but no effect.
        switch (kindCard.Trim().ToLower())
        {
            case "common":
                Boder.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[0];
                break;
            case "rare":
                Boder.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[1];
                GameObject rareEffect = Instantiate(chestUI.EffectOpenChest.Data[0]);
                // The effects come from the open-chest UI's list and are parented with
                // worldPositionStays false, so they keep their local layout under
                // RootCanvasEffect.
                rareEffect.transform.SetParent(RootCanvasEffect, false);
                break;
            case "epic":
                Boder.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[2];
                GameObject epicEffect = Instantiate(chestUI.EffectOpenChest.Data[1]);
                epicEffect.transform.SetParent(RootCanvasEffect, false);
                break;
            case "legendary":
                Boder.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[3];
                GameObject legendaryEffect = Instantiate(chestUI.EffectOpenChest.Data[2]);
                legendaryEffect.transform.SetParent(RootCanvasEffect, false);
                break;

        }
        CountCard.text = StaticDatagame.KeyPreviousAdd + amount;
        if (isNewCard)
        {
            // A random speed from 0.8 to 1.2 keeps several new-card animations from playing in
            // lockstep.
            SquardNew.timeScale = Random.Range(0.8f, 1.2f);
            SquardNew.Initialize(true);
            SquardNew.gameObject.SetActive(true);
            NewCardImg.gameObject.SetActive(true);
        }

    }



    /// <summary>
    /// Moves the tile and the effect canvas down by 30 local units together. Each call moves them a
    /// further 30.
    /// </summary>
    public void SetPositionLower()
    {
        rect.localPosition = new Vector3(rect.localPosition.x, rect.localPosition.y - 30, rect.localPosition.z);
        rectcanvasEffect.localPosition = new Vector3(rectcanvasEffect.localPosition.x, rectcanvasEffect.localPosition.y - 30, rectcanvasEffect.localPosition.z);
    }

}
