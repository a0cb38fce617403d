/*
 * A card button for an enemy the player has not found yet. It shows the locked icon and looks up
 * which arena unlocks the card. If the player's arena has reached that one, a not-found marker is
 * shown and tapping opens a view-only card popup. Otherwise the card shows an "unlock at arena N"
 * label and taps are ignored.
 */
using TMPro;
using UnityEngine;

public class EnemyNotFoundViewController : CardButtonController
{
    public GameObject NotFoundObject;
    public LanguageTextMeshProUGUIManager UnlockAt;
    private bool canView;

    public bool CanView
    {
        get => this.canView;
        set => this.canView = value;
    }

    public override void InitialCardDrag(
      int enemyLevel,
      int enemyId,
      int currentCard,
      int targetCard,
      int energy,
      IECharacterCard kindCard,
      IECharacterType characterType,
      IECharacterSubType characterSubType,
      bool isGameplan = true)
    {
        this.InitCardButtonData(enemyLevel, enemyId, currentCard, targetCard, kindCard, characterType, characterSubType);
        this.Energy = energy;
        // The energy label is optional.
        if ((bool)(Object)this.EnergyEnemyText)
            this.EnergyEnemyText.text = string.Concat((object)energy);
        this.CardBg.sprite = Singleton<CharacterAssets>.Instance.CardData.TypeBoderCard[(int)kindCard];
        // Lock icons are indexed from zero, so enemy ids start at 1.
        this.EnemyIcon.sprite = Singleton<CharacterAssets>.Instance.CardData.IconEnemyLock[enemyId - 1];
        // Without both the marker and the label, the lock state is not set and CanView keeps its
        // previous value.
        if (!(bool)(Object)this.NotFoundObject || !(bool)(Object)this.UnlockAt)
            return;
        int arenaOfCard = this.GetArenaOfCard(enemyId);
        // The index is zero-based while the current arena id is compared minus one. With arena id
        // 3, indexes 0 to 2 are viewable. A card listed in no arena gets -1, which also passes.
        if (arenaOfCard <= UserDatabaseController.GetCurrentArena().id - 1)
        {
            this.NotFoundObject.SetActive(true);
            this.UnlockAt.gameObject.SetActive(false);
            this.CanView = true;
        }
        else
        {
            this.NotFoundObject.SetActive(false);
            // Shows the arena as a one-based number, so index 4 appears as 5.
            this.UnlockAt.SetTermWithParams(StaticDatagame.KeyCardUnlockAt, (object)(arenaOfCard + 1));
            this.CanView = false;
        }
    }

    /// <summary>
    /// Each arena's cardUnlock is a '-'-separated list of enemy ids, e.g. "3-7-12". This returns
    /// the index of the first arena whose list contains the id, or -1.
    /// </summary>
    public int GetArenaOfCard(int enemyId)
    {
        for (int index = 0; index < Config.listArena.Count; ++index)
        {
            foreach (string s in Config.listArena[index].cardUnlock.Split('-'))
            {
                if (int.Parse(s) == enemyId)
                    return index;
            }
        }
        return -1;
    }

    public override void TaskOnClickView()
    {
        if (!this.CanView)
            return;
        ELRERIA.Firebase.BeCastleAnalytics.LogViewCardNotFound(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), this.EnemyId);
        // The popup is created inactive, parented under the game manager and filled in before
        // ShowPopupAka is called.
        GameObject gameObject = (GameObject)Object.Instantiate(Singleton<GuiMenuController>.Instance.CardUI.ViewCardUiPrefab);
        Config.UpdateCamera(gameObject.GetComponent<Canvas>());
        gameObject.SetActive(false);
        Singleton<GuiMenuController>.Instance.ViewCardUI = gameObject.GetComponent<ViewCardController>();
        gameObject.transform.SetParent(Singleton<Gamemanager>.Instance.transform, false);
        Singleton<GuiMenuController>.Instance.EnemyPreview.Position = Singleton<GuiMenuController>.Instance.ViewCardUI.GroundEnemyPreview;
        Enemydata enemydata = Singleton<Gamemanager>.Instance.Enemydata[this.EnemyId];
        // Levels are one-based, so level 1 reads entry 0 of the per-level stats.
        int damage = Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[this.EnemyId][this.EnemyLevel - 1].damage;
        int health = Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[this.EnemyId][this.EnemyLevel - 1].health;
        Singleton<GuiMenuController>.Instance.ViewCardUI.SetUpView(this.EnemyId, this.EnemyLevel, damage, health, this.CharacterType, enemydata.MoveSpeed, enemydata.CountDown, this.CurrentCard, this.TargetCard, this.KindCard, enemydata.CharacterTargetAttacks, enemydata.Name, false, true, true);
        Singleton<GuiMenuController>.Instance.ViewCardUI.ShowPopupAka();
        Singleton<GuiMenuController>.Instance.ViewCardUI.GetComponent<ConfigutionViewType>().SetUpView(this.KindCard);
        // The upgrade and use buttons are hidden so the popup stays view-only.
        Singleton<GuiMenuController>.Instance.ViewCardUI.UpgradeEnemy.gameObject.SetActive(false);
        Singleton<GuiMenuController>.Instance.ViewCardUI.UseButton.gameObject.SetActive(false);
        Singleton<GuiMenuController>.Instance.EnemyPreview.PreviewEnemy(this.EnemyId);
    }
}
