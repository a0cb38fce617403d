// Stand-in for GameSparks request types (GameSparks.Core GSTypedRequest and
// GameSparks.Api.Requests.*): each request keeps its fields as JSON; Send prints it and answers it
// from the answers folder on a later frame (naming rule and delivery rules: see GS.cs).
using System;
using GameSparks.Platforms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameSparks.Core
{
    public abstract class GSTypedRequest<TRequest, TResponse>
        where TRequest : GSTypedRequest<TRequest, TResponse>
        where TResponse : GSTypedResponse, new()
    {
        internal readonly JObject data = new JObject();

        // Answer file name without ".json".
        internal virtual string AnswerName => GetType().Name;

        // The line printed for this request (after "[GameSparks] ").
        internal virtual string Describe() => GetType().Name + " " + data.ToString(Formatting.None);

        protected TRequest Set(string key, JToken value)
        {
            data[key] = value;
            return (TRequest)this;
        }

        // The callback gets the response whether it is good or an error.
        public void Send(Action<TResponse> callback) => Send(callback, callback);

        public void Send(Action<TResponse> callback, Action<TResponse> errorCallback)
        {
            Console.WriteLine("[GameSparks] " + Describe());
            JObject answer = AnswerPlatform.ReadAnswer(AnswerPlatform.SafeFileName(AnswerName) + ".json");
            JArray messages = answer["messages"] as JArray;
            answer.Remove("messages");
            var response = new TResponse { json = answer };
            AnswerPlatform.Post(() =>
            {
                if (messages != null)
                    foreach (JToken message in messages)
                        if (message is JObject m)
                            AnswerPlatform.Post(() => GameSparks.Api.Messages.GSMessage.Deliver(m));
                response.OnDelivered();
                (response.HasErrors ? errorCallback : callback)?.Invoke(response);
            });
        }
    }
}

namespace GameSparks.Api.Requests
{
    using GameSparks.Api.Responses;
    using GameSparks.Core;

    public class RegistrationRequest : GSTypedRequest<RegistrationRequest, RegistrationResponse>
    {
        public RegistrationRequest SetDisplayName(string value) => Set("displayName", value);
        public RegistrationRequest SetUserName(string value) => Set("userName", value);
        public RegistrationRequest SetPassword(string value) => Set("password", value);
    }

    public class AuthenticationRequest : GSTypedRequest<AuthenticationRequest, AuthenticationResponse>
    {
        public AuthenticationRequest SetUserName(string value) => Set("userName", value);
        public AuthenticationRequest SetPassword(string value) => Set("password", value);
    }

    public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
    {
        public DeviceAuthenticationRequest SetDisplayName(string value) => Set("displayName", value);
        public DeviceAuthenticationRequest SetScriptData(GSRequestData value) => Set("scriptData", value?.json.DeepClone());
    }

    public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
    {
        public FacebookConnectRequest SetAccessToken(string value) => Set("accessToken", value);
        public FacebookConnectRequest SetCode(string value) => Set("code", value);
    }

    public class GooglePlayConnectRequest : GSTypedRequest<GooglePlayConnectRequest, AuthenticationResponse>
    {
        public GooglePlayConnectRequest SetAccessToken(string value) => Set("accessToken", value);
        public GooglePlayConnectRequest SetCode(string value) => Set("code", value);
    }

    public class MatchmakingRequest : GSTypedRequest<MatchmakingRequest, MatchmakingResponse>
    {
        public MatchmakingRequest SetMatchGroup(string value) => Set("matchGroup", value);
        public MatchmakingRequest SetMatchShortCode(string value) => Set("matchShortCode", value);
        public MatchmakingRequest SetSkill(long value) => Set("skill", value);
        public MatchmakingRequest SetAction(string value) => Set("action", value);

        // MatchmakingRequest.json, or MatchmakingRequest_<action>.json when an action is set.
        internal override string AnswerName => data["action"] != null ? "MatchmakingRequest_" + (string)data["action"] : "MatchmakingRequest";
    }

    public class GetDownloadableRequest : GSTypedRequest<GetDownloadableRequest, GetDownloadableResponse>
    {
        public GetDownloadableRequest SetShortCode(string value) => Set("shortCode", value);
    }

