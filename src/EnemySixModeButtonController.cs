/*
 * Fills the six battle buttons from the current battle deck, hides the slots beyond the deck size,
 * and greys out cards the player cannot afford. UpdateEnemyButton re-evaluates every button after
 * an energy change and releases a greyed card only when its reload countdown is not running.
 * curveMoveSelect is the curve the buttons use for their select and reset moves.
 */
using UnityEngine;

public class EnemySixModeButtonController : EnemyButtonController
{
    [Header("Setup animation select card")]
    public AnimationCurve curveMoveSelect;
    public override void Start()
    {
        Initialization();
    }

    protected override void Initialization()
    {
        // The count is fixed at 6, so enemyButtonClickControllerArray needs at least six entries.
        for (int i = 0; i < 6; i++)
        {
            UpdateButton(i);
            if (Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy < enemyButtonClickControllerArray[i].EnergytoSpawn)
            {
                enemyButtonClickControllerArray[i].UnUseCard();
            }
        }
    }
    /// <summary>
    /// Sets up one slot from the deck card at the same position.
    /// </summary>
    public override void UpdateButton(int index)
    {
       

        int tolal = UserDatabaseController.GetCurrentBattleDeck().Count;

        // Slots past the deck size are hidden and get no data.
        if (index >= tolal)
        {
            enemyButtonClickControllerArray[index].gameObject.SetActive(false);
            return;
        }
        // For indexes 0 to 5, index % 6 equals the index.
        int ID = UserDatabaseController.GetCardIDInDeck(UserDatabaseController.GetCurrentDeckID(), index % 6);
        int _level = UserDatabaseController.GetCardLevel(ID);
        // Enemydata is indexed by the card id, while the icon list uses id - 1, so icon ids are
        // 1-based.
        Enemydata enemydata = Singleton<Gamemanager>.Instance.Enemydata[ID];
        // active is passed as false, so each card starts usable with its shadow hidden;
        // Initialization then greys out the ones the player cannot afford.
        enemyButtonClickControllerArray[index].SetUp(
            energySpawn: enemydata.Mana,
            spriteIconColor: Singleton<CharacterAssets>.Instance.CardData.IconEnemy[ID - 1],
            enemyId: enemydata.Id,
            kindCard: enemydata.CharacterCard,
            characterLand: enemydata.CharacterLand,
             _level: _level,
             false,
             enemydata.TimeReloadCard

            );
    }

    

    /// <summary>
    /// Applies three rules to each button. With energy 3 and a cost of 4, the card is greyed. With
    /// energy 5 and a cost of 4, a greyed card whose countdown is not running is released. A card
    /// that is reloading stays greyed.
    /// </summary>
    public override void UpdateEnemyButton()
    {
        for (int i = 0; i < enemyButtonClickControllerArray.Length; i++)
        {
            if (Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy < enemyButtonClickControllerArray[i].EnergytoSpawn)
            {
                enemyButtonClickControllerArray[i].UnUseCard();
            }
            else if (enemyButtonClickControllerArray[i].IsUnuse == true && enemyButtonClickControllerArray[i].countDownTimeController.IsReloadCard == false)
            {
                enemyButtonClickControllerArray[i].CancleUnUseCard();
            }
        }

    }

}
