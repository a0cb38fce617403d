// The battle: one whole campaign battle through the real program, then the battle rules on a live battle in this process.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Battles as the player plays them: the host, typed commands, the shipped data (map level 1, so a win earns the map's chest).</summary>
public class BattleTests
{
    static string MapLevel1() => Play.AnswersWithLogin(login => login["userAssets"]["mapLevel"] = 1);

    const string ToBattle = "wait 10;tap Chapter_Button;tap Chapter0;tap Level1;tap FightButton;wait 2;";


    static int Number(string screen, string label) => int.Parse(Regex.Match(screen, label + @": (\d+)").Groups[1].Value);

    [Fact]
    public void ACampaignBattleIsDeployedFoughtWonAndItsRewardsReachTheMenu()
    {
        var fight = string.Concat(Enumerable.Range(0, 60).Select(i => $"drag Card{i % 5} -5 -1;wait 2;"));
        var output = Play.Host(ToBattle + "screen;" +
                               "drag Card0 -5 -1;screen;" +          // Swordsman, 3 energy
                               "drag Card4 -5 -1;screen;" +          // Musketeer, 4 energy: not enough
                               "wait 9;screen;" +
                               "tap PauseButton;screen;wait 3;screen;tap ContinueButton;wait 2;screen;" +
                               "drag Card5 13 -1;wait 3;screen;" +   // Meteor on the enemy tower
                               fight + "wait 20;screen;tap ResultOkButton;wait 5;screen", Play.NewFolder(), MapLevel1());
        var s = Play.Screens(output);
        string Time(string screen) => Regex.Match(screen, @"TimeBattle: (\S+)").Groups[1].Value;
        // the start: full towers, 4 energy, 3 minutes
        Assert.StartsWith(" Gameplay", s[1]);
        Assert.Contains("TimeBattle: 3:00", s[1]);
        Assert.Contains("PlayerUIHealth: 2200", s[1]);
        Assert.Contains("EnemyUIHealth: 2000", s[1]);
        Assert.Contains("Energy: 4", s[1]);
        // a card dropped on the field: its energy is spent and its unit appears
        Assert.Contains("Energy: 1", s[2]);
        Assert.Contains("Label: Swordsman", s[2]);
        // too little energy: nothing spawns, nothing is spent
        Assert.Contains("Energy: 1", s[3]);
        Assert.DoesNotContain("Label: Musketeer", s[3]);
        // the clock runs, energy charges, the enemy's units come
        Assert.Contains("TimeBattle: 2:5", s[4]);
        Assert.Contains("Energy: 4", s[4]);
        Assert.Contains("Label: Archer", s[4]);
        // paused: the clock stands; continued: it runs again
        Assert.Contains("ContinueButton", s[5]);
        Assert.Equal(Time(s[5]), Time(s[6]));
        Assert.NotEqual(Time(s[6]), Time(s[7]));
        // the spell reaches the enemy tower (40 % of the Meteor's 320); the towers do not reach each other
        Assert.Contains("PlayerUIHealth: 2200", s[7]);
        Assert.Equal(2000 - 128, Number(s[8], "EnemyUIHealth"));
        // the end: a win with crowns, the map's chest and coins from the server's answer
        Assert.Contains("campaign_battle_win level_name=level_1", output);
        Assert.Contains("GetChestCampaign {\"userID\":1001,\"mapID\":1,\"crown\":", output);
        var result = s[^2];
        Assert.Contains("BlueWinner: Winner", result);
        Assert.Contains("CoinReward: 25", result);
        Assert.Contains("ChestReward: Wood", result);
        Assert.Contains("ExpReward: 12", result);
        var crowns = Number(result, "PlayerUICrowns");
        Assert.InRange(crowns, 1, 3);
        Assert.Equal(0, Number(result, "EnemyUICrowns"));
        // back in the menu: the coins in the top bar, the crowns toward the crown chest, the new chest in the next slot
        var menu = s[^1];
        Assert.StartsWith(" Menu", menu);
        Assert.Contains("CoinText: 475", menu);
        Assert.Contains($"CrownText: {4 + crowns}/10", menu);
        Assert.Contains("Slot1Arena: Arena 1", menu);
    }

