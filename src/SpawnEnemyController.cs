using System;
using HedgehogTeam.EasyTouch;
using Minevik;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays hand cards by drag and drop. It sits on GuiLevelController.CardToMove, the card that
/// follows the finger. A touch on a usable hand card picks it (the card rises). While the finger is
/// held, the moving card follows it over the deck; over the arena the moving card hides and the
/// unit's shadow, or the spell's range, shows under the finger instead. Lifting the finger inside
/// the choose or summon area pays the card and asks GamePlayDataController to spawn it there. A
/// tapped card stays picked, so a later tap on the arena places it. Reset, called when the
/// player's card has spawned, puts everything back.
/// </summary>
public class SpawnEnemyController : MonoBehaviour
{
    private EnemyButtonClickController cardToMove;
    private EnemyButtonClickController pickedCard;
    /// <summary>False for a touch that began on another button (pause, chat...), which never places a card.</summary>
    private bool isTouchForCard;

    private GuiLevelController Gui => Singleton<GuiLevelController>.Instance;

    private void Awake()
    {
        cardToMove = GetComponent<EnemyButtonClickController>();
    }

    private void Start()
    {
        Reset();
    }

    private void OnEnable()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
    }

    public void Reset()
    {
        if (pickedCard != null)
        {
            pickedCard.ResetSelectCard();
        }
        pickedCard = null;
        isTouchForCard = false;
        ShowMovingCard(false);
        HidePreview();
        Gui.SetIsSpellClick(false);
    }

    private void On_TouchStart(Gesture gesture)
    {
        if (!CanPlay())
        {
            return;
        }
        var touched = gesture.pickedUIElement;
        var card = HandCard(touched);
        if (card == null)
        {
            isTouchForCard = touched == null || (touched.GetComponentInParent<BaseButton>() == null && touched.GetComponentInParent<Button>() == null);
            return;
        }
        isTouchForCard = true;
        if (card.IsUnuse || card == pickedCard)
        {
            return;
        }

        if (pickedCard != null)
        {
            pickedCard.ResetSelectCard();
        }
        pickedCard = card;
        card.SelectCard();
        Gui.EnemyButtonControllerSixMode.PreviousCardSellect = card;
        cardToMove.InitialCardDrag(card.ShadownCooldown.sprite, card.EnemyIcon.sprite, card.KindCard, card.Level.text, card.EnergyToSpawnText.text);
        // A dragged spell freezes the summon area under it.
        Gui.SetIsSpellClick(card.IsSpellCard);
    }

    private void On_TouchDown(Gesture gesture)
    {
        if (pickedCard == null || !isTouchForCard)
        {
            return;
        }
        cardToMove.transform.position = gesture.position;
        if (IsOverDeck(gesture))
        {
            ShowMovingCard(true);
            HidePreview();
            return;
        }

        ShowMovingCard(false);
        var point = gesture.GetTouchToWorldPoint(0f);
        if (pickedCard.IsSpellCard)
        {
            Gui.SettingPositionDragSpellArea(Singleton<Gamemanager>.Instance.Enemydata[pickedCard.IdEnemy].RangeAttack, point, Gui.CanvasCardTransform);
        }
        else
        {
            Gui.ActiveSummonArea(true);
            Gui.SettingPositionShadownMovingPreSpawnCard(pickedCard.IdEnemy, pickedCard.LevelEnemy, point, Gui.CanvasCardTransform);
        }
    }

    private void On_TouchUp(Gesture gesture)
    {
        if (pickedCard == null || !isTouchForCard)
        {
            return;
        }
        isTouchForCard = false;
        if (IsOverDeck(gesture))
        {
            // Lifted over the hand: the card stays picked, waiting for a tap on the arena.
            ShowMovingCard(false);
            HidePreview();
            return;
        }

        var card = pickedCard;
        bool isInArea = RectTransformUtility.RectangleContainsScreenPoint(Gui.ChooseArea, gesture.position)
                        || RectTransformUtility.RectangleContainsScreenPoint(Gui.MaxSummonArea, gesture.position);
        if (!CanPlay() || card.IsUnuse || !isInArea)
        {
            Reset();
            return;
        }
        card.TaskOnClick();
        GamePlayDataController.Instance.RequestSpawnCard(card.IdEnemy, card.LevelEnemy, gesture.GetTouchToWorldPoint(0f), card.IsSpellCard);
    }

    private bool CanPlay()
    {
        // the tutorial pauses the battle while it waits for the very drag it asks for
        return (!StaticDatagame.IsPause || Singleton<TutorialController>.Instance != null) && !Singleton<Gamemanager>.Instance.IsBattleEnd;
    }

    /// <summary>
    /// The hand card the touched object belongs to, or null.
    /// </summary>
    private EnemyButtonClickController HandCard(GameObject touched)
    {
        if (touched == null)
        {
            return null;
        }
        var card = touched.GetComponentInParent<EnemyButtonClickController>();
        if (card == null || Array.IndexOf(Gui.EnemyButtonControllerSixMode.enemyButtonClickControllerArray, card) < 0)
        {
            return null;
        }
        return card;
    }

    private bool IsOverDeck(Gesture gesture)
    {
        return RectTransformUtility.RectangleContainsScreenPoint(Gui.DeckArea, gesture.position);
    }

    private void ShowMovingCard(bool show)
    {
        // IsOpacity marks the moving card as faded out.
        if (cardToMove.IsOpacity != show)
        {
            return;
        }
        cardToMove.IsOpacity = !show;
        cardToMove.Opacity(show ? 1f : 0f);
    }

    private void HidePreview()
    {
        Gui.ActiveSummonArea(false);
        Gui.ActiveShadownCharacterSpawn(false);
        Gui.ActiveSpellArea(false);
    }
}
