/*
 * Static handlers for failed GameSparks responses, mostly used for logging and for showing errors
 * to the player. Authentication and log-event errors parse the Errors JSON with SimpleJSON and
 * choose a reaction from its "error" field. The reactions are retrying authentication, showing a
 * banned-account popup or showing a message popup. Authentication and download failures are also
 * reported to BeCastleAnalytics.
 */
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Responses;
using ELRERIA.Firebase;
using GameSparks.RT;

public class ErrorResponse
{
    /// <summary>
    /// Logs the error object. It logs a second line only when the USERNAME entry equals "TAKEN".
    /// Nothing is shown to the player.
    /// </summary>
    public static void RegisterError(RegistrationResponse response)
    {
        Debug.LogError(response.Errors);

        if (!string.IsNullOrEmpty(response.Errors.GetString("USERNAME")))
        {
            string errorCheck = response.Errors.GetString("USERNAME");

            if (errorCheck == "TAKEN")
            {
                Debug.LogError("User Name has been taken!");
            }
        }
    }

    public static void AuthenticationError(AuthenticationResponse response)
    {
        Debug.Log(response.Errors.JSON);
        // The "error" field is first compared as the string "timeout" and then read as the integer
        // 107. Any other value falls through to the last branch.
        var jRes = SimpleJSON.JSON.Parse(response.Errors.JSON);
        if (jRes["error"].Value.Equals("timeout"))
        {
            // A timeout retries authentication through LoadingController. It is logged with code
            // 3, the same code as unrecognised errors. Only the ban case uses 2.
            Singleton<LoadingController>.Instance.GameSparksAuth();
            BeCastleAnalytics.LogAuthenticationFail(response.Errors.JSON, 3);
        }
        else if(jRes["error"].AsInt == 107)
        {
            Singleton<PopupImagniationController>.Instance.ShowBannedAccount();
            BeCastleAnalytics.LogAuthenticationFail(response.Errors.JSON, 2);
        }
        else
        {
            BeCastleAnalytics.LogAuthenticationFail(response.Errors.JSON, 3);
        }
    }

    public static void MatchMakingError(MatchmakingResponse response)
    {
        Debug.Log(response.JSONString);
    }

    public static void packetReceivedError(RTPacket packet)
    {
        Debug.Log("Read Error <<<<<<<< " + packet.OpCode);
        switch (packet.OpCode)
        {
            case PacketType.SPAWN_CARD:
                {
                    packet.Data.GetInt(1);
                    packet.Data.GetInt(2);
                    packet.Data.GetVector3(3);
                    packet.Data.GetInt(4);
                }
                break;
            case PacketType.CARD_ATTACK:
                {
                    packet.Data.GetInt(1);
                    packet.Data.GetInt(2);
                    packet.Data.GetInt(3);
                }
                break;
        }
    }

    public static void DownloadableResponseError(GetDownloadableResponse response)
    {
        Debug.Log("error :  " + response.Errors.JSON);
        BeCastleAnalytics.LogDownloadFail();
    }

    public static void UpgradeCardResponseError(LogEventResponse response)
    {

    }
    /// <summary>
    /// The scene lock is released first, so the UI is unlocked whatever the error code is. Codes
    /// 100 to 106 and 108 each show a popup. Code 107 and any other code show nothing.
    /// </summary>
    public static void ErrorResponseReceive(LogEventResponse response)
    {
        Debug.Log("error :  " + response.Errors.JSON);
        Singleton<LoadingController>.Instance.ActiveLockScene(false);
        // The error code is read as an integer from the "error" field of the Errors JSON. Any
        // value outside 100 to 108 goes to the default branch.
        int error = SimpleJSON.JSON.Parse(response.Errors.JSON)["error"].AsInt;
        switch (error)
        {
            case 100:
                // Code 100 uses the dedicated not-enough-gem popup, not the generic message popup
                // used by the other codes.
                Singleton<PopupImagniationController>.Instance.ShowNotEnoughGem();
                break;
            case 101:
                // Unlike the other message popups, pressing OK here opens the gem shop before
                // hiding the popup root.
                Singleton<PopupImagniationController>.Instance.ShowMessage("error_gem_not_enough", StaticDatagame.KeyLanguageOk, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
                {
                    Singleton<GuiMenuController>.Instance.InfomationUserController.OpenShopGem();
                    Singleton<PopupImagniationController>.Instance.HideRoot();
                });
                break;
            case 102:
                Singleton<PopupImagniationController>.Instance.ShowMessage("error_card_not_enough", StaticDatagame.KeyLanguageOk, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
                {
                    Singleton<PopupImagniationController>.Instance.HideRoot();
                });
                break;
            case 103:
                Singleton<PopupImagniationController>.Instance.ShowMessage("error_card_not_found", StaticDatagame.KeyLanguageOk, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
                {
                    Singleton<PopupImagniationController>.Instance.HideRoot();
                });
                break;
            case 104:
                Singleton<PopupImagniationController>.Instance.ShowMessage("error_card_max_level", StaticDatagame.KeyLanguageOk, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
                {
                    Singleton<PopupImagniationController>.Instance.HideRoot();
                });
                break;
            case 105:
                Singleton<PopupImagniationController>.Instance.ShowMessage("error_chest_not_found", StaticDatagame.KeyLanguageOk, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
                {
                    Singleton<PopupImagniationController>.Instance.HideRoot();
                });
                break;
            case 106:
                Singleton<PopupImagniationController>.Instance.ShowMessage("error_crown_not_enough", StaticDatagame.KeyLanguageOk, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
                {
                    Singleton<PopupImagniationController>.Instance.HideRoot();
                });
                break;
            // Code 107 shows nothing in this handler, although AuthenticationError treats 107 as a
            // banned account.
            case 107:
                break;
            case 108:
                Singleton<PopupImagniationController>.Instance.ShowMessage("error_verified_failed", StaticDatagame.KeyLanguageOk, Singleton<Gamemanager>.Instance.RootCanvasPopup, () =>
                {
                    Singleton<PopupImagniationController>.Instance.HideRoot();
                });
                break;
            default:
                break;
        }
    }
}
