/*
 * Sends every request the client makes to the GameSparks backend, along two paths. Account,
 * matchmaking, shop, quest and chest calls build an SDK request with fluent setters and send it
 * asynchronously: success goes to a matching ClientReceive handler and, where one is given,
 * failure goes to ErrorResponse. Battle messages are instead packed into RTData under small
 * integer keys and passed through SendRTData with an opcode and a delivery intent. Several
 * purchase and quest calls raise LoadingController's scene lock before sending. Apart from the two
 * social-login methods, every method is static and keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.RT;

public class ClientRequest
{
    /// <summary>
    /// The email is sent as the user name. Send returns at once; the reply arrives later in
    /// RegisterResponse, or in RegisterError on failure.
    /// </summary>
    public static void RegisterRequest(string _displayName, string email, string password)
    {
        new RegistrationRequest().SetDisplayName(_displayName).SetUserName(email).SetPassword(password).Send((registrationResponse) =>
        { ClientReceive.RegisterResponse(registrationResponse); }, (response) => { ErrorResponse.RegisterError(response); });
    }

    /// <summary>
    /// Email and password login. It uses the same success and error handlers as the Facebook,
    /// Google Play and device logins, so AuthenticationResponse receives the reply whichever way
    /// the player signed in.
    /// </summary>
    public static void AuthenticationRequest(string email, string password)
    {
        new AuthenticationRequest().SetUserName(email).SetPassword(password).Send((authenticationResponse) =>
        {
            ClientReceive.AuthenticationResponse(authenticationResponse);
        }, (response) => { ErrorResponse.AuthenticationError(response); });
    }
    /// <summary>
    /// Unlike its neighbours this is an instance method, so the caller needs a ClientRequest object
    /// to use it.
    /// </summary>
    public void FBAuthenticationRequest(string accessToken, string code)
    {
        new FacebookConnectRequest().SetAccessToken(accessToken).SetCode(code).Send((authenticationResponse) =>
        {
            ClientReceive.AuthenticationResponse(authenticationResponse);
        }, (response) => { ErrorResponse.AuthenticationError(response); });
    }

    /// <summary>
    /// Also an instance method, with the same routing as the Facebook login.
    /// </summary>
    public void GooglePlayAuthenticationRequest(string token, string code)
    {
        new GooglePlayConnectRequest().SetAccessToken(token).SetCode(code).Send((authenticationResponse) =>
        {
            ClientReceive.AuthenticationResponse(authenticationResponse);
        }, (response) => { ErrorResponse.AuthenticationError(response); });
    }
    public static void DeviceAuthenticationRequest(string displayName)
    {   
        // Split always returns at least one element, so Length - 1 is always in range. An OS
        // string with no spaces is used whole as the version. For example, "iOS 14.2" splits into
        // ["iOS", "14.2"], which gives "14.2".
        string[] lastword = SystemInfo.operatingSystem.Split(' ');
        string value2 = lastword[lastword.Length - 1];
        // These extra fields go to the server with the device login: app version, device model and
        // the OS string, both whole and as its last token.
        GSRequestData scriptData = new GSRequestData();
        scriptData.AddString("appVersion", Application.version);
        scriptData.AddString("device", SystemInfo.deviceModel);
        scriptData.AddString("appCode", "");
        scriptData.AddString("osName", SystemInfo.operatingSystem);
        scriptData.AddString("osVersion", value2);
        new DeviceAuthenticationRequest().SetDisplayName(displayName).SetScriptData(scriptData).Send((authenticationResponse) =>
        {
            ClientReceive.AuthenticationResponse(authenticationResponse);
        }, (response) => { ErrorResponse.AuthenticationError(response); });
    }

    /// <summary>
    /// Starts matchmaking for the given group and short code, with skill as the rating.
    /// </summary>
    public static void MatchMakingRequest(string matchGroup, string matchShortCode, int skill)
    {
        new MatchmakingRequest().SetMatchGroup(matchGroup).SetMatchShortCode(matchShortCode).SetSkill(skill).Send((matchmakingResponse) =>
        {
            ClientReceive.MatchMakingResponse(matchmakingResponse);
        }, (response) => { ErrorResponse.MatchMakingError(response); });
    }
    /// <summary>
    /// This builds the same request as MatchMakingRequest with action "cancel" added. Start and
    /// cancel replies share MatchMakingResponse and MatchMakingError, so those handlers must cope
    /// with both.
    /// </summary>
    public static void CancelMatchMakingRequest(string matchGroup, string matchShortCode, int skill)
    {
        new MatchmakingRequest().SetMatchGroup(matchGroup).SetMatchShortCode(matchShortCode).SetSkill(skill).SetAction("cancel").Send((matchmakingResponse) =>
        {
            ClientReceive.MatchMakingResponse(matchmakingResponse);
        }, (response) => { ErrorResponse.MatchMakingError(response); });
    }

    /// <summary>
    /// Only a success callback is passed, so a failed request never reaches ErrorResponse.
    /// </summary>
    public static void GetBotResult(string result, int userID)
    {
        new LogEventRequest_GetBotResult().Set_score(result).Set_userID(userID).Send((logEventResponse) =>
        {
            ClientReceive.GetBotResultResponse(logEventResponse);
        });
    }

    #region RT_Request_In_Battle
    /// <summary>
    /// Opcode 1, reliable: key 1 is the level and key 2 is the health.
    /// </summary>
    public static void PlayerReady(int level, int health)
    {
        RTData data = new RTData();
        data.SetInt(1, level);
        data.SetInt(2, health);
        SendRTData(1, GameSparksRT.DeliveryIntent.RELIABLE, data);
    }
    /// <summary>
    /// Opcode 2, reliable. The key layout is 1 id, 2 level, 3 health, 4 position, 5 number, 6 user,
    /// 7 isLinear. The receiver reads by these keys, so any renumbering must be matched on that
    /// side. isLinear is an int, not a bool.
    /// </summary>
    public static void PlayCard(int id, int level, int health, Vector3 vector, int number, string userID, int isLinear)
    {
        RTData data = new RTData();
        data.SetInt(1, id);                 //ID BAI
        data.SetInt(2, level);
        data.SetInt(3, health);
        data.SetVector3(4, vector);
        data.SetInt(5, number);
        data.SetString(6, userID);      //USER
        data.SetInt(7, isLinear);
        SendRTData(2, GameSparksRT.DeliveryIntent.RELIABLE, data);
    }
    /// <summary>
    /// Opcode 3, reliable. The damage multiplier is the only float field, under key 3.
    /// </summary>
    public static void UnitAttack(int genID, Vector3 pos, float damageMultiple, string userID)
    {
        RTData data = new RTData();
        data.SetInt(1, genID);           //ID UNIT
        data.SetVector3(2, pos);
        data.SetFloat(3, damageMultiple);
        data.SetString(4, userID);
        SendRTData(3, GameSparksRT.DeliveryIntent.RELIABLE, data);
    }
    /// <summary>
    /// Opcode 6 uses UNRELIABLE_SEQUENCED. These frequent position updates are not resent, and a
    /// packet that arrives after a newer one is dropped rather than applied out of order.
    /// </summary>
    public static void UnitMove(int unitID, Vector3 pos)
    {
        RTData data = new RTData();
        data.SetInt(1, unitID);           //ID UNIT
        data.SetVector3(2, pos);
        SendRTData(6, GameSparksRT.DeliveryIntent.UNRELIABLE_SEQUENCED, data);
    }
    /// <summary>
    /// Opcode 4, reliable. The bool is packed as 1 or 0 because it is written with SetInt.
    /// </summary>
    public static void UnitDamage(int genID, int damage, bool isPoison, Vector3 pos, string userID, int healthAfterHit)
    {
        RTData data = new RTData();
        data.SetInt(1, genID);           //ID UNIT
        data.SetInt(2, damage);
        data.SetInt(3, isPoison ? 1 : 0);
        data.SetVector3(4, pos);
        data.SetString(5, userID);
        SendRTData(4, GameSparksRT.DeliveryIntent.RELIABLE, data);
    }

    /// <summary>
    /// Opcode 5, reliable. Key 1 is the unit's generated id and key 2 is the card id, in the same
    /// order as UnitAttack and UnitDamage use for genID.
    /// </summary>
    public static void UnitSummon(int genID, int id, int level, Vector3 vector, int health, string userID)
    {
        RTData data = new RTData();
        data.SetInt(1, genID);           //ID UNIT
        data.SetInt(2, id);                 //ID BAI
        data.SetInt(3, level);
        data.SetVector3(4, vector);
        data.SetInt(5, health);
        data.SetString(6, userID);      //USER
        SendRTData(5, GameSparksRT.DeliveryIntent.RELIABLE, data);
    }
    /// <summary>
    /// Opcode 8, reliable: key 1 is the pack and key 2 is the emoji within it.
    /// </summary>
    public static void Message(int packID, int emojiID)
    {
        RTData data = new RTData();
        data.SetInt(1, packID);
        data.SetInt(2, emojiID);
        SendRTData(8, GameSparksRT.DeliveryIntent.RELIABLE, data);
    }

    /// <summary>
    /// Packs a position snapshot. Key 1 is the time and key 2 is the count of own units, followed
    /// by key pairs (id, position) for each unit. Enemy pairs continue straight after the own
    /// pairs, and no enemy count is written. For example, with two own units and one enemy, own
    /// units use keys 3–4 and 5–6 and the enemy uses keys 7–8. An empty own list writes a count of
    /// 0, so enemies then start at key 3.
    /// </summary>
    public static void CheckDetaTime(double time, List<Character> list, List<Character> listEnemy = null)
    {
        RTData data = new RTData();
        data.SetDouble(1, time);
        data.SetInt(2, list.Count);
        for (int i = 0; i < list.Count; i++)
        {
            // Each unit takes two keys starting at 3, so i = 0 gives 3 and i = 1 gives 5.
            uint offset = (uint)(i * 2) + 3;                       // ID:
            data.SetInt(offset, list[i].GenID);
            offset++;                                               //VECTOR:
            data.SetVector3(offset, list[i].transform.position);
        }
        // With the default null, only own units are sent.
        if (listEnemy != null)
        {
            for (int i = 0; i < listEnemy.Count; i++)
            {
                // The offset skips past all own pairs. With list.Count = 2 and i = 1, it is 4 + 3
                // + 2 = 9.
                uint offset = (uint)(list.Count * 2) + (uint)(3 + i * 2);   // ID:
                data.SetInt(offset, listEnemy[i].GenID);
                offset++;                                               //VECTOR:
                // Only x is negated. An enemy at (2.5, 0, 4) is sent as (-2.5, 0, 4).
                data.SetVector3(offset, new Vector3(listEnemy[i].transform.position.x * -1, listEnemy[i].transform.position.y, listEnemy[i].transform.position.z));
            }
        }
        // Opcode 10, unreliable sequenced, like UnitMove, so a stale snapshot is dropped instead
        // of applied late.
        SendRTData(10, GameSparksRT.DeliveryIntent.UNRELIABLE_SEQUENCED, data);
    }

    /// <summary>
    /// Opcode 9, reliable. The caller's timestamp goes under key 1.
    /// </summary>
    public static void SendPing(double time1)
    {
        RTData data = new RTData();
        data.SetDouble(1, time1);
        SendRTData(9, GameSparksRT.DeliveryIntent.RELIABLE, data);
    }
    #endregion
    /// <summary>
    /// Every battle message passes through here. If no real-time session instance exists, the data
    /// is dropped silently rather than throwing. The target array addresses peer id 0 only.
    /// </summary>
    public static void SendRTData(int _opcode, GameSparksRT.DeliveryIntent _intent, RTData _data)
    {
        if (GameSparksRTUnity.Instance == null)
            return;
        GameSparksRTUnity.Instance.SendData(_opcode, _intent, _data, new int[] { 0 });
    }

    /// <summary>
    /// The reply goes to Donothing, and there is no error callback.
    /// </summary>
    public static void RequestTutorialData(int coin, int exp, int level)
    {
        new LogEventRequest_TutorialUpdate().Set_coin(coin).Set_exp(exp).Set_level(level).Send((response) =>
        {
            ClientReceive.Donothing(response);
        });
    }

    /// <summary>
    /// The short code is built as path + "_" + version, so "cards" and "3" ask for "cards_3".
    /// </summary>
    public static void RequestStaticData(string path, string version)
    {
        new GetDownloadableRequest().SetShortCode(path + "_" + version).Send((downloadableResponse) =>
            {
                ClientReceive.DownloadableResponse(downloadableResponse);
            }, (response) => { ErrorResponse.DownloadableResponseError(response); });
    }

    /// <summary>
    /// The coin and gem values are passed as given, and the server applies them.
    /// </summary>
    public static void IncreaseCurrency(int coinValue, int gemValue)
    {
        new LogEventRequest_UpdateCurrency().Set_coin(coinValue).Set_gem(gemValue).Send((response) =>
        {
            ClientReceive.IncreaseCurrencyResponse(response);
        });
    }

    public static void UpdateCard(int id, int value)
    {
        new LogEventRequest_UpdateCard().Set_id(id).Set_value(value).Send((response) =>
        {
            ClientReceive.UpdateCardResponse(response);
        });
    }

    /// <summary>
    /// The deck contents go as a JSON string together with the deck id.
    /// </summary>
    public static void UpdateBattleDeck(int id, string json)
    {
        new LogEventRequest_UpdateDeck().Set_data(json).Set_id(id).Send((response) =>
        {
            ClientReceive.UpdateDeckResponse(response);
        });
    }

    /// <summary>
    /// Takes no parameters: the reply with the chest list goes to ClientReceive.GetListChest.
    /// </summary>
    public static void GetListChest()
    {
        new LogEventRequest_UpdateListChest().Send((response) =>
        {
            ClientReceive.GetListChest(response);
        });
    }

    public static void UpdateName(string s)
    {
        new LogEventRequest_UpdateDisplayName().Set_displayName(s).Send((response) =>
        {
            ClientReceive.SetDisplayNameResponse(response);
        });
    }

    public static void IncreaseCrown(int value)
    {
        new LogEventRequest_IncreaseCrown().Set_value(value).Send((response) =>
        {
            ClientReceive.Donothing(response);
        });
    }

    public static void UpdateChestSlot(int value)
    {
        new LogEventRequest_UpdatePositionChest().Set_value(value).Send((response) =>
        {
            ClientReceive.Donothing(response);
        });
    }

    /// <summary>
    /// The parameter order differs from the setter order. card maps to PackCard, chest to PackChest
    /// and Vip to OfferVip. The reply shares GetShopResponse with RequestShop.
    /// </summary>
    public static void RefreshShop(int card, int chest, int offerCard, int OfferCombo, int OfferOneTime, int Vip)
    {
        new LogEventRequest_RefreshShop().Set_OfferCard(offerCard).Set_OfferCombo(OfferCombo).Set_OfferOneTime(OfferOneTime).Set_OfferVip(Vip).Set_PackCard(card).Set_PackChest(chest).Send((response) => {ClientReceive.GetShopResponse(response); });
    }

    public static void UpdateCurrentDeck(int index)
    {
        new LogEventRequest_UpdateCurrentDeck().Set_value(index).Send((response) =>
        {
            ClientReceive.Donothing(response);
        });
    }

    /// <summary>
    /// The emotion deck goes as one string value.
    /// </summary>
    public static void UpdateEmotionDeck(string data)
    {
        new LogEventRequest_UpdateEmotionDeck().Set_value(data).Send((response) =>
        {
            ClientReceive.Donothing(response);
        });
    }

    public static void UpdateEmotionFound(int packID, int emotionID)
    {
        new LogEventRequest_UpdateEmotionFound().Set_emotionid(emotionID).Set_packid(packID).Send((response) =>
        {
            ClientReceive.Donothing(response);
        });
    }


    /// <summary>
    /// Pages through the global ranking. Each page reply goes to GetListRankPlayerGlobal.
    /// </summary>
    public static void GetRankPlayerGlobal(int page)
    {
        new LogEventRequest_GetRankPlayerGlobal().Set_page(page).Send((response) =>
        {            
            ClientReceive.GetListRankPlayerGlobal(response);
        });
    }


    /// <summary>
    /// Same paging as the global ranking, filtered by the given country.
    /// </summary>
    public static void GetRankPlayerLocal(string country, int page)
    {
        new LogEventRequest_GetRankPlayerLocal().Set_page(page).Set_country(country).Send((response) =>
        {
            ClientReceive.GetListRankPlayerLocal(response);
        });
    }

    public static void GetDataOtherUser(int userId)
    {
        new LogEventRequest_GetDataProfileUser().Set_userId(userId).Send((response) =>
        {
            ClientReceive.GetDataUser(response);
        });
    }

    /// <summary>
    /// The scene is locked before the request leaves, and both success and error callbacks are
    /// given.
    /// </summary>
    public static void UpdateIAP(string s, int id)
    {
        LoadingController.Instance.ActiveLockScene(true);
        new LogEventRequest_UpdateIAPResult().Set_data(s).Set_id(id).Send((response) => { ClientReceive.UpdateIAPResponse(response); },
            (response) => { ErrorResponse.ErrorResponseReceive(response); });
    }

    /// <summary>
    /// The buy and upgrade calls below follow the same pattern: lock the scene, send the id, and
    /// route the reply or ErrorResponseReceive.
    /// </summary>
    public static void BuyChest(int id)
    {
        LoadingController.Instance.ActiveLockScene(true);
        new LogEventRequest_ShopBuyChest().Set_id(id).Send((response) => { ClientReceive.BuyChestResponse(response); },
            (response) => { ErrorResponse.ErrorResponseReceive(response); });
    }

    public static void BuyCoin(int id)
    {
        LoadingController.Instance.ActiveLockScene(true);
        new LogEventRequest_ShopBuyCoin().Set_id(id).Send((response) => { ClientReceive.BuyCoinResponse(response); },
           (response) => { ErrorResponse.ErrorResponseReceive(response); });
    }

    public static void BuyCard(int id)
    {
        LoadingController.Instance.ActiveLockScene(true);
        new LogEventRequest_ShopBuyCard().Set_id(id).Send((response) => { ClientReceive.BuyCardResponse(response); },
            (response) => { ErrorResponse.ErrorResponseReceive(response); });
    }

    public static void UpgradeCard(int id)
    {
        LoadingController.Instance.ActiveLockScene(true);
        new LogEventRequest_CardUpgrade().Set_id(id).Send((response) => { ClientReceive.UpgradeCardResponse(response); },
            (response) => { ErrorResponse.ErrorResponseReceive(response); });
    }

    /// <summary>
    /// Locks the scene and passes only a success callback, to UpdateChestStatusResponse.
    /// </summary>
    public static void UpdateChestStatus(int id, string status)
    { 
        LoadingController.Instance.ActiveLockScene(true);
        new LogEventRequest_UpdateChestStatus().Set_id(id).Set_chestStatus(status).Send((response) => { ClientReceive.UpdateChestStatusResponse(response); });
    }
    public static void GetCampaignChest(int mapID, int crown)
    {
        // The user id comes from UserDatabaseController, not from the caller.
        new LogEventRequest_GetChestCampaign().Set_userID(UserDatabaseController.GetUserID()).Set_mapID(mapID).Set_crown(crown).Send((response) =>
        {
            ClientReceive.GetChestCampaignResponse(response);
        });
    }

    public static void RequestShop(string arena)
    {
        new LogEventRequest_GetAllShop().Set_arena(arena).Send((response) =>
        {
            ClientReceive.GetShopResponse(response);
        });
    }

    public static void UpdateQuest(int id, int value)
    {
        new LogEventRequest_UpdateQuestById().Set_id(id).Set_value(value).Send((response) =>
        {
            ClientReceive.UpdateQuestResponse(response);
        }, (response) => { ErrorResponse.ErrorResponseReceive(response); });
    }

    /// <summary>
    /// The whole quest list comes back through ReceiveListQuestResponse.
    /// </summary>
    public static void ReloadAllQuest()
    {
        new LogEventRequest_ReloadQuest().Send((response) =>
        {
            ClientReceive.ReceiveListQuestResponse(response);
        }, (error) => { ErrorResponse.ErrorResponseReceive(error); });
    }

    /// <summary>
    /// Locks the scene before swapping the quest with the given id.
    /// </summary>
    public static void ReplaceQuest(int id)
    {
        LoadingController.Instance.ActiveLockScene(true);
        new LogEventRequest_ReplaceQuest().Set_id(id).Send((response) =>
        {
            ClientReceive.ReplaceQuestResponse(response);
        }, (response) => { ErrorResponse.ErrorResponseReceive(response); });
    }

    public static void QuestReward(int id)
    {
        LoadingController.Instance.ActiveLockScene(true);
        new LogEventRequest_QuestReward().Set_id(id).Send((response) =>
        {
            ClientReceive.QuestRewardResponse(response);
        }, (response) => { ErrorResponse.ErrorResponseReceive(response); });
    }

    /// <summary>
    /// The reply is handled by GetFreeChestReward.
    /// </summary>
    public static void GetOneChest(string chestType, int currentArena)
    {
        new LogEventRequest_RequestOneChest().Set_chestType(chestType).Set_currentArena(currentArena).Send((response) =>
        {
            ClientReceive.GetFreeChestReward(response);
        });
    }

    /// <summary>
    /// The time is sent as a long together with a state flag, and the reply is ignored.
    /// </summary>
    public static void UpdateFreeReward(long time, int state)
    {
        new LogEventRequest_UpdateFreeReward().Set_time(time).Set_state(state).Send((response) =>
        {
            ClientReceive.Donothing(response);
        });
    }
    
    /// <summary>
    /// Shares UpdateIAPResponse with UpdateIAP but sends the store SKU as well. It does not lock
    /// the scene and passes no error callback.
    /// </summary>
    public static void IosBuyItem(int id, string skuId)
    {
        new LogEventRequest_IOSBuyIAP().Set_id(id).Set_sku(skuId).Send((response) =>
        {
            ClientReceive.UpdateIAPResponse(response);
        });
    }

    
}
