using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chest opening screen: shows the chest, plays its opening, then lists the coins, gems and cards
/// it gave. Closing runs the action given at setup, then removes the screen.
/// </summary>
public class OpenChestUI : MonoBehaviour
{
    [Serializable]
    public class EffectPrefabs
    {
        /// <summary>Card effects for rare, epic and legendary cards, in that order.</summary>
        public GameObject[] Data;
    }

    public Canvas canvas;
    public ChestImageAnimationController ChestImage;
    public EffectPrefabs EffectOpenChest = new EffectPrefabs();
    public Transform RootCards;
    public LastCardata CardPrefab;
    public TextMeshProUGUI CoinText;
    public TextMeshProUGUI GemText;
    public Button Exit;

    private Action _onClose;
    private List<int> _newCardIds;

    public Chest Chest { get; private set; }

    public void Setup(Chest chest, Action onClose)
    {
        Chest = chest;
        _onClose = onClose;
        Config.UpdateCamera(canvas);
        ChestImage.ActiveChest((int)Config.GetKindOfChest(chest.chestType));
        CoinText.gameObject.SetActive(false);
        GemText.gameObject.SetActive(false);
        Exit.gameObject.SetActive(false);
        Exit.onClick.AddListener(Close);
    }

    /// <summary>
    /// newCardIds: the cards the player did not own before this chest. The opening plays on the
    /// screen's next Update: the chest animations take their skeleton in Start, which runs first.
    /// </summary>
    public void Open(List<int> newCardIds)
    {
        _newCardIds = newCardIds;
    }

    private void Update()
    {
        if (_newCardIds == null)
            return;
        List<int> newCardIds = _newCardIds;
        _newCardIds = null;
        ChestImage.OpenChest();

        CoinText.text = StaticDatagame.KeyPreviousAdd + Chest.coins;
        CoinText.gameObject.SetActive(Chest.coins > 0);
        GemText.text = StaticDatagame.KeyPreviousAdd + Chest.gems;
        GemText.gameObject.SetActive(Chest.gems > 0);
        foreach (CardInChest card in Chest.cards)
        {
            LastCardata item = Instantiate(CardPrefab, RootCards, false);
            item.SetUp(card.id, Singleton<Gamemanager>.Instance.Enemydata[card.id].CharacterCard.ToString(), card.number, newCardIds.Contains(card.id));
        }
        Exit.gameObject.SetActive(true);
    }

    private void Close()
    {
        Exit.onClick.RemoveListener(Close);
        _onClose?.Invoke();
        // Tutorial step 9 (open the reward chest) goes on to step 10 (the Cards button) once the
        // opened chest is closed.
        if (Singleton<TutorialController>.Instance != null && Singleton<TutorialController>.Instance.GetTutorialStep() == 9)
            Singleton<TutorialController>.Instance.StartTutorialStep(10);
        Destroy(gameObject);
    }
}
