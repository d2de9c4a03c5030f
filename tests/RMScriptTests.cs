using System.Collections.Generic;
using System.Linq;
using Xunit;

// The engine stand-in keeps its records in static fields, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RMScriptTests {

    // Runs the script as the game does: the map variables are set, then Main() is called.
    static void Run(params string[] variables) {
        // Variables is static and the engine's constructor leaves it, so without this clear a
        // PlayerLevel or Player5Human from an earlier test would carry into this one.
        RandomMap.Variables.Clear();
        foreach (string variable in variables) {
            // Split has no limit and only pair[1] is kept, so each variable needs an '='; with a
            // second '=' only the text between the first two is used.
            string[] pair = variable.Split('=');
            RandomMap.Variables[pair[0]] = pair[1];
        }
        // Building the script runs the RandomMap constructor, which empties the recorded triggers,
        // armies, units and replacements before Main fills them again.
        new RMScript().Main();
    }

    static Trigger Find(string name) {
        // Single fails the test when no trigger or more than one has the name, so a duplicated
        // trigger name shows up as a failure here.
        return RandomMap.Triggers.Single(t => t.Name == name);
    }

    static string Param(TriggerItem item, string name) {
        return item.Params.Single(p => p.Key == name).Value;
    }

    static List<string> Args(Trigger trigger, string func) {
        // Every matching AIFunc effect of the trigger is returned in the order it was added, e.g.
        // 22 addXCoord calls give 22 args.
        return trigger.Effects.Where(e => e.Name == "AIFunc" && Param(e, "Func") == func).Select(e => Param(e, "Arg")).ToList();
    }

    static List<Trigger> PatrolCampSpawns() {
        // Camp spawn triggers are told apart by their first effect being for player 7; the list
        // keeps creation order.
        return RandomMap.Triggers.Where(t => t.Name.StartsWith("UtilsCA_CAMPL_") && t.Name.EndsWith("_TRIGGER_SPAWN") && Param(t.Effects[0], "Player") == "7").ToList();
    }

    static List<string> Caps(IEnumerable<Trigger> camps) {
        // A camp's cap is the Count of its single PlayerUnitCount condition.
        return camps.Select(t => Param(t.Conditions.Single(c => c.Name == "PlayerUnitCount"), "Count")).ToList();
    }

    static IEnumerable<Trigger> Starters(Trigger camp) {
        string strID = RandomMap.Triggers.IndexOf(camp).ToString();
        return RandomMap.Triggers.Where(t => t.Name.EndsWith("_TRIGGER_START") && Param(t.Effects.Single(), "Trigger") == strID);
    }

    static string Tier() {
        // The tier is the Value the QuestVarSet effect of the tier trigger writes into the quest
        // var.
        return Param(Find("UtilsGT_TRIGGER_1001").Effects.Single(e => e.Name == "QuestVarSet"), "Value");
    }

    [Fact]
    public void WithoutScenarioFileNothingIsSetUp() {
        // With no scenarioFile variable at all, the run must stop after setting the status: no
        // scenario, replacements or triggers.
        Run();
        Assert.Equal("Failed to load. Invalid scenarioFile.", RandomMap.StatusText);
        Assert.Null(RandomMap.Scenario);
        Assert.Empty(RandomMap.Replacements);
        Assert.Empty(RandomMap.Triggers);
    }

    [Fact]
    public void ScenarioLoadReplacesObjectsByCivAndAlliance() {
        // No civ variables are set, so GetPlayerCiv gives 0 for every player and the replacements
        // use the "Gr_" prefix.
        Run("scenarioFile=quest.scn");
        Assert.Equal("Done.", RandomMap.StatusText);
        Assert.Equal("quest.scn", RandomMap.Scenario);
        Assert.Equal("Greek Coast", RandomMap.Terrain);
        Assert.Contains(new Replacement("Pe_WallStraight2", "WallStraight2"), RandomMap.Replacements);
        Assert.Contains(new Replacement("Ce_Bldg_LookoutTower", "Gr_Bldg_LookoutTower"), RandomMap.Replacements);

        // Player2Civ=1 switches player 2's replacements to the "Eg_" prefix.
        Run("scenarioFile=quest.scn", "Player2Civ=1", "HumanAlliance=4");
        Assert.Contains(new Replacement("Pe_WallStraight2", "Eg_WallStraight2"), RandomMap.Replacements);
        Assert.Contains(new Replacement("Pe_Bldg_House", "Eg_Bldg_House"), RandomMap.Replacements);
        Assert.Contains(new Replacement("Ce_WallConnector", "A04_WallConnector"), RandomMap.Replacements);
    }

    [Fact]
    public void OpeningSetsAgesUnitsTechsAndSupport() {
        Run("scenarioFile=quest.scn");
        // The age-up trigger holds one PlayerSetAge per player, first for player 1 and then for
        // player 2, both to age 1.
        Assert.Equal(new[] { "1", "2" }, Find("age up").Effects.Select(e => Param(e, "Player")));
        Assert.All(Find("age up").Effects, e => Assert.Equal("1", Param(e, "Age")));

        Trigger forbid = RandomMap.Triggers.First(t => t.Effects.Any(e => e.Name == "ForbidAllUnits"));
        Assert.True(forbid.RunImmediately);
        Assert.Equal("1", Param(forbid.Effects[0], "Player"));
        Assert.Equal(new[] { "A01_spc_priest", "A01_civ_villager", "A01_bldg_guardtower", "Gr_Bldg_Storehouse" },
            Find("Enable Alliance units").Effects.Where(e => e.Name == "UnforbidAndEnableUnit" && Param(e, "Player") == "1").Select(e => Param(e, "Unit")));

        List<TriggerItem> techLevels = RandomMap.Triggers.SelectMany(t => t.Effects).Where(e => e.Name == "SetTechLevel").ToList();
        Assert.Equal(new[] { "TOW", "WAL" }, techLevels.Select(e => Param(e, "Category")));
        // Each tech-level effect is for player 2 at level 1 and age 3, as one UtilsCH_UpgradeTech
        // call with those set values would produce.
        Assert.All(techLevels, e => Assert.Equal(new[] { "2", "1", "3" }, new[] { Param(e, "Player"), Param(e, "Level"), Param(e, "Age") }));

        List<TriggerItem> changes = Find("Modify Units").Effects;
        // The exact count of 22 catches a unit change added or dropped.
        Assert.Equal(22, changes.Count);
        Assert.Contains(changes, e => Param(e, "Unit") == "Gr_bldg_guardtower" && Param(e, "Field") == "Hitpoints" && Param(e, "Delta") == "10000");
        Assert.Contains(changes, e => Param(e, "Player") == "7" && Param(e, "Unit") == "Gr_Cav_Hetairoi_R");

        // Player 1 defaults to civ 0, whose "Gr_" prefix plus "Cav_Scout" gives this scout.
        Assert.Contains(RandomMap.PlacedUnits, u => u.Player == 1 && u.Unit == "Gr_Cav_Scout");
        Assert.Equal(2, RandomMap.PlacedUnits.Count(u => u.Player == 1 && u.Unit == "A01_spc_priest"));
        Assert.Contains(RandomMap.PlacedUnits, u => u.Player == 1 && u.Unit == "A01_hero01");
    }

    [Fact]
    public void CoopPlayerGetsHeroRecruitsVillageAndMorePatrols() {
        // Player 5 becomes human while player 1 stays human by default, which moves the hero from
        // player 1 to player 5.
        Run("scenarioFile=quest.scn", "Player5Human=1");
        Assert.Equal("TIP_Shared_AllianceWonder", Param(Find("PRO_TIP").Effects[0], "Tip"));
        Assert.DoesNotContain(RandomMap.PlacedUnits, u => u.Unit == "A01_hero01" && u.Player == 1);
        Assert.Contains(RandomMap.PlacedUnits, u => u.Unit == "A01_hero01" && u.Player == 5);

        List<Trigger> recruits = RandomMap.Triggers.Where(t => t.Name.EndsWith("_TRIGGER_RECRUIT")).ToList();
        Assert.Equal(3, recruits.Count);
        Trigger barracks = recruits[0];
        Assert.True(barracks.Loop);
        // Every trigger begins with the "Always" condition that CreateTrigger adds, and the
        // 6-second timer prints as "6".
        Assert.Equal(new[] { "Always()", "Timer(6)", "PlayerUnitCount(5,A01_hero01,>=,1)", "PlayerUnitCount(5,con_inf_mychoplite_c,<,8)" },
            barracks.Conditions.Select(c => c.Name + "(" + string.Join(",", c.Params.Select(p => p.Value)) + ")"));
        // The recruit location is the building's placed position in meters, formatted by
        // GetTriggerLocationString.
        Assert.Equal("120,0,235", Param(barracks.Effects.Single(), "Location"));

        Trigger village = RandomMap.Triggers.Single(t => t.Effects.Any(e => e.Name == "FlareMinimap"));
        Assert.Equal("A01_hero01", Param(village.Effects[0], "Unit"));
        Assert.Equal("115,0,237", Param(village.Effects.Single(e => e.Name == "FlareMinimap"), "Location"));

        Assert.Equal(new[] { "8" }, Args(Find("PATROL"), "setPatrolCount"));
        // With two humans the three patrol camp caps rise from 12, 15 and 18 to 15, 21 and 27.
        Assert.Equal(new[] { "15", "21", "27" }, Caps(PatrolCampSpawns()));
        Assert.Equal("20", Param(Find("Patrol Increase 1").Conditions[1], "Count"));
        Assert.Equal("36", Param(Find("Patrol Increase 2").Conditions[1], "Count"));
    }

    [Fact]
    public void WaveAttacksFollowTheAICivAndTheirQuestVars() {
        Run("scenarioFile=quest.scn", "Player2Civ=1");
        List<Trigger> spawns = RandomMap.Triggers.Where(t => t.Name.StartsWith("UtilsWA_WAVE_") && t.Name.EndsWith("_TRIGGER_SPAWN")).ToList();
        // Six wave spawn triggers are made, one for each quest var listed below.
        Assert.Equal(6, spawns.Count);
        Assert.Equal(new[] { "SendWaveAttack0", "SendWaveAttack1", "SendWaveAttack2", "SendWaveAttack3", "P1_PALACEHEALTH_1", "P1_PALACEHEALTH_2" },
            spawns.Select(t => Param(t.Conditions.Single(c => c.Name == "QuestVarCheck"), "QuestVar")));
        // With one human nTwoHumanExtra adds nothing, so 7 is the entry's Count times the
        // multiplier.
        Assert.Equal(new[] { "Npc_Badari_Spearman:7" }, spawns[0].Effects.Where(e => e.Name == "ArmyDeploy").Select(e => Param(e, "Unit") + ":" + Param(e, "Count")));
        Assert.Equal(new[] { "Eg_Cav_NomadCav_C", "Eg_Inf_NomadInf_C", "Eg_Arc_NomadArc_C" }, spawns[5].Effects.Where(e => e.Name == "ArmyDeploy").Select(e => Param(e, "Unit")));

        // The spawn trigger's last effect is the FireEvent that UtilsWA_SpawnWave adds after all
        // deploys, and its Trigger value is the move trigger's index.
        Trigger move = RandomMap.Triggers[int.Parse(Param(spawns[0].Effects.Last(), "Trigger"))];
        // The move trigger is created inactive, so it runs only when the spawn fires it.
        Assert.False(move.Active);
        Assert.Equal("ArmyMove", move.Effects.Single().Name);

        for (int i = 0; i < 6; i++) {
            Trigger release = Find("QuestVarsWave" + i);
            Assert.True(release.Or);
            // Each release timer is 130 seconds after the one before: wave 0 at 120, wave 5 at
            // 770.
            Assert.Equal((120 + 130 * i).ToString(), Param(release.Conditions.Single(), "Seconds"));
            Assert.Equal(Param(spawns[i].Conditions.Single(c => c.Name == "QuestVarCheck"), "QuestVar"), Param(release.Effects.Single(), "QuestVar"));
        }
    }

    [Fact]
    public void InvasionPlanVisitsEachPointOnceInRandomOrder() {
        Run("scenarioFile=quest.scn");
        Trigger ai = Find("AI func");
        Assert.Equal(new[] { "22" }, Args(ai, "initializeArrays"));
        Assert.Equal(22, Args(ai, "addXCoord").Count);
        // The random index args must be a shuffle of 0 to 21, each once; sorting them removes the
        // random order, as GenerateRandomAttackIndexList makes it.
        Assert.Equal(Enumerable.Range(0, 22), Args(ai, "addRandomIndex").Select(int.Parse).OrderBy(n => n));
        // The argument is picked at random, so either of the two values passes.
        Assert.Contains(Args(ai, "beginWonderAttacks").Single(), new[] { "6", "7" });
    }

    [Fact]
    public void WinLossAndSecondaryObjective() {
        Run("scenarioFile=quest.scn", "QuestID=7");
        Trigger loss = Find("AI Built Wonder");
        Assert.Equal("A02_bldg_wonderfoundation", Param(loss.Conditions[1], "Unit"));
        // QuestID=7 reaches the effect as its first parameter, with "DEFEAT" as the objective.
        Assert.Equal(new[] { "7", "DEFEAT" }, loss.Effects.Single().Params.Select(p => p.Value));
        Assert.Equal("QuestObjectiveFail", loss.Effects.Single().Name);

        Trigger win = Find("HumanWonderCounterCheck");
        Assert.Equal("A01_bldg_wonderfoundation", Param(win.Conditions[1], "Unit"));
        Assert.Equal("QuestObjectiveComplete", win.Effects.Single().Name);
        Assert.Equal("BuildWonder", Param(win.Effects.Single(), "Objective"));

        Assert.Equal("0", Param(Find("SecondaryVarInit").Effects.Single(), "Value"));
        Trigger success = Find("SecondarySuccessCheck");
        Assert.Equal(new[] { "1", "UnitTypeVillager1", ">=", "100" }, success.Conditions[1].Params.Select(p => p.Value));
        Assert.Equal("1", Param(success.Effects.Single(), "Value"));
        Trigger failure = Find("SecondaryFailureTimer");
        Assert.Equal(4, failure.Priority);
        Assert.Equal("600", Param(failure.Conditions[1], "Seconds"));
        // The failure timer's third condition holds only while secondarySuccess is still below 1.
        Assert.Equal(new[] { "secondarySuccess", "<", "1" }, failure.Conditions[2].Params.Select(p => p.Value));
        Assert.Equal(new[] { "7", "TimerForFailure" }, failure.Effects.Single().Params.Select(p => p.Value));
    }

    [Fact]
    public void PatrolsCampsAndIncreases() {
        Run("scenarioFile=quest.scn");
        Assert.Equal(4, RandomMap.Armies.Count(a => a.Player == 7 && a.Name.StartsWith("Patrol army")));
        Trigger patrol = Find("PATROL");
        Assert.Equal(new[] { "5" }, Args(patrol, "setPatrolCount"));
        // The patrol trigger deploys five entries, counts 1, 1, 1, 4 and 5, in the order they were
        // added.
        Assert.Equal(new[] { "1", "1", "1", "4", "5" }, patrol.Effects.Where(e => e.Name == "ArmyDeploy").Select(e => Param(e, "Count")));
        Assert.Equal(new[] { "1" }, Args(patrol, "setPatrolIsReactionary"));
        Assert.Equal(4, Args(patrol, "addReactionXCoord").Count);

        Assert.Equal(new[] { "12", "15", "18" }, Caps(PatrolCampSpawns()));

        string[] increases = { "Patrol Increase 1", "Patrol Increase 2" };
        for (int i = 0; i < increases.Length; i++) {
            Trigger increase = Find(increases[i]);
            Assert.True(increase.Or);
            Assert.Equal(new[] { "Timer", "PlayerUnitCountCoop" }, increase.Conditions.Select(c => c.Name));
            // The first increase is timed at 540 seconds and the second at 780.
            Assert.Equal(i == 0 ? "540" : "780", Param(increase.Conditions[0], "Seconds"));
            Assert.Equal(i == 0 ? "10" : "18", Param(increase.Conditions[1], "Count"));
            Assert.Equal("IncreasePatrol" + (i + 1), Param(increase.Effects[0], "QuestVar"));
            // Increase 1 raises the max patrol size to 2 and increase 2 to 3.
            Assert.Equal(new[] { (i + 2).ToString() }, Args(increase, "setMaxPatrolSize"));
        }
    }

    [Fact]
    public void TowerCreepingBuildsAGuardTowerAtEachPlot() {
        Run("scenarioFile=quest.scn");
        List<Trigger> towers = RandomMap.Triggers.Where(t => t.Name.StartsWith("Tower Build ")).ToList();
        Assert.Equal(11, towers.Count);
        Assert.Equal(new[] { "11" }, towers.SelectMany(t => Args(t, "initializeTowerCreeping")));
        for (int i = 0; i < towers.Count; i++) {
            // Tower builds are 90 seconds apart from 180: the eleventh starts at 1080.
            Assert.Equal((180 + 90 * i).ToString(), Param(towers[i].Conditions[1], "Seconds"));
            TriggerItem deploy = towers[i].Effects.Single(e => e.Name == "ArmyDeploy");
            Assert.Equal(new[] { "A02_civ_villager", "2" }, new[] { Param(deploy, "Unit"), Param(deploy, "Count") });
            TriggerItem build = towers[i].Effects.Single(e => e.Name == "ArmyBuildBuilding");
            Assert.Equal("A02_bldg_guardtower", Param(build, "Building"));
            // The build location must be the same point the AI was given, joined as "x,0,z" from
            // its addTowerXCoord and addTowerZCoord args.
            Assert.Equal(Args(towers[i], "addTowerXCoord")[0] + ",0," + Args(towers[i], "addTowerZCoord")[0], Param(build, "Location"));
        }
    }

    [Fact]
    public void PlayerLevelGivesTierAndNuggetValues() {
        // Level 33 must give tier 2 through UtilsGT_PreInit's clamp and division.
        Run("scenarioFile=quest.scn", "PlayerLevel=33");
        Trigger tier = Find("UtilsGT_TRIGGER_1001");
        Assert.True(tier.RunImmediately);
        Assert.Equal("2", Tier());
        // The nugget deltas come from the tier's entries, and 0.27 shows the float printed in
        // invariant text.
        Assert.Equal(new[] { "Hitpoints:225", "HandAttack:0.27", "RangedAttack:0.27" },
            tier.Effects.Where(e => e.Name == "ModifyProtounit" && Param(e, "Unit") == "AbstractNugget").Select(e => Param(e, "Field") + ":" + Param(e, "Delta")));
    }

    // Rules the jobs rest on.

    [Fact]
    public void DelayedCampStartsFromItsOwnTimerAndCapsStrictly() {
        Run("scenarioFile=quest.scn");
        List<Trigger> camps = PatrolCampSpawns();
        Assert.True(camps[0].Active);
        // The first camp starts active, so no start trigger fires it.
        Assert.Empty(Starters(camps[0]));
        Assert.False(camps[1].Active);
        // The delayed camp is inactive and has exactly one start trigger, which is active and
        // fires it by ID after its timer.
        Trigger start = Starters(camps[1]).Single();
        Assert.True(start.Active);
        Assert.Equal("5", Param(start.Conditions[1], "Seconds"));
        // Every camp cap uses the strict "<", so a camp stops spawning once it reaches its cap.
        Assert.All(camps, t => Assert.Equal("<", Param(t.Conditions.Single(c => c.Name == "PlayerUnitCount"), "Op")));
    }

    [Theory]
    [InlineData("10", "0")]
    [InlineData("55", "4")]
    public void TierIsClampedToTheLevelRange(string level, string tier) {
        Run("scenarioFile=quest.scn", "PlayerLevel=" + level);
        Assert.Equal(tier, Tier());
    }

    [Fact]
    public void TwoHumanPlayersRaiseWaveCounts() {
        Run("scenarioFile=quest.scn", "Player5Human=1");
        Trigger first = RandomMap.Triggers.First(t => t.Name.StartsWith("UtilsWA_WAVE_") && t.Name.EndsWith("_TRIGGER_SPAWN"));
        // Player 1 is human by default and Player5Human=1 adds a second, so nHumanCount reaches 2
        // and each wave count gains nTwoHumanExtra.
        Assert.Equal(new[] { "Gr_Inf_Clubman:13" }, first.Effects.Where(e => e.Name == "ArmyDeploy").Select(e => Param(e, "Unit") + ":" + Param(e, "Count")));
    }
}