    [Fact]
    public void TheMusicSwitchOfThePauseIsLoggedAndQuitEndsTheBattleAndGoesBackToTheMenu()
    {
        var output = Play.Host(ToBattle + "tap PauseButton;tap MusicButton;tap QuitButton;wait 3;screen", Play.NewFolder(), MapLevel1());
        Assert.Contains("campaign_music_off arena_code=ARENA_0 user_id=1001", output);
        Assert.Contains("campaign_battle_quit", output);
        Assert.StartsWith(" Menu", Play.Screens(output)[^1]);
    }
}

/// <summary>A campaign battle (level 1) started in this process through the Loading and Menu scenes, its enemy plan paused
/// so that only what a test puts on the field fights. The tests of <see cref="BattleRuleTests"/> share it.</summary>
public sealed class LiveBattle
{
    public LiveBattle()
    {
        Play.NewWorld();
        StaticDatagame.InitDataDone = false;   // static: a world of an earlier test may have read its data already
        Play.Printed(() =>
        {
            SceneManager.LoadFirstScene();
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Menu", 30));
            StaticDatagame.LevelCampaignId = 1;
            Gamemanager.Instance.StartBattleType(GAMEPLAY_TYPE.CAMPAIGN);
            Assert.True(EngineLoop.RunUntil(() => Gamemanager.Instance.isBattleStart && Gui.GetTowerEnemy?.Character?.Data != null, 20));
            Gamemanager.Instance.IsPauseGamePlan = true;
            EngineLoop.RunFor(1);
            LiveBattle.Remove(Units());
        });
    }

    public static GuiLevelController Gui => Singleton<GuiLevelController>.Instance;

    /// <summary>Plays a card as the game does (offline echo after 500 ms) and returns the units it put on the field.</summary>
    public static List<Character> Spawn(int id, int level, float x, bool isPlayer, bool isSpell = false)
    {
        var before = Units().ToList();
        GamePlayDataController.Instance.RequestSpawnCard(id, level, new Vector3(x, -1, 0), isSpell, isPlayer);
        EngineLoop.RunFor(0.6f);
        var side = isPlayer ? KindOfEnemy.Player : KindOfEnemy.Enemy;
        return Units().Except(before).Where(c => c.Data.IdEnemy == id && c.Data.KindOfEnemy == side).ToList();
    }

    public static IEnumerable<Character> Units() =>
        UnityEngine.Object.FindObjectsOfType<Character>().Where(c => c.Data != null && c.Data.IdEnemy > 0 && c.GetComponent<Health>() != null);

    public static void Remove(IEnumerable<Character> units)
    {
        foreach (var unit in units) unit.GetComponent<Health>().InstantKill();
        EngineLoop.RunFor(0.2f);
    }
}

/// <summary>The battle's rules on a live battle.</summary>
public class BattleRuleTests : IClassFixture<LiveBattle>
{
    static GuiLevelController Gui => LiveBattle.Gui;
    static Gamemanager Game => Gamemanager.Instance;

    [Fact]
    public void EachFullyEmptiedBandOfATowerGivesTheOtherSideOneCrown()
    {
        // enemy tower 2000: bands 2000-1400, 1400-800, 800-0; its crowns go to the player
        var tower = Gui.GetTowerEnemy.Character;
        int Crowns() => (int)Gui.PlayerUI.CrownRx.Value;
        void HealthTo(int health)
        {
            GamePlayDataController.Instance.RequestHealthLost((int)tower.Data.CurrentHealth - health, tower);
            EngineLoop.RunFor(0.5f);
        }
        Assert.Equal(0, Crowns());
        HealthTo(1401);
        Assert.Equal(0, Crowns());
        HealthTo(1400);   // the top band is gone exactly at its edge
        Assert.Equal(1, Crowns());
        HealthTo(801);
        Assert.Equal(1, Crowns());
        HealthTo(800);
        Assert.Equal(2, Crowns());
        Assert.Equal("800", Gui.EnemyUI.GetComponentsInChildren<TMPro.TextMeshProUGUI>().First(t => t.name == "EnemyUIHealth").text);
        Assert.Equal(0, (int)Gui.EnemyUI.CrownRx.Value);
    }

