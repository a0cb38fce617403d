/// <summary>
/// Serializable data shapes with only public fields. RewardModel holds a reward entry. RoboData
/// holds a profile with a name, a deck string, a level, trophies and an array of GamePlan turns,
/// each placing a character of a given level at a float position on a given turn. SkillUnlockData
/// lists property changes per character level.
/// </summary>
[System.Serializable]
public class RewardModel
{
	public int characterId;
	public string type;
	public int value;	
}

[System.Serializable]
public class RoboData
{
	public string displayName;	
	public string battleDeck;
	public int level;
	public int trophies;	
	public GamePlan[] roboTurns;

}

[System.Serializable]
public class GamePlan
{
	public int characterId;
	public int characterLevel;
	public float position;
	public int turn;
}

[System.Serializable]
public class SkillUnlockData
{
	public int characterLevel;
	public SkillElement[] elements;
	public int skillId;	
}

[System.Serializable]
public class SkillElement
{
	public int characterId;
	public string propertyName;
	public string propertyValue;
	public int skillId;	
}