    // Base of the generated LogEventRequest_<eventKey> classes: answered from LogEventRequest_<eventKey>.json.
    public abstract class LogEventRequestBase<T> : GSTypedRequest<T, LogEventResponse> where T : LogEventRequestBase<T>
    {
        /// <summary>
        /// The event key stays outside data, so it appears in the answer file name and the printed
        /// line but never among the JSON fields, unlike the SDK, which sends it as the request's
        /// eventKey field.
        /// </summary>
        private readonly string eventKey;

        protected LogEventRequestBase(string eventKey)
        {
            this.eventKey = eventKey;
        }

        internal override string AnswerName => "LogEventRequest_" + eventKey;

        internal override string Describe() => "LogEventRequest " + eventKey + " " + data.ToString(Formatting.None);
    }

    // Generated event requests: Set_<attribute> per event attribute (numbers as long, text as string).
    public class LogEventRequest_GetBotResult : LogEventRequestBase<LogEventRequest_GetBotResult>
    {
        public LogEventRequest_GetBotResult() : base("GetBotResult") { }
        public LogEventRequest_GetBotResult Set_score(string value) => Set("score", value);
        public LogEventRequest_GetBotResult Set_userID(long value) => Set("userID", value);
    }

    public class LogEventRequest_TutorialUpdate : LogEventRequestBase<LogEventRequest_TutorialUpdate>
    {
        public LogEventRequest_TutorialUpdate() : base("TutorialUpdate") { }
        public LogEventRequest_TutorialUpdate Set_coin(long value) => Set("coin", value);
        public LogEventRequest_TutorialUpdate Set_exp(long value) => Set("exp", value);
        public LogEventRequest_TutorialUpdate Set_level(long value) => Set("level", value);
    }

    public class LogEventRequest_UpdateCurrency : LogEventRequestBase<LogEventRequest_UpdateCurrency>
    {
        public LogEventRequest_UpdateCurrency() : base("UpdateCurrency") { }
        public LogEventRequest_UpdateCurrency Set_coin(long value) => Set("coin", value);
        public LogEventRequest_UpdateCurrency Set_gem(long value) => Set("gem", value);
    }

    public class LogEventRequest_UpdateCard : LogEventRequestBase<LogEventRequest_UpdateCard>
    {
        public LogEventRequest_UpdateCard() : base("UpdateCard") { }
        public LogEventRequest_UpdateCard Set_id(long value) => Set("id", value);
        public LogEventRequest_UpdateCard Set_value(long value) => Set("value", value);
    }

    public class LogEventRequest_UpdateDeck : LogEventRequestBase<LogEventRequest_UpdateDeck>
    {
        public LogEventRequest_UpdateDeck() : base("UpdateDeck") { }
        public LogEventRequest_UpdateDeck Set_data(string value) => Set("data", value);
        public LogEventRequest_UpdateDeck Set_id(long value) => Set("id", value);
    }

    public class LogEventRequest_UpdateListChest : LogEventRequestBase<LogEventRequest_UpdateListChest>
    {
        public LogEventRequest_UpdateListChest() : base("UpdateListChest") { }
    }

    public class LogEventRequest_UpdateDisplayName : LogEventRequestBase<LogEventRequest_UpdateDisplayName>
    {
        public LogEventRequest_UpdateDisplayName() : base("UpdateDisplayName") { }
        public LogEventRequest_UpdateDisplayName Set_displayName(string value) => Set("displayName", value);
    }

    public class LogEventRequest_IncreaseCrown : LogEventRequestBase<LogEventRequest_IncreaseCrown>
    {
        public LogEventRequest_IncreaseCrown() : base("IncreaseCrown") { }
        public LogEventRequest_IncreaseCrown Set_value(long value) => Set("value", value);
    }

    public class LogEventRequest_UpdatePositionChest : LogEventRequestBase<LogEventRequest_UpdatePositionChest>
    {
        public LogEventRequest_UpdatePositionChest() : base("UpdatePositionChest") { }
        public LogEventRequest_UpdatePositionChest Set_value(long value) => Set("value", value);
    }