    [Fact]
    public void EnergyChargesOverTimeIsSpentByCardsAndDoubleEnergyHalvesChargeAndReload()
    {
        var energy = Game.EnergyPlayer;
        var card = Gui.EnemyButtonControllerSixMode.enemyButtonClickControllerArray[0];   // Swordsman: 3 energy, 5 s reload
        float charge = Game.ConstantValue.time_charge_one_energy;
        // game time between two energy points (the charge carries its remainder over, so the first one is not timed)
        float OnePoint()
        {
            energy.CurrentEnergy = 5;
            Assert.True(EngineLoop.RunUntil(() => energy.CurrentEnergy != 5, charge + 0.1f));
            float start = Time.time;
            Assert.True(EngineLoop.RunUntil(() => energy.CurrentEnergy != 6, charge + 0.1f));
            Assert.Equal(7, (int)energy.CurrentEnergy);
            return Time.time - start;
        }
        Assert.Equal(1f, StaticDatagame.GetScaleTime());
        Assert.Equal(charge, OnePoint(), 1);

        energy.CurrentEnergy = 10;
        Gui.EnemyButtonControllerSixMode.UpdateEnemyButton();
        card.TaskOnClick();
        Assert.Equal(7, (int)energy.CurrentEnergy);
        Assert.True(card.IsUnuse);                      // reloading, 5 s
        EngineLoop.RunFor(2.5f);
        Assert.True(card.IsUnuse);

        // double energy: the battle timer's switch, here after 1 s instead of the data's 60
        Gui.TimeBattle.StartScheduleTimeDoubleEnergy(1);
        EngineLoop.RunFor(1.5f);
        Assert.True(Gui.DoubleEnergyIcon.activeSelf);
        Assert.Equal(Game.ConstantValue.coeffic_time_scale_double_energy, StaticDatagame.GetScaleTime());
        Assert.Equal(charge / 2, OnePoint(), 1);

        Assert.True(EngineLoop.RunUntil(() => !card.IsUnuse, 3));
        energy.CurrentEnergy = 10;
        card.TaskOnClick();
        Assert.True(card.IsUnuse);
        EngineLoop.RunFor(1.5f);
        Assert.True(card.IsUnuse);
        EngineLoop.RunFor(1f);                          // (int)(5 s / 2)
        Assert.False(card.IsUnuse);
    }

    [Fact]
    public void DamageLandsOnTheUnitOrTowerItWasMeantForOnEitherSide()
    {
        var mine = LiveBattle.Spawn(1, 1, -5, isPlayer: true).Single();
        var theirs = LiveBattle.Spawn(1, 1, -5, isPlayer: false).Single();
        Assert.True(EngineLoop.RunUntil(() => Gui.enemyPositionBattleManager.PlayerPositionCollection.Contains(mine.transform)
                                              && Gui.enemyPositionBattleManager.EnemyPositionCollection.Contains(theirs.transform), 5));
        float Hp(Character c) => c.GetComponent<Health>().CurrentHealth.Value;

        GamePlayDataController.Instance.RequestHealthLost(50, mine);
        Assert.Equal(600 - 50, Hp(mine));
        Assert.Equal(600, Hp(theirs));
        GamePlayDataController.Instance.RequestHealthLost(70, theirs);
        Assert.Equal(600 - 50, Hp(mine));
        Assert.Equal(600 - 70, Hp(theirs));

        var towers = new[] { Gui.GetTower.Character, Gui.GetTowerEnemy.Character };
        var before = towers.Select(Hp).ToArray();
        GamePlayDataController.Instance.RequestHealthLost(10, Gui.GetTower.Character);
        Assert.Equal(new[] { before[0] - 10, before[1] }, towers.Select(Hp).ToArray());
        LiveBattle.Remove(new[] { mine, theirs });
    }

