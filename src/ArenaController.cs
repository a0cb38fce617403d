/*
 * Runs the arena matchmaking popup while the player waits for an opponent. Enabling it resets the
 * elapsed-seconds counter, starts three repeating timers (tips, animated dots, elapsed time) and
 * sends a matchmaking request for the current arena and trophy count. After 30 ticks of the
 * one-second timer the popup hides itself, which also cancels the server request. MatchNotFound
 * and ShowMatchFound end the search, log analytics with the elapsed seconds, hide the root popup
 * canvas and start a bot or arena battle. DisableAll sets the counter to 30 and stops every timer.
 */
using System;
using GameSparks.Api.Messages;
using UniRx.Async;
using UnityEngine;
using ELRERIA;
using ELRERIA.Firebase;

public class ArenaController : PopupDataBase
{
    public LanguageTextMeshProUGUIManager tipText;
    public TMPro.TextMeshProUGUI estimateText;
    public TMPro.TextMeshProUGUI searchText;
    public UnityEngine.UI.Image findingImage;
    /// <summary>
    /// Seconds since the search started, advanced once per second by UpdateEstimateText; every
    /// analytics call below reports this value as the waiting time.
    /// </summary>
    private int timeCount;
    public GameObject matchFoundPrefab;
    public bool isFindingMatch;
    public AudioSEStruct AudioMatchMakingSuccess;

    private void OnEnable()
    {
        timeCount = 0;
        estimateText.text = "<size=16>Estimate time " + timeCount + " sec</size>";
        searchText.text = "<size=28>Searching for opponent</size>";
        // Tips start after 2 s and change every 5 s, the dots advance every 0.5 s, and the counter
        // ticks every second starting 1 s after enable.
        InvokeRepeating(nameof(RandomTip), 2f, 5f);
        InvokeRepeating(nameof(UpdateSearchText), 0.5f, 0.5f);
        InvokeRepeating(nameof(UpdateEstimateText), 1f, 1f);
        // The current arena code is passed as both of the first two arguments, and the trophy
        // count is truncated to int; CancelRequest sends the same three values.
        ClientRequest.MatchMakingRequest(UserDatabaseController.GetCurrentArena().code, UserDatabaseController.GetCurrentArena().code, (int)UserDatabaseController.GetTrophy());
        isFindingMatch = true;
        // Loads campaign data when the list is either null or empty.
        if (Gamemanager.Instance.DataCampaign == null || Gamemanager.Instance.DataCampaign.Count == 0)
        {
            Config.LoadCampaign();
        }
    }

    private void OnDisable()
    {
        isFindingMatch = false;
        // CancelInvoke with no arguments stops every method scheduled with Invoke or
        // InvokeRepeating on this component, which covers all three timers.
        CancelInvoke();
    }

    public void RandomTip()
    {
        // The int overload of Random.Range excludes its upper bound, so with tipNumber 5 the term
        // is TxtLoadingTip1 to TxtLoadingTip5.
        tipText?.SetTerm("TxtLoadingTip" + UnityEngine.Random.Range(1, LoadingController.Instance.tipNumber + 1));
    }

    public void UpdateSearchText()
    {
        // Cycles through zero to three trailing dots by matching the exact current string; if the
        // text holds anything else, no case matches and the dots stop changing.
        switch (searchText.text)
        {
            case "<size=28>Searching for opponent</size>":
                searchText.text = "<size=28>Searching for opponent.</size>";
                break;
            case "<size=28>Searching for opponent.</size>":
                searchText.text = "<size=28>Searching for opponent..</size>";
                break;
            case "<size=28>Searching for opponent..</size>":
                searchText.text = "<size=28>Searching for opponent...</size>";
                break;
            case "<size=28>Searching for opponent...</size>":
                searchText.text = "<size=28>Searching for opponent</size>";
                break;
        }
    }

