/*
 * A battle card button that shows energy cost, level, icon, a border by card kind and a cooldown
 * shadow. The base TaskOnClick refuses clicks while the shadow is visible, and otherwise plays a
 * sound and spends the card's energy. The six-mode subclass checks IsUnuse instead, then refreshes
 * every button through the six-mode controller and starts a reload countdown scaled by game time.
 * SelectCard and ResetSelectCard raise and lower the button through one DOTween sequence, and each
 * new move replaces the previous one.
 */
using System;
using DG.Tweening;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class EnemyButtonClickController : MonoBehaviour
{
    public TextMeshProUGUI EnergyToSpawnText, Level;
    public Image ShadownCooldown, Boder, EnemyIcon;
    public IECharacterCard KindCard;
    /// <summary>
    /// ReadOnly only locks these in the inspector; SetUp still writes them at runtime.
    /// </summary>
    [ReadOnly] public int IdEnemy, IdButton, LevelEnemy;
    [ReadOnly][SerializeField] private bool isSpellCard;
    public AudioSEStruct Audio;

    public CountDownTimeController countDownTimeController;
    public DOTweenAnimation dotween;
    public bool IsUnuse { get => isUnuse; set => isUnuse = value; }
    public IECharacterLand CharacterLand { get => characterland; set => characterland = value; }
    public int EnergytoSpawn { get => energytoSpawn; set => energytoSpawn = value; }
    public bool IsOpacity { get => isOpacity; set => isOpacity = value; }
    public bool IsChoose { get => isChoose; set => isChoose = value; }
    public bool IsSpellCard { get => isSpellCard; set => isSpellCard = value; }

    /// <summary>
    /// The default of 2 is overwritten by SetUp, which truncates the float it receives. For
    /// example, 2.7 becomes 2.
    /// </summary>
    [ReadOnly] public int ReloadTime = 2;
    protected int energytoSpawn;
    public bool isUnuse;
    protected bool isOpacity, isChoose;
    protected IECharacterLand characterland;
    /// <summary>
    /// The resting and raised local Y positions used by ResetSelectCard and SelectCard.
    /// </summary>
    protected const float DefaultPositonY = 12, DefaultPositonYMove = 18.4f;
    /// <summary>
    /// Holds the one running move tween, which CreateSequenceMove kills before it builds a new one.
    /// </summary>
    private Sequence sequenceRelease;

    public CountDownTimeController GetCountdownTime()
    {
        return countDownTimeController;
    }
    public bool GetStatusRunning()
    {
        return countDownTimeController.IsReloadCard;
    }
    public virtual void Awake()
    {
        Initialization();
    }

    /// <summary>
    /// Runs from Awake, so the countdown controller receives this button, its RectTransform and the
    /// tween component before any SetUp.
    /// </summary>
    public virtual void Initialization()
    {
        countDownTimeController.FirstInit(this, countDownTimeController.GetComponent<RectTransform>(), dotween);
    }
    public virtual void SetUp(int energySpawn, Sprite spriteIconColor, int enemyId, IECharacterCard kindCard, IECharacterLand characterLand, int _level, bool active = true, float reloadTime = 1)
    {
        EnergyToSpawnText.text = "" + energySpawn;
        ShadownCooldown.sprite = Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.CooldownCardSprite;
        EnemyIcon.sprite = spriteIconColor;
        EnergytoSpawn = energySpawn;
        countDownTimeController.EnergySpawn = energySpawn;
        // One flag drives both the shadow and IsUnuse, so a call with active false starts the card
        // usable.
        ShadownCooldown.gameObject.SetActive(active);
        IsUnuse = active;

        IdEnemy = enemyId;
        LevelEnemy = _level;
        ReloadTime = (int)reloadTime;
        KindCard = kindCard;
        // The level is written through the localization component when one is attached to the
        // text.
        Level.GetComponent<LanguageTextMeshProUGUIManager>()?.SetTermWithParams(StaticDatagame.KeyLanguageLevelForCard, _level);
        // The border sprite is indexed by the card kind's enum value, so TypeBoderCard must cover
        // every kind.
        Boder.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[(int)KindCard];
        // IsSpellCard is set on every SetUp, so a reused button follows the land of its latest
        // SetUp.
        IsSpellCard = characterLand == IECharacterLand.Spell;
    }
    /// <summary>
    /// Just for drag 
    /// </summary>
    public virtual void InitialCardDrag(Sprite spriteIconBlackWhite, Sprite spriteIconColor, IECharacterCard kindCard, string level_enemy, string energy_card)
    {
        ShadownCooldown.sprite = spriteIconBlackWhite;
        EnemyIcon.sprite = spriteIconColor;
        Boder.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[(int)kindCard];
        Level.text = level_enemy.Trim();
        EnergyToSpawnText.text = energy_card;

    }
    /// <summary>
    /// A visible shadow blocks the click. Passing false skips the sound but still spends the
    /// energy.
    /// </summary>
    public virtual void TaskOnClick(bool isSellected = true)
    {
        if (ShadownCooldown.gameObject.activeSelf)
        {
            return;
        }
        if (isSellected)
        {
            Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(Audio.Name, Audio.Volume, Audio.TimeDelay);
        }
        Singleton<GuiLevelController>.Instance.EnergyBarController.DecreaseEnergy(energytoSpawn);
    }
    /// <summary>
    /// Does nothing here; EnemySixModeButtonClickController overrides it to start the reload.
    /// </summary>
    public virtual void StartCountDown()
    {

    }
    public virtual void UnUseCard()
    {
        IsUnuse = true;
        ShadownCooldown.gameObject.SetActive(true);
    }
    public virtual void CancleUnUseCard()
    {
        // IsUnuse is cleared first, so it is reset even when hiding the shadow throws, and that
        // exception is swallowed.
        IsUnuse = false;
        try
        {
            ShadownCooldown?.gameObject.SetActive(false);
        }
        catch (Exception)
        {

            
        }
    }
    /// <summary>
    /// Keeps each colour's RGB and replaces only alpha on the texts, the border, the icon, and the
    /// Image on the parents of the energy and level texts. Those parents must carry an Image.
    /// </summary>
    public virtual void Opacity(float opacity)
    {
        EnergyToSpawnText.color = new Color(EnergyToSpawnText.color.r, EnergyToSpawnText.color.g, EnergyToSpawnText.color.b, opacity);
        Level.color = new Color(Level.color.r, Level.color.g, Level.color.b, opacity);
        Boder.color = new Color(Boder.color.r, Boder.color.g, Boder.color.b, opacity);
        EnemyIcon.color = new Color(EnemyIcon.color.r, EnemyIcon.color.g, EnemyIcon.color.b, opacity);
        Image child1 = EnergyToSpawnText.transform.parent.GetComponent<Image>();
        child1.color = new Color(child1.color.r, child1.color.g, child1.color.b, opacity);
        Image child = Level.transform.parent.GetComponent<Image>();
        child.color = new Color(child.color.r, child.color.g, child.color.b, opacity);

    }
    /// <summary>
    /// Acts only on a chosen card. It lowers the card to 12 over 0.05 seconds with the six-mode
    /// controller's curve and restores the scale to 1.
    /// </summary>
    public virtual void ResetSelectCard()
    {
        if (IsChoose == true)
        {
            IsChoose = false;
            CreateSequenceMove(DefaultPositonY, .05f, Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.curveMoveSelect, () => { });
            transform.localScale = Vector3.one;
        }
    }
    /// <summary>
    /// Acts only on a card that is not chosen. It raises the card to 18.4 over 0.1 seconds and
    /// scales it to 1.1, so repeated calls do not restack the tween.
    /// </summary>
    public virtual void SelectCard()
    {
        if (IsChoose == false)
        {
            IsChoose = true;
            CreateSequenceMove(DefaultPositonYMove, 0.1f, Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.curveMoveSelect, () => { });
            transform.localScale = new Vector3(1.1f, 1.1f, 1);
        }

    }
    /// <summary>
    /// Tweens the local Y to the absolute value given. Killing the previous sequence first stops
    /// two moves from fighting. The sequence also kills itself on completion and is returned to the
    /// caller.
    /// </summary>
    public Sequence CreateSequenceMove(float value, float duration, AnimationCurve easeCurve, System.Action onSequencePlay = null)
    {
        sequenceRelease.Kill();
        sequenceRelease = DOTween.Sequence();
        sequenceRelease.Append(transform.DOLocalMoveY(value, duration).SetEase(easeCurve));
        sequenceRelease.SetLoops(1);
        sequenceRelease.SetRelative(false);
        sequenceRelease.OnPlay(() =>
        {
            onSequencePlay?.Invoke();
        });
        sequenceRelease.OnComplete(() =>
        {
            sequenceRelease.Kill();
        });
        sequenceRelease.Play();
        return sequenceRelease;
    }


}
/// <summary>
/// The six-mode variant: clicks are gated on IsUnuse, and every click starts a reload countdown.
/// </summary>
public class EnemySixModeButtonClickController : EnemyButtonClickController
{

    public override void TaskOnClick(bool isSellected = true)
    {
        // Unlike the base class, this ignores the shadow and checks only IsUnuse.
        if (IsUnuse)
        {
            return;
        }
        if (isSellected)
        {
            Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(Audio.Name, Audio.Volume, Audio.TimeDelay);
        }
        Singleton<GuiLevelController>.Instance.EnergyBarController.DecreaseEnergy(EnergytoSpawn);
        // After energy drops, all buttons are re-evaluated so that cards the player can no longer
        // afford are greyed out.
        Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.UpdateEnemyButton();
        StartCountDown();
    }
    public override void StartCountDown()
    {
        // The reload is divided by the time scale and truncated. For example, ReloadTime 2 at
        // scale 1.5 gives 1.333, so the countdown runs for 1.
        countDownTimeController.StartCountdownSchedule((int)(ReloadTime / StaticDatagame.GetScaleTime()));
    }
    public void SetRunning(bool check)
    {
        // Forwards the flag to SetSpellMode.
        SetSpellMode(check);
    }
    public void SetSpellMode(bool check)
    {
    }
}
