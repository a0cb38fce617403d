/*
 * Builds and shows every in-game popup. Each Show method activates a root Transform, updates the
 * camera on its Canvas, creates a prefab from Resources, attaches it under the root and passes the
 * texts and callbacks to that prefab's data component. Most popups go under Gamemanager's
 * RootCanvasPopup, so several can stack there as siblings. HideRoot is the shared close step that
 * callbacks use: it deactivates that root unless an earlier popup under it is still active.
 * Notification helpers such as NoInternet, DetectedHack and AvailableVersionUpdate build on the
 * one-button ShowMessage and may also pause gameplay, log analytics or quit the app.
 */
using Minevik.Popup;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using MEC;
using System;
using TMPro;

/// <summary>
/// Callers, including code inside this class, reach it through
/// Singleton&lt;PopupImagniationController&gt;.Instance.
/// </summary>
public class PopupImagniationController : Singleton<PopupImagniationController>
{

    #region BUY-CARD-PAY-GEM
    /// <summary>
    /// Shows the replace-quest confirmation for quest id. Its single callback decides between a
    /// gem-shortage message and sending the replace request.
    /// </summary>
    public void ShowReplaceQuest(int id)
    {
        var popupUI = Singleton<Gamemanager>.Instance.RootCanvasPopup;
        popupUI.gameObject.SetActive(true);
        Config.UpdateCamera(popupUI.GetComponent<Canvas>());

        // The prefab is parented with worldPositionStays false, so it keeps its prefab-local
        // layout instead of being moved to keep a world position.
        GameObject popup = Instantiate(Resources.Load("PrefabsData/Popup/replaceQuest") as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(Singleton<Gamemanager>.Instance.RootCanvasPopup, false);

        popup.GetComponent<PopupData>().Setup(() =>
        {
            // Gems are only compared against 10 here, not deducted. With 9 gems the failure
            // message is shown; with 10 or more the request is sent.
            if (UserDatabaseController.GetGem() < 10)
            {
                Singleton<PopupImagniationController>.Instance.ShowMessage(
                      StaticDatagame.KeyLanguageTitlePopupGemPurchaseFaild,
                      StaticDatagame.KeyLanguageDescriptionShopGemPurchaseFail,
                      StaticDatagame.KeyLanguageOk,
                      Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
                      {
                          // On OK from the shortage message, the shop is snapped to page 0, the
                          // popup root is closed and the quest UI is deactivated.
                          Singleton<GuiMenuController>.Instance.ShopUI.SnapTo(0);
                          HideRoot();

                          Singleton<QuestController>.Instance.gameObject.SetActive(false);
                      });
            }
            else
            {
                // The request goes out before the root is hidden. Any result handling happens
                // outside this method.
                ClientRequest.ReplaceQuest(id);
                HideRoot();
            }
        });
    }
	#endregion

	#region SHOW-POPUP-MESSAGE

    /// <summary>
    /// Prefab path shared by all ShowMessage overloads and ShowMessageWithoutCamera; they differ
    /// only in the popup type and the Setup overload they call.
    /// </summary>
    private string popupPath = "PrefabsData/Popup/Popup";

    /// <summary>
    /// One-button popup with title. actionButtonOk runs on the button; closing the root is left to
    /// that action, as in the helpers below that call HideRoot inside it.
    /// </summary>
    public void ShowMessage(string title, string message, string nameButtonYes, Transform root, System.Action actionButtonOk)
    {
        // The root is activated before the popup is added. A root hidden earlier by HideRoot would
        // otherwise keep the new popup invisible.
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        popup.GetComponent<PopupData>().Setup(PopupData.TypeNormalPopup.OneButtonYes, nameButtonYes, message, actionButtonOk, title);
    }

    /// <summary>
    /// Same as the titled one-button popup, but paramsObj is handed on to PopupData.Setup with the
    /// message.
    /// </summary>
    public void ShowMessage(string title, string message, string[] paramsObj, string nameButtonYes, Transform root, System.Action actionButtonOk)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        popup.GetComponent<PopupData>().Setup(PopupData.TypeNormalPopup.OneButtonYes, nameButtonYes, message, actionButtonOk, title, paramsObj);
    }
        
