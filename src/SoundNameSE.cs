/// <summary>
/// Sound effect identifiers with hand-assigned integer values, grouped into character attack,
/// death, skill and summon cues followed by shared UI and match cues. Every member after None
/// carries its own number, so the declaration order does not set the values, and members can be
/// moved between groups without changing them. Unity saves a serialized enum field, such as Name in
/// AudioSEStruct, as its integer, so changing an existing number remaps any saved reference.
/// </summary>
public enum SoundNameSE
{

    /// <summary>
    /// None has no initializer, so its value is 0, which is also the default of any unset
    /// SoundNameSE field.
    /// </summary>
    None,

    /* Character Animation */
    Attack_Enemy_1 = 25,
    /// <summary>
    /// The enemy suffixes skip some numbers, and the assigned integers do not follow the suffix
    /// order, so each value must be read from its own line rather than inferred.
    /// </summary>
    Attack_Enemy_2 = 37,
    Attack_Enemy_3 = 132,
    Attack_Enemy_4 = 55,
    Attack_Enemy_5 = 62,
    Attack_Enemy_6 = 63,
    Attack_Enemy_7 = 64,
    Attack_Enemy_8 = 65,
    Attack_Enemy_9 = 139,
    Attack_Enemy_10 = 28,
    Attack_Enemy_11 = 29,
    Attack_Enemy_12 = 30,
    Attack_Enemy_13 = 31,
    Attack_Enemy_14 = 32,
    Attack_Enemy_15 = 117,
    Attack_Enemy_16 = 34,
    Attack_Enemy_17 = 35,
    Attack_Enemy_18 = 36,
    Attack_enemy_20 = 38,
    Attack_Enemy_21 = 39,
    Attack_Enemy_22 = 40,
    Attack_Enemy_23 = 41,
    Attack_Enemy_25 = 42,
    Attack_Enemy_26 = 43,
    Attack_Enemy_27 = 44,
    Attack_Enemy_28 = 45,
    Attack_Enemy_29 = 46,
    Attack_Enemy_30 = 119,
    Attack_Enemy_31 = 49,
    Attack_Enemy_32 = 120,
    Attack_Enemy_33 = 51,
    Attack_Enemy_34 = 26,
    Attack_Enemy_36 = 52,
    Attack_Enemy_37 = 53,
    Attack_Enemy_38 = 54,
    Attack_Enemy_40 = 56,
    Attack_Enemy_41 = 57,
    Attack_Enemy_43 = 58,
    Attack_Enemy_46 = 59,
    Attack_Enemy_47 = 60,
    Attack_Enemy_48 = 61,

    /* Character Die*/
    Death_Enemy_1 = 27,
    /// <summary>
    /// Death cues also hold out-of-order values; a new member should take a number not used
    /// anywhere else in the enum, because two names with the same value count as the same sound.
    /// </summary>
    Death_Enemy_2 = 74,
    Death_Enemy_3 = 82,
    Death_Enemy_6 = 92,
    Death_Enemy_7 = 93,
    Death_Enemy_8 = 125,
    Death_Enemy_9 = 95,
    Death_Enemy_10 = 66,
    Death_Enemy_12 = 67,
    Death_Enemy_13 = 68,
    Death_Enemy_14 = 122,
    Death_Enemy_15 = 123,
    Death_Enemy_16 = 71,
    Death_Enemy_18 = 72,
    Death_Enemy_19 = 73,
    Death_Enemy_20 = 75,
    Death_Enemy_21 = 76,
    Death_Enemy_22 = 77,
    Death_Enemy_23 = 78,
    Death_Enemy_24 = 79,
    Death_Enemy_28 = 80,
    Death_Enemy_29 = 81,
    Death_Enemy_33 = 83,
    Death_Enemy_36 = 84,
    Death_Enemy_38 = 124,
    Death_Enemy_39 = 86,
    Death_Enemy_40 = 87,
    Death_Enemy_41 = 88,
    Death_Enemy_43 = 89,
    Death_Enemy_45 = 140,
    Death_Enemy_46 = 90,
    Death_Enemy_47 = 91,

    /// <summary>
    /// A single skill cue, placed between the death and summon groups.
    /// </summary>
    Skill_Enemy_18 = 154,

    /*Character Summon*/
    Summon_Enemy_10 = 96,
    Summon_Enemy_14 = 128,
    Summon_Enemy_18 = 98,
    Summon_Enemy_20 = 99,
    Summon_Enemy_21 = 100,
    Summon_Enemy_22 = 155,
    Summon_Enemy_23 = 129,
    Summon_Enemy_28 = 102,
    Summon_Enemy_36 = 145,
    Summon_Enemy_38 = 146,
    Summon_Enemy_40 = 104,
    Summon_Enemy_41 = 105,
    Summon_Enemy_43 = 106,
    Summon_Enemy_44 = 147,
    Summon_Enemy_45 = 148,
    Summon_Enemy_46 = 107,
    Summon_Enemy_47 = 108,
    Summon_Enemy_48 = 130,

    /* SE Common */
    Button_Back = 113,
    Button_Claim = 115,
    Button_Fight_Start = 116,
    Button_Sellect_0 = 112,

    Card_Drag_Success = 111,

    Crown_1 = 121,
    Crown_2 = 19,
    Crown_3 = 20,

    emote_angry_default = 149,
    emote_cry_default = 150,
    emote_fight_default = 151,
    emote_haha_default = 141,

    Fight_Button = 126,

    Gameplay_End_Drag_Card = 14,

    Gameplay_ten_countdown = 152,

    Match_Lose = 6,

    Match_making_success = 142,

    Match_Over = 3,

    Match_Win = 5,

    /// <summary>
    /// Set to 1, right after the implicit 0 of None.
    /// </summary>
    Notification_X2_Energy = 1,

    Phase_One = 137,

    Phase_Two = 138,

    ReadyFight_Banner_Home = 12,

    ReadyFight_Banner_Visitor = 131,
    ResultNotification = 24,

    Ribon = 127,

    Shop_Chest_Open = 153,

    Shop_Purchase_Success = 9,

    User_LevelUp = 110,

    Card_LevelUp = 156,
    Collect_Reward = 157,
}
