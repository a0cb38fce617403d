/*
 * Fills the level-up popup with the tower's health and damage and their gains, then applies the
 * level-up when OK is tapped. SetUpView must run first, because it is what wires the button to
 * Close. Close applies the level-up, logs the profile as read after that, removes the popup and
 * refreshes the top bar.
 */
using Minevik;
using TMPro;
using UnityEngine;

namespace ELRERIA.Firebase.Infrastructure
{
    /// <summary>
    /// Level-up popup: the tower's health and damage with their gains at the new level. Closing it
    /// applies the level-up to the profile and refreshes the top bar, which shows the next popup if
    /// the experience left still reaches the next level.
    /// </summary>
    public class LevelUpController : MonoBehaviour
    {
        public TextMeshProUGUI LevelText;
        public TextMeshProUGUI HealthText;
        public TextMeshProUGUI HealthAddText;
        public TextMeshProUGUI DamageText;
        public TextMeshProUGUI DamageAddText;
        public BaseButton OkButton;

        public void SetUpView(int health, int healthAdd, int damage, int damageAdd)
        {
            // The level-up has not been applied yet, so the label shows the level being reached:
            // at level 4 it reads "5".
            LevelText.text = (UserDatabaseController.GetLevel() + 1).ToString();
            HealthText.text = health.ToString();
            HealthAddText.text = "+" + healthAdd;
            DamageText.text = damage.ToString();
            DamageAddText.text = "+" + damageAdd;
            OkButton.TaskClick = Close;
        }

        private void Close()
        {
            // The handler is unhooked first, so a second tap cannot apply the level-up twice.
            OkButton.TaskClick = null;
            UserDatabaseController.LevelUp();
            BeCastleAnalytics.LogProfileLevelUp(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), UserDatabaseController.GetCurrentMap(),
                (int)UserDatabaseController.GetCoin(), (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(), (int)UserDatabaseController.GetTrophy(),
                UserDatabaseController.CountChestSlot(),
                UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"), UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
                UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(), (int)UserDatabaseController.GetCrown(),
                (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(),
                (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
            // Destroy takes effect only after this frame, so the refresh below still runs, and it
            // reads the profile after LevelUp.
            Destroy(gameObject);
            Singleton<GuiMenuController>.Instance.InfomationUserController.UpdateData();
        }
    }
}
