using System.Collections.Generic;
using Minevik;
using Spine.Unity;
using TMPro;
using UnityEngine;

/// <summary>
/// A player's profile: arena island and name, name, level, trophies, wins, cards found, best
/// trophies, donations, clan, and the battle deck (cards can be tapped to view them).
/// </summary>
public class ViewUserInfoController : PopupDataBase
{
    public Canvas CanvasArenaName;
    public LanguageTextMeshProUGUIManager ArenaName;
    public SkeletonAnimation Island;
    public TextMeshProUGUI UserName;
    public TextMeshProUGUI Level;
    public TextMeshProUGUI Trophy;
    public TextMeshProUGUI TotalBattleWin;
    public TextMeshProUGUI NumberCardFound;
    public TextMeshProUGUI HighestTrophies;
    public TextMeshProUGUI TotalDonations;
    public TextMeshProUGUI ClanName;
    public TextMeshProUGUI RankInClan;
    public SelectCardInProfileController[] DeckCards;
    public BaseButton ExitButton;

    private void Awake()
    {
        // Exit only deactivates the popup; see HidePopup.
        ExitButton.TaskClick = HidePopup;
    }

    public void SetupViewProfile(SkeletonDataAsset island, string keyNameArena, string userName, int userLevel, long userTrophy, long totalBattleWin, long numberCardFound, long highestTrophies, long totalDonations, List<CharacterFound> battleDeck, string clanName, string rankInClan)
    {
        Island.skeletonDataAsset = island;
        // Initialize(true) rebuilds the skeleton, so the newly assigned asset is the one shown.
        Island.Initialize(true);
        ArenaName.SetTerm(keyNameArena);
        UserName.text = userName;
        Level.text = userLevel.ToString();
        Trophy.text = userTrophy.ToString();
        TotalBattleWin.text = totalBattleWin.ToString();
        NumberCardFound.text = numberCardFound.ToString();
        HighestTrophies.text = highestTrophies.ToString();
        TotalDonations.text = totalDonations.ToString();
        ClanName.text = clanName;
        RankInClan.text = rankInClan;

        for (int i = 0; i < DeckCards.Length; i++)
        {
            // Slots past the deck's size are hidden, and deck cards past the slot count are not
            // shown.
            bool hasCard = i < battleDeck.Count;
            DeckCards[i].gameObject.SetActive(hasCard);
            if (!hasCard)
                continue;
            CharacterFound card = battleDeck[i];
            // Enemydata must hold an entry for every card id in the deck.
            Enemydata enemy = Singleton<Gamemanager>.Instance.Enemydata[card.id];
            DeckCards[i].CardButton.InitialCardDrag(card.level, card.id, card.number, UserDatabaseController.GetCardNumberUpgrade(card.id, card.level),
                enemy.Mana, enemy.CharacterCard, enemy.CharacterType, enemy.CharacterSubType);
        }
    }

    /// <summary>
    /// Only deactivates; the next SetupViewProfile sets every field again.
    /// </summary>
    public override void HidePopup()
    {
        gameObject.SetActive(false);
    }
}