    [Fact]
    public void EnemyUnitsMoveHitAndReachAsTheirDataSays()
    {
        // enemy stats once read as zero (and the player's scaled)
        var data = new CharacterData(1, 600, 1.2f, 75, 1.2f, 1f, IECharacterCard.Common, new[] { IECharacterLand.Ground }, IECharacterLand.Ground,
                                     IECharacterType.Troop, IECharacterSubType.Fight, false, 1, MovingDirection.Right, KindOfEnemy.Enemy);
        Assert.Equal((75f, 1.2f, 1f), ((float)data.AttackDamge, (float)data.MoveSpeed, (float)data.RangeAttack));
        data.KindOfEnemy = KindOfEnemy.Player;
        Assert.Equal((75f, 1.2f, 1f), ((float)data.AttackDamge, (float)data.MoveSpeed, (float)data.RangeAttack));

        var enemy = LiveBattle.Spawn(1, 1, 0, isPlayer: false).Single();
        Assert.Equal((75f, 1.2f, 1f), ((float)enemy.Data.AttackDamge, (float)enemy.Data.MoveSpeed, (float)enemy.Data.RangeAttack));
        LiveBattle.Remove(new[] { enemy });
    }

    [Fact]
    public void TheMembersOfAGroupCardReachTheSameLineAndEachCanReachATarget()
    {
        foreach (var isPlayer in new[] { true, false })
        {
            var band = LiveBattle.Spawn(4, 1, -3, isPlayer);   // Goblin Band: 3 goblins, range 1.5
            Assert.Equal(3, band.Count);
            int ahead = isPlayer ? 1 : -1;
            var reach = band.Select(g => g.transform.position.x + ahead * g.Data.RangeAttack).ToList();
            Assert.All(reach, r => Assert.Equal(reach[0], r, 3));
            Assert.All(band, g => Assert.True(g.Data.RangeAttack > 0.1f, $"range {g.Data.RangeAttack}: finds no target"));
            LiveBattle.Remove(band);
        }
    }

    [Fact]
    public void AMeteorOfTheTopLevelStrikesTheTowerWithItsLevelsShare()
    {
        var levels = Game.EnemyDataFollowLevels[17];
        var top = levels[^1];
        var tower = Gui.GetTowerEnemy.Character;
        float before = tower.Data.CurrentHealth;
        LiveBattle.Spawn(17, levels.Count, 12, isPlayer: true, isSpell: true);
        Assert.True(EngineLoop.RunUntil(() => tower.Data.CurrentHealth < before, 5));
        Assert.Equal(before - (int)(top.damage * top.properties[1].value / 100f), (float)tower.Data.CurrentHealth);
    }

    [Fact]
    public void HealingAndSunflowerSpellsPickTheCastersOwnUnits()
    {
        // two Knights that meet and fight: both stand inside the area of a spell cast on one of them
        var mine = LiveBattle.Spawn(8, 1, -4, isPlayer: true).Single();
        var theirs = LiveBattle.Spawn(8, 1, 4, isPlayer: false).Single();
        Assert.True(EngineLoop.RunUntil(() => theirs.transform.position.x - mine.transform.position.x < 2, 20));
        bool Shows(Character unit, string icon) => unit.CharacterUI.DisplayEffectRecive.transform.Find(icon) != null;
        foreach (var (id, icon) in new[] { (26, "heal"), (27, "atk_speed") })
        {
            LiveBattle.Spawn(id, 1, mine.transform.position.x, isPlayer: true, isSpell: true);
            EngineLoop.RunFor(0.5f);
            Assert.True(Shows(mine, icon), $"card {id}: no {icon} on the caster's unit");
            Assert.False(Shows(theirs, icon), $"card {id}: {icon} on the other side's unit");
        }
        LiveBattle.Remove(new[] { mine, theirs });
    }

    [Fact]
    public void ABarrelReleasesItsUnitsAtTheBarrelsLevel()
    {
        var before = LiveBattle.Units().ToList();
        LiveBattle.Spawn(45, 2, -2, isPlayer: true, isSpell: true);
        EngineLoop.RunFor(1.5f);
        int carried = Gui.CharacterPrefabs[45 - 1].GetComponent<BarrellSpell>().IdCharacterInBarrel;
        var released = LiveBattle.Units().Except(before).Where(c => c.Data.IdEnemy == carried).ToList();
        Assert.Equal((int)Game.EnemyDataFollowLevels[45][1].properties[0].value, released.Count);
        Assert.All(released, c => Assert.Equal(2, (int)c.Data.EnemyLevel));
        LiveBattle.Remove(released);
    }

