/*
 * Opens the shop once its data has loaded, hides the shop's notification marker and bubble, and
 * logs a snapshot of the player's progress. TaskOnClick filters out suppressed taps, taps while
 * SHOP is the current index, and drags, then starts GotoShop without awaiting it. GotoShop holds
 * the scene lock while it waits frame by frame for the sorted shop and its card pack, initialises
 * the shop UI, and releases the lock. SetUpScrollTo stores a view index and sets the flag that,
 * per its field comment, makes the shop open on that view's information.
 */
using UniRx.Async;
using System;

public class ShopButton : SelectItemController
{
    bool _isInfomationOpenView;//nếu true thì nhấn vào shop sẽ hiển thị màn hình thông tin của viewindex
    int _indexView;

    public bool IsInfomationOpenView { get => _isInfomationOpenView; set => _isInfomationOpenView = value; }
    public int IndexView { get => _indexView; set => _indexView = value; }
    PointNotificationData notification;
    public PointNotificationData Notification { get => notification; set => notification = value; }

    public UnityEngine.GameObject bubble;

    public override void TaskOnClick()
    {
        // No shop opening while the shop is already the current menu index.
        if (SkipTaskOnClickMethod || Singleton<GuiMenuController>.Instance.CurrentIndex == IEButtonMenu.SHOP)
            return;

        // A touch that moved more than 1 unit is a drag and opens nothing; with touch checking off
        // or no gesture recorded, the tap opens the shop as the other menu buttons do.
        if (CheckingTouch && TempGesture != null)
        {
            if (System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).x - PositionOnTouch.x) > 1 || System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).y - PositionOnTouch.y) > 1)
            {
                IsSkipPlaySound = true;
                return;
            }
        }

        GotoShop();
    }

    /// <summary>
    /// Being async void, it returns to TaskOnClick at the first await, and the caller gets nothing
    /// back to wait on or observe.
    /// </summary>
    async void GotoShop()
    {
        Singleton<LoadingController>.Instance.LockScene.SetActive(true);
        // The two waits must run in this order: the second lambda dereferences GetSortedShop(),
        // which would throw while the shop is still null.
        await UniTask.WaitUntil(() => UserDatabaseController.GetSortedShop() != null);
        await UniTask.WaitUntil(() => UserDatabaseController.GetSortedShop().packCard != null);
        Singleton<GuiMenuController>.Instance.ShopUI.InitDataShop(true);
        // The lock is cleared only after InitDataShop returns, so input stays blocked during the
        // whole load.
        Singleton<LoadingController>.Instance.LockScene.SetActive(false);

        //analytic
        UnityEngine.PlayerPrefs.SetInt("shop_click", 1);
        UnityEngine.PlayerPrefs.Save();

        // Both are null-checked because either may be unassigned on this button.
        if (Notification != null)
            Notification.gameObject.SetActive(false);

        if (bubble != null)
            bubble.SetActive(false);

        ELRERIA.Firebase.BeCastleAnalytics.SetScreenNameShop();
        // The casts to int truncate any fractional values, for example 12.9 coins is logged as 12.
        ELRERIA.Firebase.BeCastleAnalytics.LogShopOpen(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetUserID(), UserDatabaseController.GetCurrentMap(),
                                                  (int)UserDatabaseController.GetCoin(), (int)UserDatabaseController.GetGem(), (int)UserDatabaseController.GetEXP(), (int)UserDatabaseController.GetTrophy(),
                                                  UserDatabaseController.CountChestSlot(),
                                                  UserDatabaseController.TotalCard("common"), UserDatabaseController.TotalCard("rare"), UserDatabaseController.TotalCard("epic"), UserDatabaseController.TotalCard("legendary"),
                                                  UserDatabaseController.GetUserSegment(), (int)UserDatabaseController.GetHighestTrophy(), (int)UserDatabaseController.GetCrown(),
                                                  (int)UserDatabaseController.GetUserArenaWins(), (int)UserDatabaseController.GetUserArenaLoses(), (int)UserDatabaseController.GetUserArenaDraws(),
                                                  (int)UserDatabaseController.GetTotalThreeCrownWins(), UserDatabaseController.GetLevel());
    }

    /// <summary>
    /// Only records the target; nothing is opened or scrolled here.
    /// </summary>
    public void SetUpScrollTo(int index)
    {
        IsInfomationOpenView = true;
        IndexView = index;
    }
}
