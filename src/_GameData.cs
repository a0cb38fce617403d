/*
 * Declares plain data classes that have public fields and no methods, each marked Serializable so
 * Unity can read and write their fields. Some classes nest others: CampaignData and BattleTutorial
 * hold GamePlan arrays, BattleTutorial holds a ChestReward, ChestReward holds a RewardModel list,
 * and CharacterModel holds a SkillUnlockData array.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

[System.Serializable]
public class CampaignData
{
	public string battleDeck;
	public int castleLevelId;
	public int health;

	public GamePlan[] mapLevelTurns;
}
	[System.Serializable]
	public class CardCounter{
		public int characterId;
		public int characterCounter;
	}
	[System.Serializable]
	public class CharacterSkillData
	{
		public string condition;
		public string description;
		public int id;
		public string name;
	}

	[System.Serializable]
	public class CharacterModel
	{
		public string attackSound;
		public string characterCard;
		public string characterLand;
		
		public string[] characterTargetAttacks;

		public string characterType;
		public float countDown;
		public string deadSound;
		public string description;
		public int id;
		public int mana;
		public string moveSound;

		public float moveSpeed;
		public string name;

		public int numberSpam;
		public float rangeAttack;
		public string soundSound;
		public string takeDamageSound;

		public bool targetAttack;

		public float timeReloadCard;

		public SkillUnlockData[] unlockSkills;

		public float yOffset;
	}
	[System.Serializable]
	public class ChestReward
	{
		/// <summary>
		/// These initializers give each new ChestReward its starting values, such as 500 coins and
		/// type "UNLOCK", until a later assignment or deserialization replaces them.
		/// </summary>
		public List<int> cardsMayContain = new List<int>() {5, 10, 15, 20};
		public string chestType;
		public int coins = 500;
		public int gem;
		public List<RewardModel> item;
		public int time = 5;
		public string type = "UNLOCK";
	}
[System.Serializable]
public class BattleTutorial
{
	public ChestReward chestReward;
	public GamePlan[] tutorialTurns;
}
	[System.Serializable]
	public class SpellDataElement  
	{
		public string name;
		public float value;
	}
	[System.Serializable]
	public class DefaultDataUser
	{
		public int castleLevel;
		public int[] characterIds;
		public int coin;
		public int energy;
		public int gem;
		public string languageCode;
		public int mapLevel;
		public bool music;
		public bool sound;
	}
[System.Serializable]
public class CharacterReceive
{
    public int genID;
    public int id;
    public int level;
    public string userID;
    public int currentHealth;
    /// <summary>
    /// The position is a Unity Vector3, so it is stored as its x, y and z fields.
    /// </summary>
    public Vector3 pos;
}
	[System.Serializable]
	public class Arena
	{
		/// <summary>
		/// Both timestamps stay as raw strings because this class never parses them.
		/// </summary>
		public string createdAt;
		public string updatedAt;
		public int id;
		public string name;
		public string code;
		public string cardUnlock;
		public int trophies;
		public int coins;
		public int maxCardCommonRequest;
		public int maxCardCommonDonate;
		public int maxCardRareRequest;
		public int maxCardRareDonate;
		public int maxCardEpicRequest;
		public int maxCardEpicDonate;
		public int everyHoursRequest;
		public int exp;
		public string description;
	}