    [Fact]
    public void AfterItsChargeTheDarkRiderFightsOnAndItsAttacksCallUpShades()
    {
        // it charges the Knight, then fights on: its attacks call up Shades (39)
        var rider = LiveBattle.Spawn(42, 1, -4, isPlayer: true).Single();
        var knight = LiveBattle.Spawn(8, 1, 4, isPlayer: false).Single();
        Assert.True(EngineLoop.RunUntil(() => LiveBattle.Units().Any(c => c.Data.IdEnemy == 39), 20), "no Shade after the charge");
        LiveBattle.Remove(LiveBattle.Units().Where(c => c.Data.IdEnemy == 39).Append(rider).Append(knight));
    }

    [Fact]
    public void TheEnergyBarStartsFilledToTheShareOfTheMaximumEnergy()
    {
        Game.EnergyPlayer.CurrentEnergy = 4;
        var bar = new GameObject("Bar").AddComponent<EnergybarController>();
        bar.EnergyForceBackground = new GameObject("Background").AddComponent<RectTransform>();
        bar.EnergyForceBackground.sizeDelta = new Vector2(400, 20);
        bar.EnergyForce = new GameObject("Force").AddComponent<RectTransform>();
        bar.NumberEnergy = new GameObject("Number").AddComponent<TMPro.TextMeshProUGUI>();
        bar.NumberEnergy.gameObject.AddComponent<SlidingNumber>();
        bar.EnergyArray = Enumerable.Range(0, 10).Select(i => new GameObject("Slot" + i)).ToArray();
        EngineLoop.Step();
        Assert.Equal(-(10 - 4) / 10f * 400, bar.EnergyForce.localPosition.x, 3);
        UnityEngine.Object.Destroy(bar.gameObject);
    }

    [Fact]
    public void TheBotFocusesOnTheBestScoredPlayerUnitEvenTheFirstOne()
    {
        // the bot's 500 ms scorer, on a field where the player's tower is the only candidate (index 0)
        var positions = Game.PlayerDataPosition;
        var saved = positions.ToDictionary(p => p.Key, p => p.Value.ToList());
        foreach (var list in positions.Values) list.Clear();
        positions[IECharacterLand.Ground].Add(Gui.GetTower.transform);
        try
        {
            Gui.CurrentTargetOfGod = null;
            Game.StartGamePlan(new List<SlotDeckBot>());
            EngineLoop.RunFor(0.7f);
            Assert.Same(Gui.GetTower.transform, Gui.CurrentTargetOfGod);
        }
        finally
        {
            foreach (var p in saved) { positions[p.Key].Clear(); positions[p.Key].AddRange(p.Value); }
        }
    }

    [Fact]
    public void TheBotScoresItsSlotsByItsTargetsClassAndPlaysTheBest()
    {
        // Swordsman (fight), Archer (range), Knight (tank): the tower row scores the tank best, the fight row the fighter
        var slots = new[] { 1, 2, 8 }.Select(id => new SlotDeckBot { characterId = id, characterLevel = 1 }).ToList();
        Gui.PointOfMaxtrix(Gui.GetTower.transform, slots);
        Assert.Equal(new float[] { 3, 2, 5 }, slots.Select(s => s.point));
        var swordsman = LiveBattle.Spawn(1, 1, -6, true);
        Gui.PointOfMaxtrix(swordsman[0].transform, slots);
        Assert.Equal(new float[] { 4, 3, 3 }, slots.Select(s => s.point));
        LiveBattle.Remove(swordsman);
        // the plan, with only the tower to aim at and energy for every card, plays the Knight first
        var before = LiveBattle.Units().ToList();
        Game.EnergyEnemy.CurrentEnergy = 10;
        Gui.CurrentTargetOfGod = Gui.GetTower.transform;
        Game.IsPauseGamePlan = false;
        try
        {
            Game.StartGamePlan(slots);
            EngineLoop.RunFor(0.8f);
            Assert.Equal(8, (int)LiveBattle.Units().Except(before).First(c => c.Data.KindOfEnemy == KindOfEnemy.Enemy).Data.IdEnemy);
        }
        finally
        {
            Game.IsPauseGamePlan = true;
            MEC.Timing.KillCoroutines(StaticDatagame.GetTagGamePlan());
            LiveBattle.Remove(LiveBattle.Units().Except(before));
        }
    }
}