    public class LogEventRequest_RefreshShop : LogEventRequestBase<LogEventRequest_RefreshShop>
    {
        public LogEventRequest_RefreshShop() : base("RefreshShop") { }
        public LogEventRequest_RefreshShop Set_OfferCard(long value) => Set("OfferCard", value);
        public LogEventRequest_RefreshShop Set_OfferCombo(long value) => Set("OfferCombo", value);
        public LogEventRequest_RefreshShop Set_OfferOneTime(long value) => Set("OfferOneTime", value);
        public LogEventRequest_RefreshShop Set_OfferVip(long value) => Set("OfferVip", value);
        public LogEventRequest_RefreshShop Set_PackCard(long value) => Set("PackCard", value);
        public LogEventRequest_RefreshShop Set_PackChest(long value) => Set("PackChest", value);
    }

    public class LogEventRequest_UpdateCurrentDeck : LogEventRequestBase<LogEventRequest_UpdateCurrentDeck>
    {
        public LogEventRequest_UpdateCurrentDeck() : base("UpdateCurrentDeck") { }
        public LogEventRequest_UpdateCurrentDeck Set_value(long value) => Set("value", value);
    }

    public class LogEventRequest_UpdateEmotionDeck : LogEventRequestBase<LogEventRequest_UpdateEmotionDeck>
    {
        public LogEventRequest_UpdateEmotionDeck() : base("UpdateEmotionDeck") { }
        public LogEventRequest_UpdateEmotionDeck Set_value(string value) => Set("value", value);
    }

    public class LogEventRequest_UpdateEmotionFound : LogEventRequestBase<LogEventRequest_UpdateEmotionFound>
    {
        public LogEventRequest_UpdateEmotionFound() : base("UpdateEmotionFound") { }
        public LogEventRequest_UpdateEmotionFound Set_emotionid(long value) => Set("emotionid", value);
        public LogEventRequest_UpdateEmotionFound Set_packid(long value) => Set("packid", value);
    }

    public class LogEventRequest_GetRankPlayerGlobal : LogEventRequestBase<LogEventRequest_GetRankPlayerGlobal>
    {
        public LogEventRequest_GetRankPlayerGlobal() : base("GetRankPlayerGlobal") { }
        public LogEventRequest_GetRankPlayerGlobal Set_page(long value) => Set("page", value);
    }

    public class LogEventRequest_GetRankPlayerLocal : LogEventRequestBase<LogEventRequest_GetRankPlayerLocal>
    {
        public LogEventRequest_GetRankPlayerLocal() : base("GetRankPlayerLocal") { }
        public LogEventRequest_GetRankPlayerLocal Set_page(long value) => Set("page", value);
        public LogEventRequest_GetRankPlayerLocal Set_country(string value) => Set("country", value);
    }

    public class LogEventRequest_GetDataProfileUser : LogEventRequestBase<LogEventRequest_GetDataProfileUser>
    {
        public LogEventRequest_GetDataProfileUser() : base("GetDataProfileUser") { }
        public LogEventRequest_GetDataProfileUser Set_userId(long value) => Set("userId", value);
    }

    public class LogEventRequest_UpdateIAPResult : LogEventRequestBase<LogEventRequest_UpdateIAPResult>
    {
        public LogEventRequest_UpdateIAPResult() : base("UpdateIAPResult") { }
        public LogEventRequest_UpdateIAPResult Set_data(string value) => Set("data", value);
        public LogEventRequest_UpdateIAPResult Set_id(long value) => Set("id", value);
    }

    public class LogEventRequest_ShopBuyChest : LogEventRequestBase<LogEventRequest_ShopBuyChest>
    {
        public LogEventRequest_ShopBuyChest() : base("ShopBuyChest") { }
        public LogEventRequest_ShopBuyChest Set_id(long value) => Set("id", value);
    }

    public class LogEventRequest_ShopBuyCoin : LogEventRequestBase<LogEventRequest_ShopBuyCoin>
    {
        public LogEventRequest_ShopBuyCoin() : base("ShopBuyCoin") { }
        public LogEventRequest_ShopBuyCoin Set_id(long value) => Set("id", value);
    }