    /// <summary>
    /// One-button popup that also takes an action for the X button, using the Setup overload
    /// without a popup type.
    /// </summary>
    public void ShowMessage(System.Action actionButtonOk, System.Action actionButtonX, string title, string message, string nameButtonYes, Transform root)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        popup.GetComponent<PopupData>().Setup(nameButtonYes, message, actionButtonOk, actionButtonX, title);
    }

    /// <summary>
    /// Same as the titled one-button ShowMessage, except Config.UpdateCamera is not called, so the
    /// root's Canvas camera is left as it is.
    /// </summary>
    public void ShowMessageWithoutCamera(string title, string message, string nameButtonYes, Transform root, System.Action actionButtonOk)
    {
        root.gameObject.SetActive(true);

        GameObject popup = Instantiate(Resources.Load(popupPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        popup.GetComponent<PopupData>().Setup(PopupData.TypeNormalPopup.OneButtonYes, nameButtonYes, message, actionButtonOk, title);
    }

    /// <summary>
    /// One-button popup without a title: it uses the OneButtonYesWithOutTitle type and passes an
    /// empty title.
    /// </summary>
    public void ShowMessage(string message, string nameButtonYes, Transform root, System.Action actionButtonOk)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        popup.GetComponent<PopupData>().Setup(PopupData.TypeNormalPopup.OneButtonYesWithOutTitle, nameButtonYes, message, actionButtonOk, "");
    }

    /// <summary>
    /// Yes/No popup without a title (YesNoQuestion type, empty title); each button runs its own
    /// action.
    /// </summary>
    public void ShowMessage(string message, string nameButtonYes, string nameButtonNo, Transform root, System.Action actionButtonOk, System.Action actionButtonNo)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        popup.GetComponent<PopupData>().Setup(PopupData.TypeNormalPopup.YesNoQuestion, nameButtonYes, nameButtonNo, message, actionButtonOk, actionButtonNo, "");
    }

    /// <summary>
    /// Yes/No popup with a title, using the YesNoQuestionWithTitle type.
    /// </summary>
    public void ShowMessage(string title, string message, string nameButtonYes, string nameButtonNo, Transform root, System.Action actionButtonOk, System.Action actionButtonNo)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        popup.GetComponent<PopupData>().Setup(PopupData.TypeNormalPopup.YesNoQuestionWithTitle, nameButtonYes, nameButtonNo, message, actionButtonOk, actionButtonNo, title);
    }

    /// <summary>
    /// Titled Yes/No popup that also passes param through to Setup.
    /// </summary>
    public void ShowMessage(string title, string message, string[] param, string nameButtonYes, string nameButtonNo, Transform root, System.Action actionButtonOk, System.Action actionButtonNo)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        popup.GetComponent<PopupData>().Setup(PopupData.TypeNormalPopup.YesNoQuestionWithTitle, nameButtonYes, nameButtonNo, message, actionButtonOk, actionButtonNo, title, param);
    }
    #endregion

    #region POPUP-CHEST-PAY-GEM
    private string popupBuyChestPath = "PrefabsData/Popup/Shop/PopupBuyChest";
    /// <summary>
    /// Looks up both sprites by the enum's integer value. SpriteChests and SpriteSpinGlow must have
    /// one entry per KindOfChest value, in enum order.
    /// </summary>
    private static void SetupIconChest(KindOfChest kindOfChest, ref Sprite iconChest, ref Sprite spin)
    {
        iconChest = Singleton<GuiMenuController>.Instance.SpriteChests.Data[(int)kindOfChest];
        spin = Singleton<GuiMenuController>.Instance.SpriteSpinGlow.Data[(int)kindOfChest];
    }
    /// <summary>
    /// Shows the gem-purchase chest popup with the reward breakdown, price and the buy and cancel
    /// callbacks.
    /// </summary>
    public void ShowPopupChest(string nameChest, string nameArena, int coinReward, int numberCardCommon, int numberCardRare, int numberCardEpic, int numberCardLegend, KindOfChest kindOfChest, string price, Transform root, System.Action actionButtonOk, System.Action actionButtonNo)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupBuyChestPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        Sprite iconChest = null;
        Sprite spin = null;
        SetupIconChest(kindOfChest, ref iconChest, ref spin);
        // Total shown is the sum of the four rarity counts. For example, 3 common, 2 rare, 1 epic
        // and 0 legend gives 6.
        int totalCard = numberCardCommon + numberCardRare + numberCardEpic + numberCardLegend;
        popup.GetComponent<PopupChestData>().Setup(iconChest, nameChest, nameArena, coinReward, totalCard, numberCardCommon, numberCardRare, numberCardEpic, numberCardLegend, price, spin, actionButtonOk, actionButtonNo);
    }

	#endregion

	#region POPUP-COIN-PAY-GEM
	string popupBuyCoin = "PrefabsData/Popup/Shop/PopupBuyCoin";
    /// <summary>
    /// Shows the coin-pack purchase popup; namePackCoin is accepted but not passed to Setup.
    /// </summary>
    public void ShowPopupCoin(string namePackCoin, string desciption, string price, Sprite icon, Transform root, System.Action actionButtonOk, System.Action actionButtonNo)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupBuyCoin) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
		popup.GetComponent<PopupCoinData>().Setup(icon, desciption, price, actionButtonOk, actionButtonNo);
    }
	#endregion

	#region POPUP-CARD-PAY-GEM
	string popupBuyCard = "PrefabsData/Popup/Shop/PopupBuyCard";
	/// <summary>
	/// Shows the card purchase popup under root; UpdatePrice later finds it again by searching the
	/// popup root.
	/// </summary>
	public void ShowPopupCard(int idCard, int numberCardLittle, string descriptionCardLittle, string priceCardLittle, Transform root, System.Action actionButtonBuyCardLittle, System.Action actionButtonNo, Sprite icon)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupBuyCard) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
		popup.GetComponent<PopupCardData>().Setup(idCard, numberCardLittle, descriptionCardLittle, priceCardLittle, actionButtonBuyCardLittle, actionButtonNo, icon);
    }

    /// <summary>
    /// Updates the price on the PopupCardData found under RootCanvasPopup. ShowPopupCard must have
    /// placed that popup under this root first. GetComponentInChildren returns the first match on
    /// an active object.
    /// </summary>
    public void UpdatePrice(string priceCardLittle, int current, int target)
	{
		Singleton<Gamemanager>.Instance.RootCanvasPopup.GetComponentInChildren<PopupCardData>().UpdatePrice(priceCardLittle, current, target);
	}
	#endregion

	#region POPUP-SELECT-LANGUAGE
	string selectLanguagePath = "PrefabsData/Popup/Language/SelectedLanguage";
	/// <summary>
	/// Shows the language picker. Unlike the other popups, it destroys itself instead of relying on
	/// HideRoot.
	/// </summary>
	public void ShowSelectLanguage(Transform root, System.Action choose)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        var popup = Instantiate(Resources.Load(selectLanguagePath) as GameObject);
        popup.transform.SetParent(root, false);

        var button = popup.GetComponent<SelectLanguageController>().Button;
        // choose runs when the button is clicked. The popup instance is destroyed only when the
        // click-complete event fires.
        button.TaskClick += () =>
        {
            choose();
        };
        button.TaskCLickComplete += () =>
        {
            Destroy(popup);
        };
    }

    /// <summary>
    /// Shows the gem-shortage popup. OK opens the gem shop and closes the root; X only closes the
    /// root.
    /// </summary>
    public void ShowNotEnoughGem()
    {
        Singleton<PopupImagniationController>.Instance.ShowMessage(
            () =>
            {
                Singleton<GuiMenuController>.Instance.InfomationUserController.OpenShopGem();
                Singleton<PopupImagniationController>.Instance.HideRoot();
            },
            () =>
            {
                Singleton<PopupImagniationController>.Instance.HideRoot();
            },
            StaticDatagame.KeyLanguageTitlePopupGemPurchaseFaild,
            StaticDatagame.KeyLanguageDescriptionShopGemPurchaseFail,
            StaticDatagame.KeyLanguageVisitShop,
            Singleton<Gamemanager>.Instance.RootCanvasPopup);
    }
    #endregion POPUP-SELECT-LANGUAGE

    #region SHOW-POPUP-RATE-US

    string rateUltimatePath = "PrefabsData/Popup/Rate/RateUltimate";
    string feedbackQuestionPath = "PrefabsData/Popup/Rate/FeedbackQuestion";
    string feedbackPath = "PrefabsData/Popup/Rate/Feedback";

    /// <summary>
    /// Shows the rate popup. The button handler logs the star count and then either sends the
    /// player to the store page or opens the feedback flow. initStar is not used; Setup always
    /// receives 0.
    /// </summary>
    public void ShowRateUs(string title, string message, Transform root, System.Action actionButtonRate,int initStar =0)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(rateUltimatePath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);

        PopupRateData rateData = popup.GetComponent<PopupRateData>();
        rateData.Setup(title, message, () =>
        {
            // While the lock image is shown, a press does nothing and the popup stays open.
            if (rateData.LockRateImage.activeSelf)
            {                
                return;
            }


            // The caller's action runs first, before analytics and the star check read
            // RateController.numberStarRate.
            actionButtonRate();

            ELRERIA.Firebase.BeCastleAnalytics.LogReviewRate(
                UserDatabaseController.GetCurrentArena().code,
                UserDatabaseController.GetUserID(),
                Singleton<GuiMenuController>.Instance.RateController.numberStarRate
                );

            // Three or more stars opens the store listing; for example, 2 stars takes the feedback
            // path. Both branches store StateRateGame = 2 in PlayerPrefs.
            if (Singleton<GuiMenuController>.Instance.RateController.numberStarRate >= 3)
            {
                Application.OpenURL("http://play.google.com/store/apps/details?id=com.ixvavex.battlerush");
                PlayerPrefs.SetInt("StateRateGame", 2);
                Singleton<PopupImagniationController>.Instance.HideRoot();
            }
            else
            {
                PlayerPrefs.SetInt("StateRateGame", 2);
                ELRERIA.Firebase.BeCastleAnalytics.LogReviewFeedbackOpen(
                    UserDatabaseController.GetCurrentArena().code,
                    UserDatabaseController.GetUserID()
                );
                // Feedback path: a Yes/No question, then on Yes a feedback form with isFeedback
                // true so the sent text is logged. Each exit closes the root.
                Singleton<PopupImagniationController>.Instance.ShowFeedbackQuestion(StaticDatagame.KeyLanguageFeedbackTitle, StaticDatagame.KeyLanguageRateDescription2, StaticDatagame.KeyLanguageOk, StaticDatagame.KeyLanguageNo, Singleton<Gamemanager>.Instance.RootCanvasPopup, () => {
					Singleton<PopupImagniationController>.Instance.ShowFeedback(StaticDatagame.KeyLanguageFeedbackTitle, StaticDatagame.KeyLangugeButtonSend, Singleton<Gamemanager>.Instance.RootCanvasPopup,
                            () => 
                            {
                                Singleton<PopupImagniationController>.Instance.HideRoot();

							}, () => { Singleton<PopupImagniationController>.Instance.HideRoot(); }, true);
                }, () => 
                {
                    Singleton<PopupImagniationController>.Instance.HideRoot();
                });
            }
        }, 0);
    }

    /// <summary>
    /// Shows the question popup that asks whether the player wants to leave feedback.
    /// </summary>
    public void ShowFeedbackQuestion(string title, string message, string nameButtonOk, string nameButtonNo, Transform root, System.Action actionButtonOk, System.Action actionButtonNo)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(feedbackQuestionPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);
        // Wrappers call the caller's actions when the button is pressed, not when the popup is set
        // up.
        popup.GetComponent<PopupFeedbackQuestionData>().Setup(title, message, nameButtonOk, nameButtonNo, () => {
            actionButtonOk();
        }, () => {
            actionButtonNo();
        });
    }

    /// <summary>
    /// Shows the feedback text form. isFeedback controls only whether the typed text is sent to
    /// analytics on OK.
    /// </summary>
    public void ShowFeedback(string title, string nameButtonOk, Transform root, System.Action actionButtonOk, System.Action actionButtonExit, bool isFeedback = false)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(feedbackPath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);

        var popupData = popup.GetComponent<PopupFeedbackData>();
        // The OK action runs before the message text is read for logging, so the log reads the
        // text after that action.
        popupData.Setup(title, nameButtonOk, () =>
        {
            actionButtonOk();

            if(isFeedback)
            {
                ELRERIA.Firebase.BeCastleAnalytics.LogReviewFeedbackSend(
                    UserDatabaseController.GetCurrentArena().code,
                    UserDatabaseController.GetUserID(),
                    popupData.MessagePopup.text
                );
            }
        }, () =>
        {
            // Closing always logs the close event first, then runs actionButtonExit.
            ELRERIA.Firebase.BeCastleAnalytics.LogReviewFeedbackClose(
                UserDatabaseController.GetCurrentArena().code,
                UserDatabaseController.GetUserID()
            );

            actionButtonExit();
        });
    }
    #endregion

    #region POPUP-COIN-GEM-FREE

    string popupBuyCoinGemFreePath = "PrefabsData/Popup/Shop/PopupBuyCoinGemFree";

    /// <summary>
    /// Shows the free coin/gem claim popup. Setup's last two arguments are fixed to false and null
    /// here.
    /// </summary>
    public void ShowPopupFreeCoinGem(Sprite icon, string message, string nameButtonClaim, int value, Transform root, System.Action actionButtonClaim, System.Action actionButtonVideo)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupBuyCoinGemFreePath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);

        popup.GetComponent<PopupCoinGemFreeData>().Setup(icon, message, nameButtonClaim, value, actionButtonClaim, actionButtonVideo, false, null);
    }
    #endregion

    #region POPUP-CARD-FREE

    string popupBuyCardFreePath = "PrefabsData/Popup/Shop/PopupBuyCardFree";

    /// <summary>
    /// Shows the free card claim popup; it fills Setup's trailing arguments the same way as the
    /// free coin/gem popup.
    /// </summary>
    public void ShowPopupFreeCard(int idCard, string message, string nameButtonClaim, int value, Transform root, System.Action actionButtonClaim, System.Action actionButtonVideo)
    {
        root.gameObject.SetActive(true);
        Config.UpdateCamera(root.GetComponent<Canvas>());

        GameObject popup = Instantiate(Resources.Load(popupBuyCardFreePath) as GameObject, Vector3.zero, Quaternion.identity);
        popup.transform.SetParent(root, false);

        popup.GetComponent<PopupCardFreeData>().Setup(idCard, message, nameButtonClaim, value, actionButtonClaim, actionButtonVideo, false, null);
    }

    #endregion POPUP-CARD-FREE

    #region POPUP-VIEW-CASTLE-IN-ARENA

    /// <summary>
    /// Creates the castle view popup and returns its data component so the caller can keep driving
    /// it. actionButtonLeft and actionButtonRight are not passed on.
    /// </summary>
    public PopupViewCastleArenaData ShowViewCastlePopup(
        string title, int trophy, List<int> idCards, 
        Transform root, System.Action actionButtonLeft, System.Action actionButtonRight,
        System.Action actionButtonExit)
    {
        // The prefab comes from ViewCastleController on GuiMenuController, not from Resources, and
        // root is not activated here.
        var popup = Instantiate(Singleton<GuiMenuController>.Instance.GetComponent<ViewCastleController>().PopupViewCastleUI, Vector3.zero, Quaternion.identity);

        // The camera is set on the popup's own Canvas, not on root's.
        Config.UpdateCamera(popup.GetComponent<Canvas>());

        popup.transform.SetParent(root, false);

        var popupViewCastle = popup.GetComponent<PopupViewCastleArenaData>();

        popupViewCastle.Setup(title, trophy, idCards, actionButtonExit);
        return popupViewCastle;
    }

    #endregion
    #region POPUP-NO-INTERNET
    /// <summary>
    /// Notifies that no video ad is available; OK just closes the root.
    /// </summary>
    public void NoAvaiableVideoAds()
    {
        Singleton<PopupImagniationController>.Instance.ShowMessage(StaticDatagame.KeyLanguageNotification,
          StaticDatagame.KeyLanguageVideoNotAvaiable,
          StaticDatagame.KeyLanguageOk,
          Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
          {
              Singleton<PopupImagniationController>.Instance.HideRoot();
          });
    }
    /// <summary>
    /// Shows a coming-soon notice that closes the root on OK.
    /// </summary>
    public void CommingSoon()
    {
        Singleton<PopupImagniationController>.Instance.ShowMessage(StaticDatagame.KeyLanguageNotification,
          StaticDatagame.KeyLanguagePopupCommingSoon,
          StaticDatagame.KeyLanguageOk,
          Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
          {
              Singleton<PopupImagniationController>.Instance.HideRoot();
          });
    }
    #endregion


    /// <summary>
    /// Set while the no-internet popup is open so repeated disconnect reports do not stack copies;
    /// cleared by the popup's OK callbacks.
    /// </summary>
    private bool isShowNoInternet;

    /// <summary>
    /// Handles a lost connection once per open popup. It may close open popups, ends opponent
    /// waiting during gameplay, then asks the player to acknowledge.
    /// </summary>
    public void NoInternet()
    {
        if (isShowNoInternet)
        {
            return;
        }

        // Outside a tutorial, every popup under the root is hidden first. Each child there must
        // carry a PopupDataBase component.
        if (Singleton<TutorialController>.Instance == null)
        {
            foreach (Transform child in Singleton<Gamemanager>.Instance.RootCanvasPopup)
            {
                child.GetComponent<PopupDataBase>().HidePopup();
            }
        }
        // In the gameplay scene, the opponent wait is cut to zero and faded out, and the match is
        // marked disconnected.
        if (SceneManager.GetActiveScene().name.Equals(StaticDatagame.GetNameSceneGamePlay()))
        {
            if (Singleton<GuiLevelController>.Instance.WaitOpponent != null)
            {
                Singleton<GuiLevelController>.Instance.WaitOpponent.WaitTime = 0.0f;
                Singleton<GuiLevelController>.Instance.WaitOpponent.FadeOut(Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.TimeFadeWaitOpponent);
            }
            GamePlayDataController.Instance.isDisConnect = true;
        }
        // OK closes the root, shows the reconnect loading screen and clears the guard so a later
        // disconnect can show the popup again.
        Singleton<PopupImagniationController>.Instance.ShowMessage(StaticDatagame.KeyLanguagePopupSettingInternetTitle,
          StaticDatagame.KeyLanguagePopupSettingInternetDescription,
          StaticDatagame.KeyLanguageOk,
          Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
          {
              Singleton<PopupImagniationController>.Instance.HideRoot();
              Singleton<LoadingController>.Instance.ShowLoadingWhenDisconnect();
              isShowNoInternet = false;
          });

        // The flag is set after the popup is created; until OK is pressed, further calls return
        // early.
        isShowNoInternet = true;
    }

    /// <summary>
    /// Connection-lost popup used on reopen: OK clears the guard and quits the application instead
    /// of showing loading.
    /// </summary>
    public void NoInternetReopenApp()
    {
        Singleton<PopupImagniationController>.Instance.ShowMessage(StaticDatagame.KeyLanguagePopupSettingInternetTitle,
          StaticDatagame.KeyLanguagePopupSettingInternetDescription,
          StaticDatagame.KeyLanguageOk,
          Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
          {
              Singleton<PopupImagniationController>.Instance.HideRoot();
              isShowNoInternet = false;
              Application.Quit();
          });
    }

    /// <summary>
    /// Deactivates RootCanvasPopup unless a popup other than the last child is still active.
    /// </summary>
    public void HideRoot()
    {
        // With zero or one child, the root is deactivated without checking.
        if (Singleton<Gamemanager>.Instance.RootCanvasPopup.childCount > 1)
        {
            try
            {
                // The loop stops before the last child, so the most recently added popup alone
                // never keeps the root open. For example, with three children where only index 2
                // is active, indices 0 and 1 are checked, none is active, and the root is hidden.
                for (int i = 0; i < Singleton<Gamemanager>.Instance.RootCanvasPopup.childCount - 1; i++)
                {
                    if (Singleton<Gamemanager>.Instance.RootCanvasPopup.GetChild(i).gameObject.activeSelf)
                    {
                        return;
                    }
                }
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        Singleton<Gamemanager>.Instance.RootCanvasPopup.gameObject.SetActive(false);
    }

    #region NOTIFICATION-NORMAL

    /// <summary>
    /// Shows a notification whose message is the given key; OK closes the root.
    /// </summary>
    public void UserQuitBattle(string key)
    {
        Singleton<PopupImagniationController>.Instance.ShowMessage(StaticDatagame.KeyLanguageNotification,
            key,
            StaticDatagame.KeyLanguageOk,
            Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
            {
                Singleton<PopupImagniationController>.Instance.HideRoot();
            });
    }
    #endregion

    #region NOTIFICATION-AVAIABLE-NEW-VERSION-IN-MARKET

    /// <summary>
    /// Announces a new store version. OK logs the update, opens the store page, closes the root and
    /// quits the app.
    /// </summary>
    public void AvailableVersionUpdate()
    {
        Singleton<PopupImagniationController>.Instance.ShowMessage(StaticDatagame.KeyNewVersionAvailableTitle,
          StaticDatagame.KeyNewVersionAvailableDescription,
          StaticDatagame.KeyNewVersionUpdate,
          Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
          {
              // The arena lookup uses ?. so the log call can go ahead even when no current arena
              // is available.
              ELRERIA.Firebase.BeCastleAnalytics.LogUpdateNewVersion(
                UserDatabaseController.GetCurrentArena()?.code,
                UserDatabaseController.GetUserID(),
                Application.version);
              Application.OpenURL("http://play.google.com/store/apps/details?id=com.ixvavex.battlerush");
              Singleton<PopupImagniationController>.Instance.HideRoot();
              Application.Quit();
          });
    }
    #endregion

    #region NOTIFICATION-DETECTED-HACK

    /// <summary>
    /// Freezes an active match and shows a quit-only popup.
    /// </summary>
    public void DetectedHack()
    {
        // Gameplay is torn down only when a match type is set. From menus, the popup is shown
        // without it.
        if (Config.GameplayType != GAMEPLAY_TYPE.NONE)
        {
            StaticDatagame.IsPause = true;
            Singleton<GuiLevelController>.Instance.enemyPositionBattleManager.Pause();
            // The arrow-firing coroutine handles of both towers are killed through MEC so neither
            // tower keeps shooting while paused.
            Timing.KillCoroutines(Singleton<GuiLevelController>.Instance.GetTower.handleFireArrow);
            Timing.KillCoroutines(Singleton<GuiLevelController>.Instance.GetTowerEnemy.handleFireArrow);

            Singleton<GuiLevelController>.Instance.TimeBattle.DisposableAll();
            Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.DisposeAllCard();
        }

        // The only button closes the root and quits the application.
        Singleton<PopupImagniationController>.Instance.ShowMessage(StaticDatagame.KeyHackDetectedTitle,
        StaticDatagame.KeyHackDetectedDescription,
        StaticDatagame.KeyButtonQuit,
        Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
        {
            Singleton<PopupImagniationController>.Instance.HideRoot();
            Application.Quit();
        });
    }
    #endregion

    #region POPUP-BANNED-ACCOUNT
    /// <summary>
    /// Tells the player the account is banned; OK closes the root and quits.
    /// </summary>
    public void ShowBannedAccount()
    {
        Singleton<PopupImagniationController>.Instance.ShowMessage(
            StaticDatagame.KeyBannedAccountTitle,
            StaticDatagame.KeyBannedAccountDescription,
            StaticDatagame.KeyLanguageOk,
            Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
            {
                Singleton<PopupImagniationController>.Instance.HideRoot();
                Application.Quit();
            });
    }
    #endregion
}
