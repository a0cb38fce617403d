/*
 * Holds the signed-in player's state in one static UserDatabase and exposes static getters and
 * mutators over it. ReceiveUserData is the entry point. It parses the login payload and, on the
 * GameSpark path, checks the build against remote config and either stops for an update or loads
 * static data. It then fills the user, assets, deck, free reward, chests, arenas, shop and quests.
 * Chest slots are tied to a four-digit index code kept in ChestSlotIndex, which is sent to the
 * server whenever slots are renumbered. InitShopBundle rebuilds the shop from JSON, clears expired
 * packs and asks the server to refresh them. Most accessors read fields filled by ReceiveUserData
 * and InitShopBundle, so those must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.RemoteConfig;
using SimpleJSON;
using UnityEngine;
using ELRERIA.Firebase;
using Universe;


public class UserDatabaseController
{
    /// <summary>
    /// The single shared store: every static method here reads or writes this one instance, so only
    /// one player's data is held at a time.
    /// </summary>
    static UserDatabase userDatabase = new UserDatabase();

    /// <summary>
    /// Number of combo offer entries that setShopOrder assigns an order to; it indexes
    /// packOfferCombo from 0 to 2, so that list needs at least three entries whenever it is
    /// non-null there.
    /// </summary>
    private static int MAX_COMBO = 3;

    /// <summary>
    /// Runs top to bottom: optional version and static-data checks, then replacement of every user
    /// sub-object from the payload. Returning early on an outdated build leaves all previously
    /// stored user data untouched.
    /// </summary>
    public static async void ReceiveUserData(string jsonData)
    {
        // Root of the payload; every key read below ("user", "userAssets", "chests", "arena",
        // "shop", "quest" and so on) comes from this node.
        var N = JSON.Parse(jsonData);

        // The version gate, analytics and static-data loading happen only for this load source;
        // any other source goes straight to filling the user fields at the user, assets and deck
        // step.
        if (Singleton<Gamemanager>.Instance.LoadDataFrom == DOWNLOAD_DATA.GameSpark)
        {
            BeCastleAnalytics.LogAuthenticationSuccess(N["user"]["id"].AsInt);

            bool isUpdateVersion = false;
            // The parsed remote config is stored globally on Config before the calls below, since
            // Config.GetBranch and Config.GetVersionBranch are read right after it.
            Config.RemoteConfig = JsonUtility.FromJson<RemoteConfig>(N["remote_config_2"].ToString());
            // VERSION_ACTIVE is a '#'-separated list of accepted build strings, e.g. "1.2x#1.3x"
            // splits into ["1.2x", "1.3x"].
            string[] versionActive = Config.RemoteConfig.VERSION_ACTIVE.Split('#');

            // The build is accepted only if Application.version with the VersionEncrypt suffix
            // appended matches one list entry; e.g. version "1.3" with suffix "x" must find
            // "1.3x".
            if (!UltiGenerics.ExistInList(Application.version + Singleton<Gamemanager>.Instance.VersionEncrypt, versionActive.ToList()))
            {
                isUpdateVersion = true;
            }
            else
            {
                isUpdateVersion = false;
            }

            // The last argument records the outcome for analytics: 1 when an update is required, 2
            // when the build is accepted.
            BeCastleAnalytics.LogCheckVersionActive(Application.version, N["remote_config_2"]["VERSION_ACTIVE"], isUpdateVersion ? 1 : 2);

            if (isUpdateVersion)
            {
                // The update prompt is shown and the method returns, so none of the user, chest,
                // arena, shop or quest data below is loaded.
                Singleton<PopupImagniationController>.Instance.AvailableVersionUpdate();
                return;
            }
            else
            {
                Singleton<LoadingController>.Instance.CheckMaintain();
            }

            // Static data is compared on two keys: the branch and the data version read from
            // remote_config_2 under the key that Config.GetVersionBranch returns.
            string branch = Config.GetBranch();
            userDatabase.currentVersion = N["remote_config_2"][Config.GetVersionBranch()].Value;
            // A mismatch in either the branch or the version against what Config reports as
            // current triggers a fresh download instead of using the cached file.
            if (!branch.Equals(Config.GetOPCurrentDatabase()) || !userDatabase.currentVersion.Equals(Config.GetOPCurrentBranch()))
            {
                BeCastleAnalytics.LogCheckVersionData(Config.GetOPCurrentDatabase(), userDatabase.currentVersion, 1);
                // The static-data request is only started here; the user data below is still
                // filled in on this call without waiting for it.
                ClientRequest.RequestStaticData(branch, userDatabase.currentVersion);
                Singleton<LoadingController>.Instance.ShowdownloadTxt();
            }
            else
            {
                BeCastleAnalytics.LogCheckVersionData(Config.GetOPCurrentDatabase(), userDatabase.currentVersion, 2);
                
                // The cached data0.dat is loaded into Config.data by reference and then parsed by
                // Config.ReadDatabase; the loading screen is moved on between the two.
                UltiGenerics.LoadPersident("data0.dat", ref Config.data);
                Singleton<LoadingController>.Instance.showAlmostDone();
                Config.ReadDatabase();
            }
        }

        // Each sub-object is replaced wholesale from its JSON section, so references that other
        // code held to the previous objects no longer see updates.
        userDatabase.User = JsonUtility.FromJson<User>(N["user"].ToString());
        userDatabase.UserAssets = JsonUtility.FromJson<UserAssets>(N["userAssets"].ToString());
        userDatabase.UserDeck = JsonUtility.FromJson<UserDeck>(N["battleDeck"].ToString());
        userDatabase.FreeReward = JsonUtility.FromJson<FreeReward>(N["free_reward"].ToString());
        Config.IsBuySubcription = N["isBuySubcription"].AsBool;        

        // Every slot is emptied first so the slot layout is rebuilt purely from this payload
        // rather than merged with stale chests.
        for (int j = 0; j < userDatabase.UserChest.chestSlots.Length; j++)
        {
            userDatabase.UserChest.chestSlots[j] = null;
        }

        // The slot index code must be decoded from the freshly loaded UserAssets before chests are
        // placed, because GetChestSlotIndex reads ChestSlotIndex.
        userDatabase.ChestSlotIndex = SetChestSlotIndex();

        List<Chest> chestRetriveFromServer = new List<Chest>();
        var chests = N["chests"];
        for (int i = 0; i < chests.Count; i++)
        {
            var chest = GetChestFromJSON(chests[i].ToString());
            // Chests located at the crown go to the victory list; every other chest becomes a slot
            // candidate, kept in server order.
            if (chest.chestLocation.Equals(ACHIEVE_CHEST.CHEST_CROWN.ToString()))
            {
                userDatabase.UserChest.victoryChest.Add(chest);
            }
            else
            {
                chestRetriveFromServer.Add(chest);
            }
        }


        for (int i = 0; i < chestRetriveFromServer.Count; i++)
        {
            // The i-th slot candidate (0-based) goes to the slot whose code digit equals i+1; e.g.
            // code digits [0,2,1,0] put candidate 0 in slot 2 and candidate 1 in slot 1.
            int indexSlot = GetChestSlotIndex(i);
            if (indexSlot == -1)
            {
                // When no digit claims the candidate, it takes the first empty slot and the code
                // is recomputed and sent to the server; if every slot is already filled, the
                // candidate is not placed.
                for (int x = 0; x < userDatabase.UserChest.chestSlots.Length; x++)
                {
                    if (userDatabase.UserChest.chestSlots[x] == null)
                    {
                        userDatabase.UserChest.chestSlots[x] = chestRetriveFromServer[i];
                        UpdateChestSlotIndex();
                        break;
                    }
                }
            }
            else
            {
                // Placement by the code assigns the slot directly, replacing whatever chest the
                // slot holds at that point.
                userDatabase.UserChest.chestSlots[indexSlot] = chestRetriveFromServer[i];
            }
        }
        var arena = N["arena"];
        // The arena list is cleared and refilled in payload order; the player's arena code is used
        // as an index into this list by the arena getters.
        Config.listArena.Clear();
        for (int i = 0; i < arena.Count; i++)
        {
            Config.listArena.Add(JsonUtility.FromJson<Arena>(arena[i].ToString()));
        }

        var shopData = N["shop"];
        // Without a shop section a separate shop request is sent; otherwise the section is wrapped
        // as {"data": ...} because InitShopBundle reads its fields from data["data"].
        if (shopData.ToString() == "null" || shopData.ToString() == null)
        {
            ClientRequest.RequestShop("v1.1");
        }
        else
        {
            InitShopBundle("{\"data\":" + shopData.ToString() + "}");
        }
        // Quests are parsed last, from the raw "quest" JSON text.
        SetListQuest(N["quest"].ToString());
    }

    public static string GetCurrentVersion()
    {
        return userDatabase.currentVersion;
    }


    public static string GetSparkID()
    {
        return userDatabase.User.sparkId;
    }

    public static int GetUserID()
    {
        return userDatabase.User.id;
    }

    public static void UpdateName(string s)
    {
        userDatabase.User.displayName = s;
    }

    public static string GetUserName()
    {
        return userDatabase.User.displayName;
    }

    /// <summary>
    /// Matching is exact and case-sensitive on the singular or plural name; any other currency name
    /// returns 0.
    /// </summary>
    public static long GetCurrency(string s)
    {
        if (s.Equals("coin") || s.Equals("coins"))
        {
            return GetCoin();
        }
        else if (s.Equals("gem") || s.Equals("gems"))
        {
            return GetGem();
        }
        return 0;
    }

    public static int GetCurrentArenaCode()
    {
        return userDatabase.UserAssets.currentArena;
    }

    static public string GetCurrentArenaCodeName(int idArena)
    {
        // Arena ids are expected to equal index + 1; e.g. idArena 0 looks up the arena with id 1.
        // If no arena matches, Find returns null and reading code throws.
        return Config.listArena.Find(x => x.id == idArena+1).code;
    }


    /// <summary>
    /// At most one step per call, with downgrade checked first. Each arena's trophies value is its
    /// entry threshold.
    /// </summary>
    public static bool IsChangeArena()
    {
        
        // Downgrade when trophies are at or below the current arena's threshold minus arena_delta;
        // e.g. threshold 400 and delta 50 downgrade at 350 trophies but not at 351.
        if (GetCurrentArena().trophies - Singleton<Gamemanager>.Instance.ConstantValue.arena_delta >= GetTrophy())
        {
            DowngradeArenaCode();
            return true;
        }
        else
        if (GetNextArena().trophies <= GetTrophy())
        {
            UpgradeArenaCode();
            return true;
        }
        return false;
    }

    public static void UpgradeArenaCode()
    {
        // The code is capped at the last list index; e.g. with 5 arenas a code of 4 stays 4.
        if(userDatabase.UserAssets.currentArena + 1 <= Config.listArena.Count - 1)
        {
            userDatabase.UserAssets.currentArena++;
           
        }
    }
    public static void DowngradeArenaCode()
    {
        // Decrement then floor at 0, so calling this at the first arena keeps the code at 0.
        userDatabase.UserAssets.currentArena--;
        if (userDatabase.UserAssets.currentArena < 0)
        {
            userDatabase.UserAssets.currentArena = 0;
        }
    }

    #region currency

    public static long GetCoin()
    {
        return userDatabase.UserAssets.coins;
    }
    public static long GetCrown()
    {
        // Crowns shown here are capped at 10; GetCrowns returns the uncapped stored count.
        if (userDatabase.UserAssets.crowns < 10)
        {
            return userDatabase.UserAssets.crowns;
        }
        else
        {
            return 10;
        }
    }

    public static long GetCrowns(){
        return userDatabase.UserAssets.crowns;
    }

    public static long GetUserArenaWins()
    {
        return userDatabase.UserAssets.wins;
    }

    public static long GetUserArenaLoses()
    {
        return userDatabase.UserAssets.loses;
    }

    public static long GetUserArenaDraws()
    {
        return userDatabase.UserAssets.draws;
    }

    public static long GetTotalThreeCrownWins()
    {
        return userDatabase.UserAssets.threeCrownWins;
    }

    public static long GetGem()
    {
        return userDatabase.UserAssets.gem;
    }

    public static long GetTrophy()
    {
        return userDatabase.UserAssets.trophies;
    }

    public static long GetHighestTrophy()
    {
        return userDatabase.UserAssets.highestTrophies;
    }

    public static long GetTotalDonations()
    {
        // Returns 0 in every case; no asset field is read.
        return 0;
    }

    #endregion

    public static int GetLevel()
    {
        return userDatabase.UserAssets.level;
    }
    public static long GetEXP()
    {
        return userDatabase.UserAssets.exp;
    }

    /// <summary>
    /// DataTowers is indexed by the current level, and a level at or past its count gives 0; e.g.
    /// 10 entries at level 10 yields 0.
    /// </summary>
    public static int GetExpNeedUpgrade()
    {
        if (GetLevel() >= Singleton<Gamemanager>.Instance.DataTowers.Count)
        {
            return 0;
        }
        return Singleton<Gamemanager>.Instance.DataTowers[GetLevel()].expUpgrade;
    }
    public static int GetHealth()
    {
        // Uses the same DataTowers index as GetExpNeedUpgrade but without the bounds check, so a
        // level at or past the list count throws.
        return Singleton<Gamemanager>.Instance.DataTowers[GetLevel()].health;
    }

    public static int GetCurrentMap()
    {
        return userDatabase.UserAssets.mapLevel;
    }

    public static string GetUserSegment()
    {
        return userDatabase.UserAssets.userSegment;
    }

    public static void IncreaseMapLevel()
    {
        userDatabase.UserAssets.mapLevel++;
    }

    /// <summary>
    /// The cost is read before the level is raised, so it is the cost for the level being left and
    /// any surplus carries over; e.g. exp 120 with cost 100 becomes exp 20 at the next level.
    /// </summary>
    public static void LevelUp()
    {
        userDatabase.UserAssets.exp -= GetExpNeedUpgrade();
        userDatabase.UserAssets.level++;
    }

    /// <summary>
    /// Same name matching as GetCurrency; an unknown name changes nothing. The value replaces the
    /// balance rather than adding to it.
    /// </summary>
    public static void UpdateCurrency(string s, long value)
    {
        if (s.Equals("coin") || s.Equals("coins"))
        {
            UpdateCoin(value);
        }
        else if (s.Equals("gem") || s.Equals("gems"))
        {
            UpdateGem(value);
        }
    }

    public static void UpdateCoin(long value)
    {
        userDatabase.UserAssets.coins = value;
    }

    public static void UpdateGem(long value)
    {
        userDatabase.UserAssets.gem = value ;
    }

    public static void UpdateWinCount()
    {
        userDatabase.UserAssets.wins += 1;
    }

    public static void WinBattle()
    {
        UpdateWinCount();
    }

    public static void LoseBattle()
    {
        userDatabase.UserAssets.loses += 1;
    }

    public static void DrawnBattle()
    {
        userDatabase.UserAssets.draws += 1;
    }

    public static void AddCoin(int value)
    {
        userDatabase.UserAssets.coins += value;
    }

    public static void AddGem(int value)
    {
        userDatabase.UserAssets.gem += value;
    }

    /// <summary>
    /// Accepts negative changes, floors the result at 0 and raises highestTrophies when the new
    /// total exceeds it; e.g. 30 plus -50 gives 0.
    /// </summary>
    public static void AddTrophy(int value)
    {
        userDatabase.UserAssets.trophies += value;
        if (userDatabase.UserAssets.trophies < 0)
        {
            userDatabase.UserAssets.trophies = 0;
        }
        if (userDatabase.UserAssets.highestTrophies < userDatabase.UserAssets.trophies)
        {
            userDatabase.UserAssets.highestTrophies = userDatabase.UserAssets.trophies;
        }
    }

    public static void SetTrophy(int value){
        // Assigns directly, so unlike AddTrophy there is no floor at 0 and highestTrophies is not
        // updated.
        userDatabase.UserAssets.trophies = value;
    }

    public static void SetEXP(int value)
    {
        userDatabase.UserAssets.exp = value;
    }

    public static void AddEXP(int value)
    {
        userDatabase.UserAssets.exp += value;
    }

    /// <summary>
    /// Crowns only accumulate while a victory chest is held; with none, the count is reset to 0 and
    /// value is ignored.
    /// </summary>
    public static void AddedCrown(int value)
    {
        if (GetVictoryChest() == null)
        {
            userDatabase.UserAssets.crowns = 0;
        }
        else
        {
            // With a victory chest present, value may be negative and the result is floored at 0;
            // e.g. 2 plus -5 gives 0.
            userDatabase.UserAssets.crowns += value;
            if (userDatabase.UserAssets.crowns < 0)
            {
                userDatabase.UserAssets.crowns = 0;
            }
        }
    }

    public static void UpdateLevel(int newLevel, int exp)
    {
        userDatabase.UserAssets.exp = exp;
        userDatabase.UserAssets.level = newLevel;
    }

    /// <summary>
    /// Replaces any pending reward record; GetAddedData and GetNewChestReceive return it until
    /// RemoveAddedData clears it to null.
    /// </summary>
    public static void SetAddedData(int coin, int gem, int trophy, int exp, int crown, Chest chest)
    {
        userDatabase.Added = new AddedData();
        userDatabase.Added.addedChest = chest;
        userDatabase.Added.addedCoins = coin;
        userDatabase.Added.addedEXP = exp;
        userDatabase.Added.addedGems = gem;
        userDatabase.Added.addedCrowns = crown;
        userDatabase.Added.addedTrophies = trophy;
    }

    public static AddedData GetAddedData()
    {
        return userDatabase.Added;
    }

    public static void RemoveAddedData()
    {
        userDatabase.Added = null;
    }

    public static void UpdateTimeCrown(int value)
    {
        userDatabase.UserAssets.timeCrownDailyActive = value;
    }

    public static void UpdateTimeCrownFinish(string value)
    {
        userDatabase.UserAssets.timeCrownFinish = value;
    }

    public static int GetTimeCrown()
    {
        // The stored value is cast to int on read.
        return (int)userDatabase.UserAssets.timeCrownDailyActive;
    }

    public static string GetTimeCrownFinish()
    {
        // A null finish value is returned as an empty string, so callers never receive null here.
        if (userDatabase.UserAssets.timeCrownFinish == null)
        {
            return "";
        }
        return userDatabase.UserAssets.timeCrownFinish;
    }

    public static int GetCurrentDeckID()
    {
        return userDatabase.UserDeck.currentDeck;
    }

    /// <summary>
    /// The local deck id is changed before the server is told, so local reads see the new deck at
    /// once.
    /// </summary>
    public static void SetCurrentDeckID(int deckID)
    {
        userDatabase.UserDeck.currentDeck = deckID;

        ClientRequest.UpdateCurrentDeck(deckID);
    }



    //------------------card---------

    public static int TotalCard(string type)
    {
        int count = 0;
        for (int i = 0; i < userDatabase.UserDeck.characterFound.Count; i++)
        {
            // Each found card's type is looked up in Enemydata by its id, and its name is trimmed
            // and lower-cased before the comparison; the type argument must therefore already be
            // lower case.
            if (Singleton<Gamemanager>.Instance.Enemydata[userDatabase.UserDeck.characterFound[i].id].CharacterCard.ToString().Trim().ToLower().Equals(type))
            {
                count++;
            }
        }
        return count;
    }

    public static int GetNumberCardFound()
    {
        return userDatabase.UserDeck.characterFound.Count;
    }

    /// <summary>
    /// Counts found cards absent from the current battle deck; comparison is by card id.
    /// </summary>
    public static int GetNumberCardFoundNotExistInBattleDeck()
    {
        int count = 0;
        for (int i = 0; i < userDatabase.UserDeck.characterFound.Count; i++)
        {
            if (!IsCardInDeck(GetCurrentDeckID(), userDatabase.UserDeck.characterFound[i].id))
            {
                count++;
            }
        }
        return count;
    }

    public static bool IsHaveCard(int id)
    {
        return userDatabase.UserDeck.characterFound.Exists(card => card.id == id);
    }

    public static bool IsCardInDeck(int deckID, int id)
    {
        // deckID is used directly as an index into the deck list.
        return userDatabase.UserDeck.deck[deckID].deck.Exists(data => data.id == id);
    }

    public static int GetCardNumber(int id)
    {
        if (IsHaveCard(id))
        {
            return userDatabase.UserDeck.characterFound.Find(card => card.id == id).number;
        }

        return 0;
    }

    public static int GetCountTypeCard(IECharacterCard typeCard)
    {
        int count = 0;
        // Iterates a copy of the found list and compares the card type enum directly, with
        // Enemydata indexed by card id.
        foreach (var item in userDatabase.UserDeck.characterFound.ToArray())
        {
            if (Singleton<Gamemanager>.Instance.Enemydata[(int)item.id].CharacterCard == typeCard)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Owned cards use their own level; unowned cards are looked up at level 1.
    /// </summary>
    public static int GetCardNumberUpgrade(int id)
    {
        if (IsHaveCard(id))
        {
            int level = GetCardLevel(id);
            return GetCardNumberUpgrade(id, level);
        }

        return GetCardNumberUpgrade(id, 1);
    }

    public static int GetCardNumberUpgrade(int idCard, int level)
    {
        try
        {
            // Each card has a per-level table indexed by level, and a level at or past its end
            // gives 0; e.g. 5 entries at level 5 yields 0.
            if (level < Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[idCard].Count)
            {
                return Singleton<Gamemanager>.Instance.EnemyDataFollowLevels[idCard][level].cardUpgrade;
            }
            else
            {
                return 0;
            }
        }
        catch (Exception e)
        {
            // Any failure in the lookup, such as an id missing from EnemyDataFollowLevels, also
            // yields 0.
            return 0;
        }
    }

    public static int GetCardLevel(int id)
    {
        if (IsHaveCard(id))
        {
            return userDatabase.UserDeck.characterFound.Find(card => card.id == id).level;
        }

        // Unowned cards report level 1.
        return 1;
    }

    public static int GetCardIDInDeck(int idDeck, int slot)
    {
        // A slot beyond the deck's count gives -1 instead of throwing; e.g. a deck of 8 cards at
        // slot 8 yields -1.
        if (userDatabase.UserDeck.deck[idDeck].deck.Count < slot + 1)
        {
            return -1;
        }
        return (int)userDatabase.UserDeck.deck[idDeck].deck[slot].id;
    }

    public static int GetCountSlotDeck(int idDeck)
    {
        return userDatabase.UserDeck.deck[idDeck].deck.Count;
    }

    public static void UpdateSlotInDeck(int idDeck, CharacterFound card)
    {
        // Appends to the deck; the card is not placed at any chosen slot.
        userDatabase.UserDeck.deck[idDeck].deck.Add(card);
    }

    public static int GetNumberCharacterNotFound()
    {
        return userDatabase.UserDeck.characterNotFounds.Count;
    }

    public static List<int> GetListCharacterNotFound()
    {
        return userDatabase.UserDeck.characterNotFounds;
    }

    public static CharacterFound GetCardInDeck(int id, int slot)
    {
        return userDatabase.UserDeck.deck[id].deck[slot];
    }

    public static CharacterFound GetCardFound(int id)
    {
        return userDatabase.UserDeck.characterFound.Find(data => data.id == id);
    }

    public static List<CharacterFound> GetBattleDeck(int deckID)
    {
        return userDatabase.UserDeck.deck[deckID].deck;
    }

    public static List<CharacterFound> GetCurrentBattleDeck()
    {
        return userDatabase.UserDeck.deck[userDatabase.UserDeck.currentDeck].deck;
    }

    public static List<CharacterFound> GetCharacterFounds()
    {
        return userDatabase.UserDeck.characterFound;
    }

    public static string GetDeckJSON(int deckID)
    {
        // The deck array is serialized by JsonHelper.ToJson and then passed through
        // JsonHelper.RemoveItems before being returned.
        return JsonHelper.RemoveItems(JsonHelper.ToJson(userDatabase.UserDeck.deck[deckID].deck.ToArray()));
    }

    /// <summary>
    /// Sets an absolute count, unlike AddMoreCard, which adds.
    /// </summary>
    public static void UpdateCard(int id, int number)
    {
        if (IsHaveCard(id))
        {
            // An owned card's count is written on the found entry and on every deck entry with the
            // same id.
            userDatabase.UserDeck.characterFound.Find(card => card.id == id).number = number;
            foreach (var item in userDatabase.UserDeck.deck)
            {
                if (item.deck.Find(card => card.id == id) != null)
                {
                    item.deck.Find(card => card.id == id).number = number;
                }
            }
        }
        else
        {
            // A new card is created at level 1 with the given count. Its status is set to 1 and
            // the fetch flags are cleared before it is added to the found list.
            CharacterFound card = new CharacterFound(id, 1, number);
            StaticDatagame.SetStatusCard(id, 1);
            StaticDatagame.IsFetchCards = false;
            StaticDatagame.IsFetchCardsNotFound = false;
            userDatabase.UserDeck.characterFound.Add(card);
        }

    }

    /// <summary>
    /// Adds to the count of an owned card and of every deck entry with that id; an unowned card is
    /// added as new at level 1 with that count.
    /// </summary>
    public static void AddMoreCard(int id, int number)
    {
        if (IsHaveCard(id))
        {
            userDatabase.UserDeck.characterFound.Find(card => card.id == id).number += number;
            foreach (var item in userDatabase.UserDeck.deck)
            {
                if (item.deck.Find(card => card.id == id) != null)
                {
                    item.deck.Find(card => card.id == id).number += number;
                }
            }
        }
        else
        {
            CharacterFound card = new CharacterFound(id, 1, number);
            StaticDatagame.SetStatusCard(id, 1);
            StaticDatagame.IsFetchCards = false;
            StaticDatagame.IsFetchCardsNotFound = false;
            userDatabase.UserDeck.characterFound.Add(card);
        }
    }

    /// <summary>
    /// The card must already be owned: the first Find returns null otherwise, and setting its
    /// fields throws.
    /// </summary>
    public static void UpgradeCard(int id, int number, int level)
    {
        CharacterFound card;

        card = userDatabase.UserDeck.characterFound.Find(c => c.id == id);
        card.number = number;
        card.level = level;

        // Deck copies are updated too, so battle decks show the new count and level.
        foreach (Deck item in userDatabase.UserDeck.deck)
        {
            card = item.deck.Find(c => c.id == id);
            if (card != null)
            {
                card.number = number;
                card.level = level;
            }
        }
    }

    public static int GetIndexCardInBattleDeck(int deckID, int idCard)
    {
        // Returns -1 when the card is not in that deck.
        return userDatabase.UserDeck.deck[deckID].deck.FindIndex(card => card.id == idCard);
    }

    public static void UpdateBattleDeck(int deckID, int slot, int id)
    {
        // The deck slot stores the found-list object itself, or null when the card is not owned.
        CharacterFound card = GetCardFound(id);
        userDatabase.UserDeck.deck[deckID].deck[slot] = card;
    }

    public static void SetCardNotBeFound()
    {
        userDatabase.UserDeck.characterNotFounds.Clear();
        // Card ids are taken as 1 to Enemydata.Count; e.g. 30 entries with cards 1 and 2 owned
        // gives a not-found list of 3 through 30.
        for (int i = 0; i < Singleton<Gamemanager>.Instance.Enemydata.Count; i++)
        {
            if (!IsHaveCard(i + 1))
            {
                userDatabase.UserDeck.characterNotFounds.Add(i + 1);
            }
        }
    }

    // emote

    public static List<EmoteData> GetEmoteFounds()
    {
        return userDatabase.UserDeck.emojiFound;
    }

    public static List<EmoteData> GetEmoteDeck()
    {
        return userDatabase.UserDeck.emojiDeck;
    }

    public static string CreateBaseEmoteDeck()
    {
        // Appends four fixed entries on every call without checking for existing ones, then
        // returns the whole emote deck serialized the same way as GetDeckJSON.
        userDatabase.UserDeck.emojiDeck.Add(new EmoteData(1, 1));
        userDatabase.UserDeck.emojiDeck.Add(new EmoteData(2, 1));
        userDatabase.UserDeck.emojiDeck.Add(new EmoteData(3, 1));
        userDatabase.UserDeck.emojiDeck.Add(new EmoteData(4, 1));

        return JsonHelper.RemoveItems(JsonHelper.ToJson(userDatabase.UserDeck.emojiDeck.ToArray()));
    }

    public static void CreateBaseEmoteFound()
    {
        userDatabase.UserDeck.emojiFound.Add(new EmoteData(1, 1));
        userDatabase.UserDeck.emojiFound.Add(new EmoteData(2, 1));
        userDatabase.UserDeck.emojiFound.Add(new EmoteData(3, 1));
        userDatabase.UserDeck.emojiFound.Add(new EmoteData(4, 1));
        // Every entry in the found list is reported to the server, including any that were present
        // before these four were appended.
        for (int i = 0; i < userDatabase.UserDeck.emojiFound.Count; i++)
        {
            ClientRequest.UpdateEmotionFound(userDatabase.UserDeck.emojiFound[i].packId, userDatabase.UserDeck.emojiFound[i].emotionId);

        }
    }

    public static List<EmoteData> GetEmoteNotFounds()
    {
        return userDatabase.UserDeck.EmoteNotFounds;
    }

    public static int GetNumberEmoteFoundNotExistInEmoteDeck()
    {
        int count = 0;
        for (int i = 0; i < userDatabase.UserDeck.emojiFound.Count; i++)
        {
            // Emotes are matched against the deck by emotionId only.
            if (!IsEmoteInDeck(userDatabase.UserDeck.emojiFound[i].emotionId))
            {
                count++;
            }
        }
        return count;
    }

    public static bool IsHaveEmote(int emoteId)
    {
        return userDatabase.UserDeck.emojiFound.Exists(card => card.emotionId == emoteId);
    }

    public static bool IsEmoteInDeck(int emoteId)
    {
        return userDatabase.UserDeck.emojiDeck.Exists(data => data.emotionId == emoteId);
    }

    public static int GetIndexEmoteInDeck(int emoteId)
    {
        return userDatabase.UserDeck.emojiDeck.FindIndex(e => e.emotionId == emoteId);
    }

    public static EmoteData GetEmoteFound(int emoteId)
    {
        return userDatabase.UserDeck.emojiFound.Find(data => data.emotionId == emoteId);
    }

    public static void UpdateEmoteDeck(int index, int emoteId)
    {
        // The deck entry at index is replaced by the found-list object, or by null when that emote
        // is not owned.
        userDatabase.UserDeck.emojiDeck[index] = GetEmoteFound(emoteId);
    }

    public static void UpdateEmote(int emoteId, int emotePackId)
    {
        // Only an emote not yet owned is added; an owned one is left as is. Adding clears
        // IsFetchEmote.
        if (!IsHaveEmote(emoteId))
        {
            EmoteData emote = new EmoteData(emoteId, emotePackId);
            StaticDatagame.IsFetchEmote = false;
            userDatabase.UserDeck.emojiFound.Add(emote);
        }
    }

    // arena

    public static Arena GetCurrentArena()
    {
        // Indexes past the end give the last arena. A negative index throws, and the catch returns
        // the first arena, or null before any arena is stored.
        try
        {
            if (GetCurrentArenaCode() < Config.listArena.Count)
            {
                return Config.listArena[GetCurrentArenaCode()];
            }
            else
            {
                return Config.listArena[Config.listArena.Count - 1];
            }
        }
        catch (System.Exception e)
        {
            return Config.listArena.Count > 0 ? Config.listArena[0] : null;
        }
    }

    public static Arena GetNextArena()
    {
        // At or past the last index the last arena is returned; an empty arena list makes the
        // fallback index -1 and throws.
        if (GetCurrentArenaCode() < Config.listArena.Count - 1)
        {
            return Config.listArena[GetCurrentArenaCode() + 1];
        }
        return Config.listArena[Config.listArena.Count - 1];
    }

    public static Arena GetLastArena()
    {
        // Returns the previous arena, or the first one when the code is 0 or below.
        if (GetCurrentArenaCode() < 1)
        {
            return Config.listArena[0];
        }
        return Config.listArena[GetCurrentArenaCode() - 1];
    }


    #region chest

    /// <summary>
    /// Builds a Chest field by field from SimpleJSON rather than through JsonUtility. A null
    /// reference or the literal text "null" gives null.
    /// </summary>
    public static Chest GetChestFromJSON(string s)
    {
        if (s == null || s == "null")
        {
            return null;
        }
        Chest chest = new Chest();
        var N = JSON.Parse(s);
        // A missing id becomes -1, and missing coins or gems become 0; the timestamps are always
        // left null.
        chest.id = N["id"].IsNull ? -1 : N["id"].AsInt;
        chest.userId = N["userId"].AsInt;
        chest.chestStatus = N["chestStatus"].Value;
        chest.arena = N["arena"].Value;
        chest.coins = N["coins"].IsNull ? 0 : N["coins"].AsInt;
        chest.gems = N["gems"].IsNull ? 0 : N["gems"].AsInt;
        chest.cards = new List<CardInChest>();
        chest.timeOpen = N["timeOpen"].Value;
        chest.order = N["order"].AsInt;
        chest.chestLocation = N["chestLocation"].Value;
        chest.chestType = N["chestType"].Value;
        chest.createdAt = null;
        chest.updatedAt = null;
        // The cards value is parsed again and passed through FixJson so that JsonHelper.FromJson
        // can read it as an array.
        chest.cards.AddRange(JsonHelper.FromJson<CardInChest>(JsonHelper.FixJson(JSON.Parse(N["cards"]).ToString())));
        return chest;
    }

    public static Chest[] GetAllChestSlot()
    {
        return userDatabase.UserChest.chestSlots;
    }

    public static int CountChestSlot()
    {
        int count = 0;
        // Counts occupied slots; e.g. slots [A, null, B, null] give 2.
        for (int i = 0; i < userDatabase.UserChest.chestSlots.Length; i++)
        {
            if (userDatabase.UserChest.chestSlots[i] != null)
            {
                count++;
            }
        }
        return count;
    }

    public static bool IsFullChest()
    {
        // True only when no slot is null, so a zero-length slot array also counts as full.
        for (int i = 0; i < userDatabase.UserChest.chestSlots.Length; i++)
        {
            if (userDatabase.UserChest.chestSlots[i] == null)
            {
                return false;
            }
        }
        return true;
    }

    public static Chest GetChestSlot(int id)
    {
        return userDatabase.UserChest.chestSlots[id];
    }

    public static Chest GetVictoryChest()
    {
        if (userDatabase.UserChest.victoryChest.Count == 0)
        {
            return null;
        }
        else
        {
            return userDatabase.UserChest.victoryChest[0];
        }
    }
    /// <summary>
    /// Maximum open time in seconds by chest type; e.g. "SILVER" gives 3 × 3600 = 10800, and any
    /// unlisted type also gives 10800.
    /// </summary>
    public static int GetMaxTimeOpenChest(string s)
    {
        switch (s)
        {
            case "WOOD":
                // This type returns 2.
                return 2;
            case "SILVER":
                return 3 * 3600;
            case "GOLD":
            case "VICTORY":
                return 8 * 3600;
            case "RARE":
            case "EPIC":
            case "MAGIC":
            case "SUPER_MAGIC":
                return 12 * 3600;
            case "LEGENDARY":
                return 24 * 3600;
            default:
                return 3 * 3600;
        }
    }

    public static void RemoveChestSlot(int id)
    {
        // Every slot holding a chest with this id is emptied, not just the first.
        for (int i = 0; i < userDatabase.UserChest.chestSlots.Length; i++)
        {
            if (userDatabase.UserChest.chestSlots[i] != null && userDatabase.UserChest.chestSlots[i].id == id)
            {
                userDatabase.UserChest.chestSlots[i] = null;
            }
        }
        // The code is renumbered and sent to the server even when no slot matched.
        UpdateChestSlotIndex();
    }

    public static void RemoveChestVictory(int id)
    {
        // Only the first victory chest with the id is removed.
        for (int i = 0; i < userDatabase.UserChest.victoryChest.Count; i++)
        {
            if (userDatabase.UserChest.victoryChest[i].id == id)
            {
                userDatabase.UserChest.victoryChest.RemoveAt(i);
                break;
            }
        }
    }

    public static Chest GetNewChestReceive()
    {
        // The newly received chest comes from the pending reward record, so it is null once
        // RemoveAddedData has run.
        if (userDatabase.Added != null)
        {
            return userDatabase.Added.addedChest;
        }
        return null;
    }

    public static bool IsHaveWaitChest()
    {
        for (int i = 0; i < userDatabase.UserChest.chestSlots.Length; i++)
        {
            // Compares each occupied slot's status text with the WAIT enum name.
            if (userDatabase.UserChest.chestSlots[i] != null && userDatabase.UserChest.chestSlots[i].chestStatus.Equals(CHEST_STATUS.WAIT.ToString()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Merges one chest into the matching collection by its location; a null chest is ignored, and
    /// a location other than slot or crown changes nothing.
    /// </summary>
    public static void UpdateChest(Chest newChest)
    {
        if (newChest == null)
        {
            return;
        }
        if (newChest.chestLocation.Equals(ACHIEVE_CHEST.CHEST_SLOT.ToString()))
        {
            // An existing slot chest with the same id is replaced in place; the slot order and
            // code do not change.
            for (int i = 0; i < userDatabase.UserChest.chestSlots.Length; i++)
            {
                if (userDatabase.UserChest.chestSlots[i] != null && userDatabase.UserChest.chestSlots[i].id == newChest.id)
                {
                    userDatabase.UserChest.chestSlots[i] = newChest;
                    return;
                }
            }


            // A new slot chest takes the first empty slot and the code is renumbered and sent.
            // With all slots full, the chest is not stored.
            for (int i = 0; i < userDatabase.UserChest.chestSlots.Length; i++)
            {
                if (userDatabase.UserChest.chestSlots[i] == null)
                {
                    userDatabase.UserChest.chestSlots[i] = newChest;
                    UpdateChestSlotIndex();
                    return;
                }
            }
        }
        else if (newChest.chestLocation.Equals(ACHIEVE_CHEST.CHEST_CROWN.ToString()))
        {
            // A crown chest replaces the entry with the same id, or otherwise is appended to the
            // victory list.
            for (int i = 0; i < userDatabase.UserChest.victoryChest.Count; i++)
            {
                if (userDatabase.UserChest.victoryChest[i] != null && userDatabase.UserChest.victoryChest[i].id == newChest.id)
                {
                    userDatabase.UserChest.victoryChest[i] = newChest;
                    return;
                }
            }
            userDatabase.UserChest.victoryChest.Add(newChest);
        }


    }

    #endregion

    /// <summary>
    /// Decodes the stored slot code into four digits, one per slot: 0 means the slot is empty, n
    /// means it holds the n-th server chest.
    /// </summary>
    public static int[] SetChestSlotIndex()
    {
        int[] tempArr = new int[4];

        int tempValue = userDatabase.UserAssets.chestSlotIndex;

        // A stored value of 50 is treated as 0, which leaves all four digits at 0.
        if (tempValue == 50)
        {
            tempValue = 0;
        }


        string str = tempValue + "";
        // Left-pads to four characters; e.g. 12 becomes "0012", giving digits [0,0,1,2], and 2010
        // gives [2,0,1,0].
        while (str.Length < 4)
        {
            str = '0' + str;
        }
        tempArr[0] = int.Parse(str[0] + "");
        tempArr[1] = int.Parse(str[1] + "");
        tempArr[2] = int.Parse(str[2] + "");
        tempArr[3] = int.Parse(str[3] + "");

        return tempArr;
    }

    /// <summary>
    /// Returns the slot whose digit equals value + 1, so the 0-based chest index 0 matches digit 1;
    /// -1 when no slot carries that number.
    /// </summary>
    public static int GetChestSlotIndex(int value)
    {
        for (int i = 0; i < 4; i++)
        {
            if (userDatabase.ChestSlotIndex[i] == value + 1)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Renumbers occupied slots 1, 2, 3… in slot order and marks empty slots 0; e.g. slots [A,
    /// null, B, C] give [1,0,2,3]. It reads four slots, so chestSlots must hold at least four
    /// entries.
    /// </summary>
    public static void UpdateChestSlotIndex()
    {
        int index = 0;
        for (int i = 0; i < 4; i++)
        {
            if (userDatabase.UserChest.chestSlots[i] != null)
            {
                index++;
                userDatabase.ChestSlotIndex[i] = index;
            }
            else
            {
                userDatabase.ChestSlotIndex[i] = 0;
            }
        }
        UpdateChestIndexToServer();
    }

    public static void UpdateChestIndexToServer()
    {
        // The four digits are joined and parsed as one integer, so leading zeros drop; e.g.
        // [0,1,2,0] is sent as 120, and SetChestSlotIndex pads that back to "0120".
        ClientRequest.UpdateChestSlot(int.Parse(userDatabase.ChestSlotIndex[0] + "" + userDatabase.ChestSlotIndex[1] + "" + userDatabase.ChestSlotIndex[2] + "" + userDatabase.ChestSlotIndex[3]));
    }

    public static void RemoveCombo()
    {
        userDatabase.UserShop.packOfferCombo = null;
    }

    public static void RemoveOfferCard()
    {
        userDatabase.UserShop.packOfferCard = null;
    }

    public static void RemoveVip()
    {
        userDatabase.UserShop.packVip = null;
    }

    public static void RemoveOneTime()
    {
        userDatabase.UserShop.packOneTime = null;
    }

    /// <summary>
    /// Clears the one-time pack, else the vip pack, when one of its option prices has this sku;
    /// only the first match is removed. Card and combo offers are not searched.
    /// </summary>
    public static void RemoveOffer(string sku)
    {
        if (userDatabase.UserShop.packOneTime != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOneTime.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOneTime.optionPrices[x].skuId.Equals(sku))
                {
                    userDatabase.UserShop.packOneTime = null;
                    return;
                }
            }
        }

        if (userDatabase.UserShop.packVip != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packVip.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packVip.optionPrices[x].skuId.Equals(sku))
                {
                    userDatabase.UserShop.packVip = null;
                    return;
                }
            }
        }

    }

    /// <summary>
    /// Returns the product type of the first configured sku that matches, or an empty string when
    /// none does.
    /// </summary>
    public static string GetIAPType(string sku)
    {
        for (int x = 0; x < Config.SkuItem.Count; x++)
        {
            if (Config.SkuItem[x].sku.Equals(sku))
            {
                return Config.SkuItem[x].productType;
            }
        }
        return "";
    }

    /// <summary>
    /// Search order is gem packs, one-time, vip, card offer, then combo offers, and the first match
    /// wins. packGem must be non-null. For combos only the first option price is compared. 0 means
    /// no match.
    /// </summary>
    public static int GetIAPPackID(string sku)
    {
        for (int x = 0; x < userDatabase.UserShop.packGem.shopGems.Count; x++)
        {
            if (userDatabase.UserShop.packGem.shopGems[x].skuId.Equals(sku))
            {
                return userDatabase.UserShop.packGem.shopGems[x].id;
            }
        }

        if (userDatabase.UserShop.packOneTime != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOneTime.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOneTime.optionPrices[x].skuId.Equals(sku))
                {
                    return userDatabase.UserShop.packOneTime.id;
                }
            }
        }

        if (userDatabase.UserShop.packVip != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packVip.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packVip.optionPrices[x].skuId.Equals(sku))
                {
                    return userDatabase.UserShop.packVip.id;
                }
            }
        }

        if (userDatabase.UserShop.packOfferCard != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCard.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOfferCard.optionPrices[x].skuId.Equals(sku))
                {
                    return userDatabase.UserShop.packOfferCard.id;
                }
            }
        }

        if (userDatabase.UserShop.packOfferCombo != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCombo.Count; x++)
            {
                if (userDatabase.UserShop.packOfferCombo[x].optionPrices[0].skuId.Equals(sku))
                {
                    return userDatabase.UserShop.packOfferCombo[x].id;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Reverse of GetIAPType: returns the first sku whose product type matches.
    /// </summary>
    public static string GetSku(string IAPtype)
    {
        for (int x = 0; x < Config.SkuItem.Count; x++)
        {
            if (Config.SkuItem[x].productType.Equals(IAPtype))
            {
                return Config.SkuItem[x].sku;
            }
        }
        return "";
    }

    public static void CheckIAPData()
    {
        // With an active subscription, any one-time or vip pack selling a week, month or year
        // subscription sku is dropped from the shop.
        if (Config.IsBuySubcription)
        {
            RemoveOffer(GetSku(SKU_TYPE.SUBSCRIPTION_WEEK.ToString()));
            RemoveOffer(GetSku(SKU_TYPE.SUBSCRIPTION_MONTH.ToString()));
            RemoveOffer(GetSku(SKU_TYPE.SUBSCRIPTION_YEAR.ToString()));
        }
    }

    /// <summary>
    /// Rebuilds the whole shop from JSON. It replaces UserShop and empties CountCardInShop, so
    /// earlier shop state is discarded. Then it clears expired or missing packs and either asks the
    /// server to refresh them or applies the display order.
    /// </summary>
    public static void InitShopBundle(string JSONResult)
    {

        userDatabase.UserShop = new UserShop();
        Config.CountCardInShop.Clear();

        var data = JSON.Parse(JSONResult);
        var N = data["data"];
        // Receive times are compared with the current Unix time in milliseconds below, so these
        // values and each pack's timeLeft are read as millisecond quantities.
        userDatabase.UserShop.timeReceivePackCard = N["timeReceivePackCard"].AsLong;
        userDatabase.UserShop.timeReceiveOfferCard =  N["timeReceiveOfferCard"].AsLong;
        userDatabase.UserShop.timeReceiveOfferCombo = N["timeReceiveOfferCombo"].AsLong;
        userDatabase.UserShop.timeReceiveOfferOneTime = N["timeReceiveOfferOneTime"].AsLong;
        userDatabase.UserShop.timeReceiveOfferVip = N["timeReceiveOfferVip"].AsLong;


        userDatabase.UserShop.OfferCardRemains = N["OfferCardRemains"].AsInt;
        if (!N["OfferComboRemains"].IsNull)
        {
            // The remains lists are parsed only when present, through FixJson and JsonHelper.
            userDatabase.UserShop.OfferComboRemains = JsonHelper.FromJson<Remains>(JsonHelper.FixJson(N["OfferComboRemains"].ToString())).ToList();
        }
        if (!N["ShopCardRemains"].IsNull)
        {
            userDatabase.UserShop.ShopCardRemains = JsonHelper.FromJson<Remains>(JsonHelper.FixJson(N["ShopCardRemains"].ToString())).ToList();
        }
        userDatabase.UserShop.packChest = GetPackChestFromJSON(N["packChest"].ToString());
        userDatabase.UserShop.packGem = GetPackGemFromJSON(N["packGem"].ToString());
        userDatabase.UserShop.packCoin = GetPackCoinFromJSON(N["packCoin"].ToString());
        userDatabase.UserShop.packCard = GetPackCardFromJSON(N["packCard"].ToString());

        userDatabase.UserShop.IsBuyOneTime = N["IsBuyOneTime"].AsBool;
        // The one-time offer is skipped entirely once IsBuyOneTime is set.
        if (!N["oneTime"].IsNull && !userDatabase.UserShop.IsBuyOneTime)
        {
            userDatabase.UserShop.packOneTime = GetShopOfferFromJSON(N["oneTime"].ToString(), PACK_TYPE.oneTime.ToString());
        }
        if (!N["vip"].IsNull)
        {
            userDatabase.UserShop.packVip = GetShopOfferFromJSON(N["vip"].ToString(), PACK_TYPE.vip.ToString());
        }

        // Combo offers are built only when at least one combo entry still has remains above 0;
        // e.g. remains [0,0,1] builds them and [0,0,0] does not.
        bool cpTimeOut = true;
        if (userDatabase.UserShop.OfferComboRemains != null)
        {
            for (int i = 0; i < userDatabase.UserShop.OfferComboRemains.Count; i++)
            {
                if (userDatabase.UserShop.OfferComboRemains[i].remains > 0)
                {
                    cpTimeOut = false;
                }
                
            }
            if (!cpTimeOut)
            {
                userDatabase.UserShop.packOfferCombo = GetListShopOfferFromJSON(N["offerCompo"].ToString(), PACK_TYPE.offerCompo.ToString());
            }
        }
        // The card offer is built only while its purchase count remaining is above 0.
        if (userDatabase.UserShop.OfferCardRemains > 0)
        {
            userDatabase.UserShop.packOfferCard = GetShopOfferFromJSON(N["offerCards"].ToString(), PACK_TYPE.offerCards.ToString());
        }

        for (int i = 0; i < userDatabase.UserShop.ShopCardRemains.Count; i++)
        {
            // Card purchase counts remaining are copied into Config.CountCardInShop by id.
            Config.CountCardInShop.Add(userDatabase.UserShop.ShopCardRemains[i].id, userDatabase.UserShop.ShopCardRemains[i].remains);
        }

        int resetPackCard = 0;
        int resetOfferCard = 0;
        int resetOfferCombo = 0;
        int resetPackOneTime = 0;
        int resetOfferVip = 0;

        // isAb is true when the "order" field inside the USER_CHURN remote config value differs
        // from the SHOP_ORDER value. It decides whether expired or missing offers are flagged for
        // a server refresh; the card pack check does not depend on it.
        bool isAb = !JSON.Parse(FirebaseRemoteConfig.GetValue("USER_CHURN").StringValue)["order"].Value.Equals(FirebaseRemoteConfig.GetValue("SHOP_ORDER").StringValue);

        // The card pack has expired when now − received − timeLeft ≥ 0; e.g. received 1,000,000 ms
        // with timeLeft 60,000 ms expires from 1,060,000 ms onward. packCard must be non-null
        // here.
        if ((((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds
            - userDatabase.UserShop.timeReceivePackCard
            - userDatabase.UserShop.packCard.timeLeft)) >= 0)
        {
            resetPackCard = 1;
        }

        // A card offer that is missing or expired is cleared in both cases; it is flagged for
        // refresh only when isAb is true, so with isAb a missing offer is flagged on every call.
        if (userDatabase.UserShop.packOfferCard == null
            || (userDatabase.UserShop.packOfferCard != null && (((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds
            - userDatabase.UserShop.timeReceiveOfferCard
            - userDatabase.UserShop.packOfferCard.timeLeft)) >= 0))
        {
            if (isAb)
            {
                resetOfferCard = 1;
            }
            userDatabase.UserShop.packOfferCard = null;
        }
        if (userDatabase.UserShop.packOfferCombo == null
            || (userDatabase.UserShop.packOfferCombo != null && (((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds
            - userDatabase.UserShop.timeReceiveOfferCombo
            - userDatabase.UserShop.packOfferCombo[0].timeLeft)) >= 0))
        {
            if (isAb)
            {
                resetOfferCombo = 1;
            }
            userDatabase.UserShop.packOfferCombo = null;
        }

        if (userDatabase.UserShop.packOneTime == null
            || (userDatabase.UserShop.packOneTime != null && (((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds
            - userDatabase.UserShop.timeReceiveOfferOneTime
            - userDatabase.UserShop.packOneTime.timeLeft)) >= 0))
        {
            if (isAb)
            {
                resetPackOneTime = 1;
            }
            userDatabase.UserShop.packOneTime = null;
        }

        if (userDatabase.UserShop.packVip == null
            || (userDatabase.UserShop.packVip != null && (((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalMilliseconds
            - userDatabase.UserShop.timeReceiveOfferVip
            - userDatabase.UserShop.packVip.timeLeft)) >= 0))
        {
            if (isAb)
            {
                resetOfferVip = 1;
            }
            userDatabase.UserShop.packVip = null;
        }


        // When anything is flagged, the flagged packs are cleared and the server is asked to
        // refresh them with 0 or 1 per pack; the second refresh argument is always 0.
        if (resetPackCard != 0 || resetOfferCard != 0 || resetOfferCombo != 0 || resetPackOneTime != 0 || resetOfferVip != 0)
        {
            if (resetPackCard != 0)
            {
                userDatabase.UserShop.packCard = null;
            }

            if (resetOfferCard != 0)
            {
                userDatabase.UserShop.packOfferCard = null;
            }

            if (resetOfferCombo != 0)
            {
                userDatabase.UserShop.packOfferCombo = null;
            }

            if (resetPackOneTime != 0)
            {
                userDatabase.UserShop.packOneTime = null;
            }

            if (resetOfferVip != 0)
            {
                userDatabase.UserShop.packVip = null;
            }

            ClientRequest.RefreshShop(resetPackCard, 0, resetOfferCard, resetOfferCombo, resetPackOneTime, resetOfferVip);
            if (resetOfferCard != 0 || resetOfferCombo != 0 || resetPackOneTime != 0 || resetOfferVip != 0)
            {
                // The "shop_click" preference is reset to 0 only when an offer, not just the card
                // pack, was flagged.
                PlayerPrefs.SetInt("shop_click", 0);
                PlayerPrefs.Save();
            }
        }
        else
        {
            // The display order from Config.ShopOder is applied only when nothing needed
            // refreshing on this call.
            setShopOrder();
        }
        
    }

    public static int GetTotalOffers()
    {
        // Counts the offer slots currently present, from 0 to 4; the combo list counts as one
        // however many entries it has, and a missing shop gives 0.
        int count = 0;
        if (userDatabase.UserShop == null)
        {
            return count;
        }

        if (userDatabase.UserShop.packOfferCard != null)
        {
            count++;
        }

        if (userDatabase.UserShop.packOfferCombo != null)
        {
            count++;
        }

        if (userDatabase.UserShop.packOneTime != null)
        {
            count++;
        }

        if (userDatabase.UserShop.packVip != null)
        {
            count++;
        }

        return count;
    }

    public static int GetShopComboRemains(int id)
    {
        // Throws when no combo entry has this id, because Find returns null.
        return userDatabase.UserShop.OfferComboRemains.Find(a => a.id == id).remains;
    }

    public static int GetShopOfferCardRemains()
    {
        return userDatabase.UserShop.OfferCardRemains;
    }

    public static void setShopOrder()
    {
        // Config.ShopOder maps an order key to a pack type name; each pack takes the first key
        // whose name matches, or the key type's default when none does.
        userDatabase.UserShop.packGem.order = Config.ShopOder.FirstOrDefault(x => x.Value.Equals(PACK_TYPE.packGem.ToString())).Key;
        userDatabase.UserShop.packChest.order = Config.ShopOder.FirstOrDefault(x => x.Value.Equals(PACK_TYPE.packChest.ToString())).Key;
        userDatabase.UserShop.packCoin.order = Config.ShopOder.FirstOrDefault(x => x.Value.Equals(PACK_TYPE.packCoin.ToString())).Key;
        userDatabase.UserShop.packCard.order = Config.ShopOder.FirstOrDefault(x => x.Value.Equals(PACK_TYPE.packCard.ToString())).Key;
        if (userDatabase.UserShop.packVip != null)
        {
            userDatabase.UserShop.packVip.order = Config.ShopOder.FirstOrDefault(x => x.Value.Equals(PACK_TYPE.vip.ToString())).Key;
        }
        if (userDatabase.UserShop.packOfferCard != null)
        {
            userDatabase.UserShop.packOfferCard.order = Config.ShopOder.FirstOrDefault(x => x.Value.Equals(PACK_TYPE.offerCards.ToString())).Key;
        }
        if (userDatabase.UserShop.packOfferCombo != null)
        {
            // The first three combo entries all get the same order; a list with fewer than three
            // entries throws here.
            for (int i = 0; i < MAX_COMBO; i++)
            {
                userDatabase.UserShop.packOfferCombo[i].order = Config.ShopOder.FirstOrDefault(x => x.Value.Equals(PACK_TYPE.offerCompo.ToString())).Key;
            }
        }
        if (userDatabase.UserShop.packOneTime != null)
        {
            userDatabase.UserShop.packOneTime.order = Config.ShopOder.FirstOrDefault(x => x.Value.Equals(PACK_TYPE.oneTime.ToString())).Key;
        }
    }

    public static void SetBuyOneTime()
    {
        // Marks the one-time offer as bought and removes it, so InitShopBundle will not rebuild it
        // while IsBuyOneTime stays true.
        userDatabase.UserShop.IsBuyOneTime = true;
        userDatabase.UserShop.packOneTime = null;
    }
    public static void SetBuyCard()
    {
        // Decrements the card offer's remaining purchases and removes the offer once it reaches 0;
        // e.g. 1 becomes 0 and the offer is cleared.
        userDatabase.UserShop.OfferCardRemains--;
        if (userDatabase.UserShop.OfferCardRemains <= 0)
        {
            userDatabase.UserShop.packOfferCard = null;
        }
    }

    public static void SetBuySub()
    {
        userDatabase.UserShop.packVip = null;
    }

    public static void SetBuyCombo(int id)
    {
        // Throws when no combo entry has this id. The combo pack is removed only when every
        // entry's remains count is at or below 0.
        userDatabase.UserShop.OfferComboRemains.Find(a => a.id == id).remains--;
        bool cpTimeOut = true;

        for (int i = 0; i < userDatabase.UserShop.OfferComboRemains.Count; i++)
        {
            if (userDatabase.UserShop.OfferComboRemains[i].remains > 0)
            {
                cpTimeOut = false;
            }
        }
        if (cpTimeOut)
        {
            userDatabase.UserShop.packOfferCombo = null;
        }
    }

    public static long GetGemReceiveFromGemPack(string sku)
    {
        // Looks only in gem packs; returns 0 when no gem pack has this sku.
        for (int x = 0; x < userDatabase.UserShop.packGem.shopGems.Count; x++)
        {
            if (userDatabase.UserShop.packGem.shopGems[x].skuId.Equals(sku))
            {
                return userDatabase.UserShop.packGem.shopGems[x].amount;
            }
        }

        return 0;
    }

    public static ShopGem GetGemPack(string sku)
    {
        for (int x = 0; x < userDatabase.UserShop.packGem.shopGems.Count; x++)
        {
            if (userDatabase.UserShop.packGem.shopGems[x].skuId.Equals(sku))
            {
                return userDatabase.UserShop.packGem.shopGems[x];
            }
        }

        return null;
    }

    public static ShopOffer GetOfferFromPackID(int id)
    {
        // Checked in the order card offer, vip, one-time, then combo entries; null when no present
        // offer has the id.
        if (userDatabase.UserShop.packOfferCard != null && userDatabase.UserShop.packOfferCard.id == id)
        {
            return userDatabase.UserShop.packOfferCard;
        }
        if (userDatabase.UserShop.packVip != null && userDatabase.UserShop.packVip.id == id)
        {
            return userDatabase.UserShop.packVip;
        }
        if (userDatabase.UserShop.packOneTime != null && userDatabase.UserShop.packOneTime.id == id)
        {
            return userDatabase.UserShop.packOneTime;
        }
        if (userDatabase.UserShop.packOfferCombo != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCombo.Count; x++)
            {
                if (userDatabase.UserShop.packOfferCombo[x].id == id)
                {
                    return userDatabase.UserShop.packOfferCombo[x];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Offers are searched in the order card, vip, one-time, combo; the first offer with a matching
    /// sku decides, and 0 is returned when that offer has no coin part or nothing matches.
    /// </summary>
    public static long GetCoinReceiveFromOffer(string sku)
    {

        if (userDatabase.UserShop.packOfferCard != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCard.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOfferCard.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packOfferCard.shopCoin == null)
                    {
                        return 0;
                    }
                    return userDatabase.UserShop.packOfferCard.shopCoin.amount;
                }
            }
        }
        if (userDatabase.UserShop.packVip != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packVip.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packVip.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packVip.shopCoin == null)
                    {
                        return 0;
                    }
                    return userDatabase.UserShop.packVip.shopCoin.amount;
                }
            }
        }
        if (userDatabase.UserShop.packOneTime != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOneTime.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOneTime.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packOneTime.shopCoin == null)
                    {
                        return 0;
                    }
                    return userDatabase.UserShop.packOneTime.shopCoin.amount;
                }
            }
        }
        if (userDatabase.UserShop.packOfferCombo != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCombo.Count; x++)
            {
                for (int y = 0; y < userDatabase.UserShop.packOfferCombo[x].optionPrices.Count; y++)
                {
                    if (userDatabase.UserShop.packOfferCombo[x].optionPrices[y].skuId.Equals(sku))
                    {
                        if (userDatabase.UserShop.packOfferCombo[x].shopCoin == null)
                        {
                            return 0;
                        }
                        return userDatabase.UserShop.packOfferCombo[x].shopCoin.amount;
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Same search order as GetCoinReceiveFromOffer; returns an empty string when no offer sells
    /// the sku.
    /// </summary>
    public static string GetNameFromOffer(string sku)
    {

        if (userDatabase.UserShop.packOfferCard != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCard.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOfferCard.optionPrices[x].skuId.Equals(sku))
                {
                    return userDatabase.UserShop.packOfferCard.name;
                }
            }
        }
        if (userDatabase.UserShop.packVip != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packVip.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packVip.optionPrices[x].skuId.Equals(sku))
                {
                    return userDatabase.UserShop.packVip.name;
                }
            }
        }
        if (userDatabase.UserShop.packOneTime != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOneTime.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOneTime.optionPrices[x].skuId.Equals(sku))
                {
                    return userDatabase.UserShop.packOneTime.name;
                }
            }
        }
        if (userDatabase.UserShop.packOfferCombo != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCombo.Count; x++)
            {
                for (int y = 0; y < userDatabase.UserShop.packOfferCombo[x].optionPrices.Count; y++)
                {
                    if (userDatabase.UserShop.packOfferCombo[x].optionPrices[y].skuId.Equals(sku))
                    {
                        return userDatabase.UserShop.packOfferCombo[x].name;
                    }
                }
            }
        }

        return "";
    }



    /// <summary>
    /// Same search order as the coin lookup, reading the gem part instead.
    /// </summary>
    public static long GetGemReceiveFromOffer(string sku)
    {

        if (userDatabase.UserShop.packOfferCard != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCard.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOfferCard.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packOfferCard.shopGem == null)
                    {
                        return 0;
                    }
                    return userDatabase.UserShop.packOfferCard.shopGem.amount;
                }
            }
        }
        if (userDatabase.UserShop.packVip != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packVip.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packVip.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packVip.shopGem == null)
                    {
                        return 0;
                    }
                    return userDatabase.UserShop.packVip.shopGem.amount;
                }
            }
        }
        if (userDatabase.UserShop.packOneTime != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOneTime.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOneTime.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packOneTime.shopGem == null)
                    {
                        return 0;
                    }
                    return userDatabase.UserShop.packOneTime.shopGem.amount;
                }
            }
        }
        if (userDatabase.UserShop.packOfferCombo != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCombo.Count; x++)
            {
                for (int y = 0; y < userDatabase.UserShop.packOfferCombo[x].optionPrices.Count; y++)
                {
                    if (userDatabase.UserShop.packOfferCombo[x].optionPrices[y].skuId.Equals(sku))
                    {
                        if (userDatabase.UserShop.packOfferCombo[x].shopGem == null)
                        {
                            return 0;
                        }
                        return userDatabase.UserShop.packOfferCombo[x].shopGem.amount;
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns a new list whose entries are the offer's own card objects. Null comes back both when
    /// nothing matches and when the matching offer has no card list.
    /// </summary>
    public static List<ShopCard> GetCardsReceiveFromOffer(string sku)
    {
        List<ShopCard> list = new List<ShopCard>();

        if (userDatabase.UserShop.packOfferCard != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCard.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOfferCard.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packOfferCard.shopCards == null)
                    {
                        return null;
                    }
                    list.AddRange(userDatabase.UserShop.packOfferCard.shopCards);
                    return list;
                }
            }
        }
        if (userDatabase.UserShop.packVip != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packVip.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packVip.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packVip.shopCards == null)
                    {
                        return null;
                    }
                    for (int y = 0; y < userDatabase.UserShop.packVip.shopCards.Count; y++)
                    {
                        list.Add(userDatabase.UserShop.packVip.shopCards[y]);
                    }
                    return list;
                }
            }
        }
        if (userDatabase.UserShop.packOneTime != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOneTime.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOneTime.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packOneTime.shopCards == null)
                    {
                        return null;
                    }
                    for (int y = 0; y < userDatabase.UserShop.packOneTime.shopCards.Count; y++)
                    {
                        list.Add(userDatabase.UserShop.packOneTime.shopCards[y]);
                    }
                    return list;
                }
            }
        }
        if (userDatabase.UserShop.packOfferCombo != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCombo.Count; x++)
            {
                for (int y = 0; y < userDatabase.UserShop.packOfferCombo[x].optionPrices.Count; y++)
                {
                    if (userDatabase.UserShop.packOfferCombo[x].optionPrices[y].skuId.Equals(sku))
                    {
                        if (userDatabase.UserShop.packOfferCombo[x].shopCards == null)
                        {
                            return null;
                        }
                        for (int z = 0; z < userDatabase.UserShop.packOfferCombo[x].shopCards.Count; z++)
                        {
                            list.Add(userDatabase.UserShop.packOfferCombo[x].shopCards[z]);
                        }
                        return list;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Like GetCardsReceiveFromOffer, but each shop chest is unwrapped to its inner chest; the same
    /// null cases apply.
    /// </summary>
    public static List<Chest> GetChestsReceiveFromOffer(string sku)
    {
        List<Chest> list = new List<Chest>();

        if (userDatabase.UserShop.packOfferCard != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCard.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOfferCard.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packOfferCard.shopChests == null)
                    {
                        return null;
                    }
                    for (int y = 0; y < userDatabase.UserShop.packOfferCard.shopChests.Count; y++)
                    {
                        list.Add(userDatabase.UserShop.packOfferCard.shopChests[y].chest);
                    }
                    return list;
                }
            }
        }
        if (userDatabase.UserShop.packVip != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packVip.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packVip.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packVip.shopChests == null)
                    {
                        return null;
                    }
                    for (int y = 0; y < userDatabase.UserShop.packVip.shopChests.Count; y++)
                    {
                        list.Add(userDatabase.UserShop.packVip.shopChests[y].chest);
                    }
                    return list;
                }
            }
        }
        if (userDatabase.UserShop.packOneTime != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOneTime.optionPrices.Count; x++)
            {
                if (userDatabase.UserShop.packOneTime.optionPrices[x].skuId.Equals(sku))
                {
                    if (userDatabase.UserShop.packOneTime.shopChests == null)
                    {
                        return null;
                    }
                    for (int y = 0; y < userDatabase.UserShop.packOneTime.shopChests.Count; y++)
                    {
                        list.Add(userDatabase.UserShop.packOneTime.shopChests[y].chest);
                    }
                    return list;
                }
            }
        }
        if (userDatabase.UserShop.packOfferCombo != null)
        {
            for (int x = 0; x < userDatabase.UserShop.packOfferCombo.Count; x++)
            {
                for (int y = 0; y < userDatabase.UserShop.packOfferCombo[x].optionPrices.Count; y++)
                {
                    if (userDatabase.UserShop.packOfferCombo[x].optionPrices[y].skuId.Equals(sku))
                    {
                        if (userDatabase.UserShop.packOfferCombo[x].shopChests == null)
                        {
                            return null;
                        }
                        for (int z = 0; z < userDatabase.UserShop.packOfferCombo[x].shopChests.Count; z++)
                        {
                            list.Add(userDatabase.UserShop.packOfferCombo[x].shopChests[z].chest);
                        }
                        return list;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the stored shop object itself; nothing is sorted or copied here.
    /// </summary>
    public static UserShop GetSortedShop()
    {
        return userDatabase.UserShop;
    }

    public static void UpdateTimePackCard(long time)
    {
        userDatabase.UserShop.packCard.timeLeft = time;
    }

    static ShopCard GetShopCardFromJSON(string s)
    {
        // The literal text "null", which is what SimpleJSON's ToString gives for a JSON null, and
        // a null reference both give null.
        if (s == null || s == "null")
        {
            return null;
        }
        return JsonUtility.FromJson<ShopCard>(s);

    }
    static ShopCoin GetShopCoinFromJSON(string s)
    {
        if (s == null || s == "null")
        {
            return null;
        }
        return JsonUtility.FromJson<ShopCoin>(s);
    }
    static ShopGem GetShopGemFromJSON(string s)
    {
        if (s == null || s == "null")
        {
            return null;
        }
        return JsonUtility.FromJson<ShopGem>(s);
    }
    /// <summary>
    /// Built field by field like GetChestFromJSON: a missing id becomes -1, a missing amount or
    /// price becomes 0, and the inner chest is parsed by GetChestFromJSON.
    /// </summary>
    static ShopChest GetShopChestFromJSON(string s)
    {
        if (s == null || s == "null")
        {
            return null;
        }
        ShopChest chest = new ShopChest();
        var N = JSON.Parse(s);
        chest.id = N["id"].IsNull ? -1 : N["id"].AsInt;
        chest.name = N["name"].Value;
        chest.amount = N["amount"].IsNull ? 0 : N["amount"].AsInt;
        chest.price = N["price"].IsNull ? 0 : N["price"].AsInt;
        chest.shopUnit = N["shopUnit"].Value;
        chest.chest = null;
        chest.chest = GetChestFromJSON(N["chest"].ToString());
        return chest;
    }
    /// <summary>
    /// The order is passed to the constructor and the type name is fixed to the card pack type.
    /// Each entry of "shopCards" is parsed separately, and entries given as JSON null are kept as
    /// null.
    /// </summary>
    static PackCard GetPackCardFromJSON(string s)
    {
        var N = JSON.Parse(s);
        if (N == null)
        {
            return null;
        }
        PackCard packCard = new PackCard(N["order"].AsInt);
        packCard.type = PACK_TYPE.packCard.ToString();
        packCard.name = N["name"].Value;
        packCard.timeLeft = N["timeLeft"].AsInt;
        packCard.shopCards = new List<ShopCard>();
        for (int i = 0; i < N["shopCards"].Count; i++)
        {
            ShopCard shopCard = GetShopCardFromJSON(N["shopCards"][i].ToString());
            packCard.shopCards.Add(shopCard);
        }
        return packCard;
    }
    /// <summary>
    /// Same pattern as the card pack, reading "shopCoins" and setting the coin pack type; no
    /// timeLeft is read.
    /// </summary>
    static PackCoin GetPackCoinFromJSON(string s)
    {
        var N = JSON.Parse(s);
        if (N == null)
        {
            return null;
        }
        PackCoin packCoin = new PackCoin(N["order"].AsInt);
        packCoin.type = PACK_TYPE.packCoin.ToString();
        packCoin.name = N["name"].Value;
        packCoin.shopCoins = new List<ShopCoin>();
        for (int i = 0; i < N["shopCoins"].Count; i++)
        {
            ShopCoin shopCoin = GetShopCoinFromJSON(N["shopCoins"][i].ToString());
            packCoin.shopCoins.Add(shopCoin);
        }
        return packCoin;
    }
    /// <summary>
    /// Same pattern, reading "shopGems"; gem entries are later searched by sku for purchases.
    /// </summary>
    static PackGem GetPackGemFromJSON(string s)
    {
        var N = JSON.Parse(s);
        if (N == null)
        {
            return null;
        }
        PackGem packGem = new PackGem(N["order"].AsInt);
        packGem.type = PACK_TYPE.packGem.ToString();
        packGem.name = N["name"].Value;
        packGem.shopGems = new List<ShopGem>();
        for (int i = 0; i < N["shopGems"].Count; i++)
        {
            ShopGem shopGem = GetShopGemFromJSON(N["shopGems"][i].ToString());
            packGem.shopGems.Add(shopGem);
        }
        return packGem;
    }
    /// <summary>
    /// Same pattern, reading "shopChests" through the manual shop-chest parser.
    /// </summary>
    static PackChest GetPackChestFromJSON(string s)
    {
        var N = JSON.Parse(s);
        if (N == null)
        {
            return null;
        }
        PackChest packChest = new PackChest(N["order"].AsInt);
        packChest.type = PACK_TYPE.packChest.ToString();
        packChest.name = N["name"].Value;
        packChest.shopChests = new List<ShopChest>();
        for (int i = 0; i < N["shopChests"].Count; i++)
        {
            ShopChest shopChest = GetShopChestFromJSON(N["shopChests"][i].ToString());
            packChest.shopChests.Add(shopChest);
        }
        return packChest;
    }

    /// <summary>
    /// The type name is passed in rather than read from JSON, so the same parser builds one-time,
    /// vip, card and combo offers. The literal text "null" gives null.
    /// </summary>
    static ShopOffer GetShopOfferFromJSON(string s, string typeExtractly)
    {
        if (s == "null")
        {
            return null;
        }
        var N = JSON.Parse(s);
        if (N == null)
        {
            return null;
        }


        // Option prices go through JsonUtility per element, shop cards through JsonHelper, coin
        // and gem as single objects, and chests through the manual chest parser.
        ShopOffer shopOffer = new ShopOffer(N["order"].AsInt)
        {
            type = typeExtractly,
            name = N["name"].Value,
            imageName = N["imageName"].Value,
            timeLeft = N["timeLeft"].AsInt,
            maxPurchase = N["maxPurchase"].AsInt,
            description = N["description"].Value,
            id = N["id"].AsInt,
            optionPrices = GetListFromJSON<OptionPrice>(N["optionPrices"].ToString()),
            shopCards = GetListFromJSONObscured<ShopCard>(N["shopCards"].ToString()),
            shopCoin = GetShopCoinFromJSON(N["shopCoin"].ToString()),
            shopGem = GetShopGemFromJSON(N["shopGem"].ToString()),
            shopChests = GetListShopChestsFromJSON(N["shopChests"].ToString()),
        };

        return shopOffer;
    }

    static List<ShopChest> GetListShopChestsFromJSON(string s)
    {
        var N = JSON.Parse(s);
        if (N == null)
        {
            return null;
        }

        List<ShopChest> list = new List<ShopChest>();

        // Each array element is parsed on its own; elements given as JSON null are kept as null
        // entries.
        for (int i = 0; i < N.Count; i++)
        {
            list.Add(GetShopChestFromJSON(N[i].ToString()));
        }

        return list;
    }
    static List<ShopOffer> GetListShopOfferFromJSON(string s, string type)
    {
        var N = JSON.Parse(s);
        if (N == null)
        {
            return null;
        }

        List<ShopOffer> list = new List<ShopOffer>();

        for (int i = 0; i < N.Count; i++)
        {
            // Every element gets the same type name.
            list.Add(GetShopOfferFromJSON(N[i].ToString(), type));
        }

        return list;

    }

    static List<T> GetListFromJSON<T>(string s)
    {
        var N = JSON.Parse(s);
        if (N == null)
        {
            return null;
        }

        List<T> list = new List<T>();

        for (int i = 0; i < N.Count; i++)
        {
            // Each element is deserialized with JsonUtility, so T must be a type JsonUtility can
            // fill.
            list.Add(JsonUtility.FromJson<T>(N[i].ToString()));
        }
        return list;
    }

    static List<T> GetListFromJSONObscured<T>(string s)
    {
        var N = JSON.Parse(s);
        if (N == null)
        {
            return null;
        }
        // The parsed node is used only for the null check; deserialization runs JsonHelper on the
        // original text after FixJson.
        return JsonHelper.FromJson<T>(JsonHelper.FixJson(s)).ToList();
    }

    public static void UpdateShopChest(Chest chest)
    {
        // Replaces the first shop chest whose inner chest has the same chestType; with no match
        // nothing changes.
        for (int i = 0; i < userDatabase.UserShop.packChest.shopChests.Count; i++)
        {
            if (userDatabase.UserShop.packChest.shopChests[i].chest.chestType.Equals(chest.chestType))
            {
                userDatabase.UserShop.packChest.shopChests[i].chest = chest;
                return;
            }
        }
    }

    public static long getTimePackCard()
    {
        return userDatabase.UserShop.timeReceivePackCard;
    }

    public static string GetCurrentCounty()
    {
        return userDatabase.UserAssets.country;
    }


    //--------------------------------------Quest-------------------

    public static UserQuest GetUserQuest()
    {
        return userDatabase.UserQuest;
    }

    public static void SetListQuest(string s)
    {
        // Rebuilds both quest lists from scratch: quests with questType "CHEST" go to QuestChest
        // and all others go to Quests.
        var list = JsonHelper.FromJson<Quest>(JsonHelper.FixJson(s)).ToList();
        userDatabase.UserQuest = new UserQuest();
        foreach (var item in list)
        {
            if (item.questType.Equals("CHEST"))
            {
                userDatabase.UserQuest.QuestChest.Add(item);
            }
            else
            {
                userDatabase.UserQuest.Quests.Add(item);
            }
        }
    }

    /// <summary>
    /// Applies progress to every quest whose name equals the enum name, in both lists.
    /// </summary>
    public static void UpdateQuest(QUEST_TYPE type, int number = 1)
    {
        string _type = type.ToString();
        for (int i = 0; i < userDatabase.UserQuest.QuestChest.Count; i++)
        {
            if (userDatabase.UserQuest.QuestChest[i].questName.Equals(_type))
            {
                // Quests already at or above their maximum are skipped, so they send no server
                // update.
                if (userDatabase.UserQuest.QuestChest[i].currentNumbers >= userDatabase.UserQuest.QuestChest[i].maxNumbers)
                {
                    continue;
                }
                // Progress is clamped to the maximum locally, but the server is sent the full
                // number; e.g. current 9, max 10 and number 3 gives 10 locally while 3 is sent.
                userDatabase.UserQuest.QuestChest[i].currentNumbers += number;
                if (userDatabase.UserQuest.QuestChest[i].currentNumbers > userDatabase.UserQuest.QuestChest[i].maxNumbers)
                {
                    userDatabase.UserQuest.QuestChest[i].currentNumbers = userDatabase.UserQuest.QuestChest[i].maxNumbers;
                }
                ClientRequest.UpdateQuest(userDatabase.UserQuest.QuestChest[i].id, number);
            }
        }
        for (int i = 0; i < userDatabase.UserQuest.Quests.Count; i++)
        {
            if (userDatabase.UserQuest.Quests[i].questName.Equals(_type))
            {
                if (userDatabase.UserQuest.Quests[i].currentNumbers >= userDatabase.UserQuest.Quests[i].maxNumbers)
                {
                    continue;
                }
                userDatabase.UserQuest.Quests[i].currentNumbers += number;
                if (userDatabase.UserQuest.Quests[i].currentNumbers > userDatabase.UserQuest.Quests[i].maxNumbers)
                {
                    userDatabase.UserQuest.Quests[i].currentNumbers = userDatabase.UserQuest.Quests[i].maxNumbers;
                }
                ClientRequest.UpdateQuest(userDatabase.UserQuest.Quests[i].id, number);
            }
        }
    }

    public static bool IsQuestChestComplete()
    {
        for (int i = 0; i < userDatabase.UserQuest.QuestChest.Count; i++)
        {
            if (userDatabase.UserQuest.QuestChest[i].questStatus.Equals(QUEST_STATUS.COMPLETE.ToString()))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Local-only progress by id, clamped to the maximum, with no server call and no skip for
    /// quests that are already full.
    /// </summary>
    public static void UpdateQuestChest(int id, int number)
    {
        for (int i = 0; i < userDatabase.UserQuest.QuestChest.Count; i++)
        {
            if (userDatabase.UserQuest.QuestChest[i].id == id)
            {
                userDatabase.UserQuest.QuestChest[i].currentNumbers += number;
                if (userDatabase.UserQuest.QuestChest[i].currentNumbers > userDatabase.UserQuest.QuestChest[i].maxNumbers)
                {
                    userDatabase.UserQuest.QuestChest[i].currentNumbers = userDatabase.UserQuest.QuestChest[i].maxNumbers;
                }
            }
        }
    }

    public static void RemoveQuest(int id)
    {
        // The chest list is searched first; only the first quest with this id is removed across
        // both lists.
        for (int i = 0; i < userDatabase.UserQuest.QuestChest.Count; i++)
        {
            if (userDatabase.UserQuest.QuestChest[i].id == id)
            {
                userDatabase.UserQuest.QuestChest.RemoveAt(i);
                return;
            }
        }
        for (int i = 0; i < userDatabase.UserQuest.Quests.Count; i++)
        {
            if (userDatabase.UserQuest.Quests[i].id == id)
            {
                userDatabase.UserQuest.Quests.RemoveAt(i);
                return;
            }
        }
    }

    public static void AddQuest(Quest q)
    {
        bool exist = false;
        // Duplicates are checked only against QuestChest, and the new quest is always added there,
        // never to Quests.
        for (int i = 0; i < userDatabase.UserQuest.QuestChest.Count; i++)
        {
            if (userDatabase.UserQuest.QuestChest[i].id == q.id)
            {
                exist = true;
            }
        }
        if (!exist)
        {
            userDatabase.UserQuest.QuestChest.Add(q);
        }

    }

    public static void ReplaceQuest(int id, Quest _quest)
    {
        // Every quest with this id in either list is replaced by the same object.
        for (int i = 0; i < userDatabase.UserQuest.QuestChest.Count; i++)
        {
            if (userDatabase.UserQuest.QuestChest[i].id == id)
            {
                userDatabase.UserQuest.QuestChest[i] = _quest;
            }
        }
        for (int i = 0; i < userDatabase.UserQuest.Quests.Count; i++)
        {
            if (userDatabase.UserQuest.Quests[i].id == id)
            {
                userDatabase.UserQuest.Quests[i] = _quest;
            }
        }
    }

    public static Quest GetQuestById(int id)
    {
        for (int i = 0; i < userDatabase.UserQuest.QuestChest.Count; i++)
        {
            if (userDatabase.UserQuest.QuestChest[i].id == id)
            {
                return userDatabase.UserQuest.QuestChest[i];
            }
        }
        for (int i = 0; i < userDatabase.UserQuest.Quests.Count; i++)
        {
            if (userDatabase.UserQuest.Quests[i].id == id)
            {
                return userDatabase.UserQuest.Quests[i];
            }
        }

        return null;
    }

    public static int CountQuestFinish()
    {
        int count = 0;
        for (int i = 0; i < userDatabase.UserQuest.Quests.Count; i++)
        {
            // A quest counts as finished when its status is COMPLETE or its progress has reached
            // the maximum; both lists are counted.
            if (userDatabase.UserQuest.Quests[i].questStatus == QUEST_STATUS.COMPLETE.ToString()
                || userDatabase.UserQuest.Quests[i].currentNumbers >= userDatabase.UserQuest.Quests[i].maxNumbers)
            {
                count++;
            }
        }

        for (int i = 0; i < userDatabase.UserQuest.QuestChest.Count; i++)
        {
            if (userDatabase.UserQuest.QuestChest[i].questStatus == QUEST_STATUS.COMPLETE.ToString()
                || userDatabase.UserQuest.QuestChest[i].currentNumbers >= userDatabase.UserQuest.QuestChest[i].maxNumbers)
            {
                count++;
            }
        }
        return count;
    }

    //--free reward
    public static long GetTimeRemainChestFreeReward()
    {
        // Reads and writes below go straight to the FreeReward object loaded by ReceiveUserData.
        return userDatabase.FreeReward.time;
    }

    public static void UpdateTimeRemainChestFreeReward(long value)
    {
        userDatabase.FreeReward.time = value;
    }
    public static int GetStateFreeReward()
    {
        return userDatabase.FreeReward.state;
    }

    public static void UpdateStateFreeReward(int state)
    {
        userDatabase.FreeReward.state = state;
    }
}