    public class LogEventRequest_ShopBuyCard : LogEventRequestBase<LogEventRequest_ShopBuyCard>
    {
        public LogEventRequest_ShopBuyCard() : base("ShopBuyCard") { }
        public LogEventRequest_ShopBuyCard Set_id(long value) => Set("id", value);
    }

    public class LogEventRequest_CardUpgrade : LogEventRequestBase<LogEventRequest_CardUpgrade>
    {
        public LogEventRequest_CardUpgrade() : base("CardUpgrade") { }
        public LogEventRequest_CardUpgrade Set_id(long value) => Set("id", value);
    }

    public class LogEventRequest_UpdateChestStatus : LogEventRequestBase<LogEventRequest_UpdateChestStatus>
    {
        public LogEventRequest_UpdateChestStatus() : base("UpdateChestStatus") { }
        public LogEventRequest_UpdateChestStatus Set_id(long value) => Set("id", value);
        public LogEventRequest_UpdateChestStatus Set_chestStatus(string value) => Set("chestStatus", value);
    }

    public class LogEventRequest_GetChestCampaign : LogEventRequestBase<LogEventRequest_GetChestCampaign>
    {
        public LogEventRequest_GetChestCampaign() : base("GetChestCampaign") { }
        public LogEventRequest_GetChestCampaign Set_userID(long value) => Set("userID", value);
        public LogEventRequest_GetChestCampaign Set_mapID(long value) => Set("mapID", value);
        public LogEventRequest_GetChestCampaign Set_crown(long value) => Set("crown", value);
    }

    public class LogEventRequest_GetAllShop : LogEventRequestBase<LogEventRequest_GetAllShop>
    {
        public LogEventRequest_GetAllShop() : base("GetAllShop") { }
        public LogEventRequest_GetAllShop Set_arena(string value) => Set("arena", value);
    }

    public class LogEventRequest_UpdateQuestById : LogEventRequestBase<LogEventRequest_UpdateQuestById>
    {
        public LogEventRequest_UpdateQuestById() : base("UpdateQuestById") { }
        public LogEventRequest_UpdateQuestById Set_id(long value) => Set("id", value);
        public LogEventRequest_UpdateQuestById Set_value(long value) => Set("value", value);
    }

    public class LogEventRequest_ReloadQuest : LogEventRequestBase<LogEventRequest_ReloadQuest>
    {
        public LogEventRequest_ReloadQuest() : base("ReloadQuest") { }
    }

    public class LogEventRequest_ReplaceQuest : LogEventRequestBase<LogEventRequest_ReplaceQuest>
    {
        public LogEventRequest_ReplaceQuest() : base("ReplaceQuest") { }
        public LogEventRequest_ReplaceQuest Set_id(long value) => Set("id", value);
    }

    public class LogEventRequest_QuestReward : LogEventRequestBase<LogEventRequest_QuestReward>
    {
        public LogEventRequest_QuestReward() : base("QuestReward") { }
        public LogEventRequest_QuestReward Set_id(long value) => Set("id", value);
    }

    public class LogEventRequest_RequestOneChest : LogEventRequestBase<LogEventRequest_RequestOneChest>
    {
        public LogEventRequest_RequestOneChest() : base("RequestOneChest") { }
        public LogEventRequest_RequestOneChest Set_chestType(string value) => Set("chestType", value);
        public LogEventRequest_RequestOneChest Set_currentArena(long value) => Set("currentArena", value);
    }

    public class LogEventRequest_UpdateFreeReward : LogEventRequestBase<LogEventRequest_UpdateFreeReward>
    {
        public LogEventRequest_UpdateFreeReward() : base("UpdateFreeReward") { }
        public LogEventRequest_UpdateFreeReward Set_time(long value) => Set("time", value);
        public LogEventRequest_UpdateFreeReward Set_state(long value) => Set("state", value);
    }

    public class LogEventRequest_IOSBuyIAP : LogEventRequestBase<LogEventRequest_IOSBuyIAP>
    {
        public LogEventRequest_IOSBuyIAP() : base("IOSBuyIAP") { }
        public LogEventRequest_IOSBuyIAP Set_id(long value) => Set("id", value);
        public LogEventRequest_IOSBuyIAP Set_sku(string value) => Set("sku", value);
    }
}