    public void UpdateEstimateText()
    {
        timeCount += 1;
        estimateText.text = "<size=16>Estimate time " + timeCount + " sec</size>";
        // At 30 seconds the popup closes itself; HidePopup cancels the server request, so a
        // timeout counts as a cancellation.
        if (timeCount >= 30)
        {
            HidePopup();
        }
    }

    public void DisableAll()
    {
        isFindingMatch = false;
        timeCount = 30;
        CancelInvoke();
    }

    public void CancelRequest()
    {
        isFindingMatch = false;
        // The cancellation is logged with the elapsed seconds before the server is asked to
        // cancel.
        BeCastleAnalytics.LogArenaMatchCancle(
            UserDatabaseController.GetCurrentArena().code,
            (int)UserDatabaseController.GetTrophy(),
            timeCount
        );
        ClientRequest.CancelMatchMakingRequest(
            UserDatabaseController.GetCurrentArena().code,
            UserDatabaseController.GetCurrentArena().code,
            (int)UserDatabaseController.GetTrophy()
        );
    }

    public override void HidePopup()
    {
        // Every way of hiding this popup cancels the matchmaking request and returns the menu to
        // HOME.
        CancelRequest();
        Singleton<GuiMenuController>.Instance.CurrentIndex = IEButtonMenu.HOME;
        Singleton<GuiMenuController>.Instance.PreviousIndex = IEButtonMenu.HOME;
        gameObject.SetActive(false);
        CancelInvoke();
    }

    public override void ShowPopupAka()
    {
        // The object is activated before the base call, so OnEnable starts the search first.
        gameObject.SetActive(true);
        base.ShowPopupAka();
    }

    public void MatchNotFound(MatchNotFoundMessage message)
    {
        // The same success sound plays when no human opponent is found, because a bot battle
        // follows.
        SoundManager.Instance.PlaySoundEffect(AudioMatchMakingSuccess.Name, AudioMatchMakingSuccess.Volume, AudioMatchMakingSuccess.TimeDelay);
        CancelInvoke();
        isFindingMatch = false;
        // The bot data carried in the message's script JSON is parsed before the BOT battle is
        // started below.
        Config.ParseBotData(message.ScriptData.JSON);
        BeCastleAnalytics.LogArenaMatchBot(
            UserDatabaseController.GetCurrentArena().code,
            (int)UserDatabaseController.GetTrophy(),
            timeCount
        );
        Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
        DisableAll();
        Gamemanager.Instance.StartBattleType(GAMEPLAY_TYPE.BOT);
    }

    public async void ShowMatchFound(MatchFoundMessage message)
    {
        SoundManager.Instance.PlaySoundEffect(AudioMatchMakingSuccess.Name, AudioMatchMakingSuccess.Volume, AudioMatchMakingSuccess.TimeDelay);
        var opponentTrophies = 0;
        // Keeps the trophies of any player whose ID differs from the local user; if several differ
        // the last one wins, and if none does, 0 is logged.
        for (var i = 0; i < Config.RTBattlePlayers.Count; i++)
        {
            if (Config.RTBattlePlayers[i].ID != Config.userID)
            {
                opponentTrophies = Config.RTBattlePlayers[i].trophies;
            }
        }
        BeCastleAnalytics.LogArenaMatchSuccess(
            UserDatabaseController.GetCurrentArena().code,
            (int)UserDatabaseController.GetTrophy(),
            opponentTrophies,
            timeCount
        );
        CancelInvoke();
        isFindingMatch = false;
        // Waits without blocking until the battle connection flag is set, and only then hides the
        // popups and starts the ARENA battle.
        await UniTask.WaitUntil(() => GameSparksManager.Instance.isBattleConnect);
        Gamemanager.Instance.RootCanvasPopup.gameObject.SetActive(false);
        DisableAll();
        Gamemanager.Instance.StartBattleType(GAMEPLAY_TYPE.ARENA);
    }
}
