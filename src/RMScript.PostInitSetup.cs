/*
 * Sets up a wonder-race quest map after the game has created the players: it ages players up,
 * limits what they may build, changes unit stats, places starting buildings and units, and
 * registers the triggers and AI-script calls that run waves, patrols, tower building and the win,
 * loss and secondary-objective checks. Nearly every step goes through the trigger system: a
 * trigger is created or switched to, and the TriggerCondition_ and TriggerEffect_ calls that
 * follow are added to it, so the order of lines decides which trigger each condition or effect
 * belongs to. Player 5 gets its hero, recruit buildings and camp only when IsPlayerHuman(5) is
 * true, and the same test doubles the AI patrol paths and raises the patrol-growth thresholds. The
 * AI scripts for players 2 and 7 are fed through ordered TriggerEffect_AIFunc calls that first
 * size an array and then append coordinates or indices one at a time.
 */
using System.Collections.Generic;
using System;

public partial class RMScript : RandomMap
{
    /// <summary>
    /// Both dictionaries start empty when the object is created and are public, so other code can
    /// add to them.
    /// </summary>
    public Dictionary<string, TerrainData> terrainList = new Dictionary<string, TerrainData>();
    public Dictionary<TerrainPickerRegionType, AnimalCollective> animalList = new Dictionary<TerrainPickerRegionType, AnimalCollective>();
    private Class playerGroupingClass = new Class("player Grouping");
    /// <summary>
    /// Holds a braced string key; it is stored as it stands and not parsed anywhere here.
    /// </summary>
    private string m_PopupTextResourceBonus = "{61954}";

    // A large portion of existing triggers are over 1000, so start our custom ones way over that.
    private int m_CurrentCTTriggerIndex = 1001; // CampTrigger
    /// <summary>
    /// This counter is kept apart from the CampTrigger counter above, though both start at the same
    /// value, 1001.
    /// </summary>
    private int m_CurrentCHTriggerIndex = 1001; // CooperativeHero

    /// <summary>
    /// Plain integer tech-status codes, 2 for active and 1 for obtainable; PostInitSetup passes
    /// UnitTechStatus enum values instead.
    /// </summary>
    private int m_TechStatusActive = 2;
    private int m_TechStatusObtainable = 1;

    /// <summary>
    /// Eight entries, the same count as the rows of the three 8-by-3 tables below.
    /// </summary>
    private int[] m_TechData_Start = { 74, 113, 780, 833, 1916, 1420, 1576, 2364 };
    /// <summary>
    /// Each row is the category named in its trailing comment and has three columns, so an entry is
    /// read as [category row, column].
    /// </summary>
    private int[,] m_TechData_Age = 
        {
            {0, 1, 2}, // none
            {110, 111, 112}, // plant
            {773, 774, 775}, // hoplite
            {830, 831, 832}, // mining
            {1917, 1918, 1919}, // special
            {1483, 1418, 1419}, // ship
            {1573, 1574, 1575}, // wall
            {2365, 2366, 2367} // standard
        };
    /// <summary>
    /// Same shape and row order as m_TechData_Age; the plant row is identical to it, and several
    /// other rows share only their first column.
    /// </summary>
    private int[,] m_TechData_ChampionAge =
        {
            {0, 1498, 1179}, // none
            {110, 111, 112}, // plant
            {1777, 1499, 1181}, // hoplite
            {1757, 1500, 1180}, // mining
            {1917, 1992, 1993}, // special
            {1483, 1501, 1505}, // ship
            {1744, 1646, 1648}, // wall
            {2365, 2467, 2468} // standard
        };
    /// <summary>
    /// A value of -1 marks an empty cell; only the plant row and the first column of the ship row
    /// hold real entries.
    /// </summary>
    private int[,] m_TechData_DummyAge =
        {
            {-1, -1, -1}, // none
            {442, 443, 444}, // plant
            {-1, -1, -1}, // hoplite
            {-1, -1, -1}, // mining
            {-1, -1, -1}, // special
            {1484, -1, -1}, // ship
            {-1, -1, -1}, // wall
            {-1, -1, -1}, // standard
        };

    /// <summary>
    /// Starts at 1001, the same start value as the trigger, camp and group counters.
    /// </summary>
    private int _gtCurrentTrackingIndex = 1001;
    private readonly int _gtLevelsPerTier = 5;
    private readonly int _gtMaxPlayerLevel = 40;
    /// <summary>
    /// The three float arrays below run in parallel, five entries each, with the same index meaning
    /// the same unit kind; the fifth entry has no label.
    /// </summary>
    private readonly float[] _gtNuggetHp = new[]
    {
        150.0f, // swordsman
        180.0f, // hoplite
        225.0f, // legion
        450.0f, // chariot
        700.0f,
    };
    /// <summary>
    /// Melee and ranged values differ only in the first two entries (0.18 against 0.15); from the
    /// legion entry on they are the same.
    /// </summary>
    private readonly float[] _gtNuggetMeleeDps = new[]
    {
        0.18f, // swordsman
        0.18f, // hoplite
        0.27f, // legion
        0.55f, // chariot
        0.70f,
    };
    private readonly float[] _gtNuggetRangedDps = new[]
    {
        0.15f, // swordsman
        0.15f, // hoplite
        0.27f, // legion
        0.55f, // chariot
        0.70f,
    };
    /// <summary>
    /// A string key name stored as it stands.
    /// </summary>
    private readonly string _gtPlayerTier = "GT_PlayerTier";
    private readonly int _gtStartingPlayerLevel = 20;

    /// <summary>
    /// Camp and group counters start at 1001 like the trigger counters, while the force-complete,
    /// object and area counters start at 1.
    /// </summary>
    private int m_CurrentCampIndex = 1001;
    private int m_CurrentGroupIndex = 1001;
    private int m_CurrentForceCompleteIndex = 1;
    private int m_CurrentObjectIndex = 1;
    private int m_CurrentAreaIndex = 1;
    private int m_MaxPopAllowed = 180;
    private string m_DefaultTerrain = "Greek Coast";
    
    // Prior to PostInitSetup being called, the game has already created our players, placed their
    // starting units, calculated and set their starting resources, etc.  We also have a bunch
    // of default trigger data in place at this point.  We can modify this default trigger data so it
    // always what we want by calling "SwitchToTrigger" an then overriding whatever we want.
    private void PostInitSetup(Class cSpawnerClass, ExternalObjectSet objSet)
    {
        // Player slot numbers used throughout: 1 is the human, 2 the AI builder, 3 the village
        // that also owns the spyglass tech, 5 the optional co-op human and 7 the patrol owner.
        int PLAYER1 = 1;
        int PLAYER2 = 2;
        int PLAYER_COOP = 5;
        int PLAYER_SPYGLASS = 3;
        int PLAYER_PATROL = 7;

        // Passed as the second argument of every UtilsWA_SpawnWave call in the wave loop below.
        int oddWaveScaleForTwoHumans = 6;
        int humanPriestCount = 2;
        int humanVillagerCount = 2;
        int aiPriestCount = 2;
        int aiVillagerCount = 2;

        // Seconds before the secondary villager objective can fail at the SecondaryFailureTimer
        // trigger.
        int secondaryTimer = 600;
        // Together these two make the wave schedule: wave i is released at wavePrepTime +
        // timeBetweenWaves * i seconds.
        float timeBetweenWaves = 130.0f;
        float wavePrepTime = 120.0f;
        // Tower build i starts at initialPausePlayer + initialPauseAI * i seconds, so tower 0
        // starts at 180s, tower 1 at 270s and the last of the eleven, tower 10, at 1080s.
        float initialPausePlayer = 180.0f;
        float initialPauseAI = 90.0f;

        // Written in the same "x,0,z" form as the wave target literals; it is both the wave spawn
        // point and where the tower-building villagers appear.
        string aiSpawnLocStr = "208,0,152";

        // Map positions in meters: they are turned into fractions with XMetersToFraction for
        // ObjectDef placement and into location strings for triggers.
        Vector<int> COOPPos1 = new Vector<int>() { X = 110, Z = 192 };
        Vector<int> humanTownCenter1 = new Vector<int>() { X = 83, Z = 191 };
        Vector<int> humanArmy1 = new Vector<int>() { X = 66, Z = 191 };
        Vector<int> humanEnemyLocationSpyglass = new Vector<int>() { X = 115, Z = 237 };
        Vector<int> aiTownCenter1 = new Vector<int>() { X = 197, Z = 133 };
        Vector<int> aiEnemyLocationSpyglass = new Vector<int>() { X = 169, Z = 120 };
        Vector<int> aiArmyStartGuardTowers = new Vector<int>() { X = 190, Z = 105 };

        // Get unit variables
        int questID = RandomMap.VariableGet("QuestID", -1);
        // Builds the unit-name prefix from the variable, for example a value of 1 gives "A01_",
        // which is then joined to names such as "spc_priest".
        string humanAlliance = String.Format("A0{0}_", RandomMap.VariableGet("HumanAlliance", 1));
        string aiAlliance = String.Format("A0{0}_", RandomMap.VariableGet("AIAlliance", 2));
        string villageAlliance = String.Format("A0{0}_", RandomMap.VariableGet("VillageAlliance", 3));

        // The co-op player uses the human's alliance prefix, so its priests, villagers and hero
        // share player 1's unit names.
        string COOPAlliance = humanAlliance;

        // Create the human player's army
        RandomMap.CreateArmy(PLAYER1, "human wonder");
        
        // Create the AI player's army
        RandomMap.CreateArmy(PLAYER2, "ai wonder");

        // Age 2 for human and AI
        {
            // RunImmediately makes this trigger fire at game start, so every player present begins
            // in the Archaic age.
            RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("age up"));
            RandomMap.SetTriggerRunImmediately(true);
            
            TriggerEffect_PlayerSetAge(PLAYER1, (int)AgeType.Archaic);
            TriggerEffect_PlayerSetAge(PLAYER2, (int)AgeType.Archaic);
            // Player 5 is only aged when it is a human; the same check guards all co-op content
            // below.
            if (IsPlayerHuman(PLAYER_COOP))
            {
                TriggerEffect_PlayerSetAge(PLAYER_COOP, (int)AgeType.Archaic);
            }
        }

        // Text box tip for COOP player
        if (IsPlayerHuman(PLAYER_COOP))
        {
            // The tip is shown only in games that have a human co-op player.
            RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("PRO_TIP"));
            RandomMap.SetTriggerRunImmediately(true);

            TriggerEffect_ShowProtip("TIP_Shared_AllianceWonder");
        }
        // COOPStartPosTrigStr is later the last wave target, and spyLocTrigStr marks the AI town
        // center where the spyglass revealer is created.
        string COOPStartPosTrigStr = RandomMap.GetTriggerLocationString(COOPPos1.X, COOPPos1.Z);
        string spyLocTrigStr = RandomMap.GetTriggerLocationString(aiTownCenter1.X, aiTownCenter1.Z);

        // Instant disable all of the player units except for content.
        {
            // Forbid all units, even if they're discovered.
            UtilsCH_ForbidAllUnits(PLAYER1);
            // Player 2 is not forbidden here, but still has its priest and villager unforbidden in
            // the trigger below.
            UtilsCH_ForbidAllUnits(PLAYER_COOP);

            // After the blanket forbid, this immediate trigger turns back on only the named units
            // for each player.
            RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("Enable Alliance units"));
            RandomMap.SetTriggerRunImmediately(true);

            // Enable all player 1's alliance specific buildings.
            TriggerEffect_UnforbidAndEnableUnit(PLAYER1, humanAlliance + "spc_priest");
            TriggerEffect_UnforbidAndEnableUnit(PLAYER1, humanAlliance + "civ_villager");
            TriggerEffect_UnforbidAndEnableUnit(PLAYER1, humanAlliance + "bldg_guardtower");
            // The storehouse name comes from the player's civilization, not from the alliance
            // prefix used for the other three units.
            TriggerEffect_UnforbidAndEnableUnit(PLAYER1, UtilsCH_GetPlayerCivUnitBySuffix(PLAYER1, "Bldg_Storehouse"));

            TriggerEffect_UnforbidAndEnableUnit(PLAYER2, aiAlliance + "spc_priest");
            TriggerEffect_UnforbidAndEnableUnit(PLAYER2, aiAlliance + "civ_villager");
            if (IsPlayerHuman(PLAYER_COOP))
            {
                TriggerEffect_UnforbidAndEnableUnit(PLAYER_COOP, COOPAlliance + "spc_priest");
                TriggerEffect_UnforbidAndEnableUnit(PLAYER_COOP, COOPAlliance + "civ_villager");
            }
        }

        // Set the spyglass tech status to active.
        TriggerEffect_SetTechStatus(PLAYER_SPYGLASS, 1319, (int)UnitTechStatus.Active);

        TriggerEffect_SetTechStatus(PLAYER2, 593, (int)UnitTechStatus.Active);

        // Change the AI's walls/towers to be automatic when placed.
        {
            // Champion age with automatic tower and wall levels, applied to player 2 with a 0.0f
            // third argument.
            TechLevelSet tlsAutomatic = new TechLevelSet();
            tlsAutomatic.PlayerAge = (int)AgeType.Champion;
            tlsAutomatic.TOW_TechLevel = (int)PrereqItemCategoryEnum.StandardWallTechLevelTypes.AUTOMATIC;
            tlsAutomatic.WAL_TechLevel = (int)PrereqItemCategoryEnum.StandardWallTechLevelTypes.AUTOMATIC;
            UtilsCH_UpgradeTech(PLAYER2, tlsAutomatic, 0.0f);
        }

        // Modify units for this quest.
        RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("Modify Units"));
        // The stat changes in this block are effects of the Modify Units trigger, which runs at
        // game start.
        RandomMap.SetTriggerRunImmediately(true);
        {
            // Player 1 - (Alliance X)
            // Human wonder unit.
            TriggerEffect_ModifyProtounit(PLAYER1, humanAlliance + "bldg_wonderfoundation", ModifyProtoUnitFields.BuildPoints, 3600.0f);
            // The human wonder is given 3600 build points and the AI wonder 13000 below, which
            // decides the race the win and loss triggers check.
            TriggerEffect_ModifyProtounit(PLAYER1, humanAlliance + "bldg_guardtower", ModifyProtoUnitFields.BuildPoints, -20.0f);

            // Priest modifications.
            TriggerEffect_ModifyProtounit(PLAYER1, humanAlliance + "spc_priest", ModifyProtoUnitFields.CostGold, 50.0f);
            TriggerEffect_ModifyProtounit(PLAYER1, humanAlliance + "spc_priest", ModifyProtoUnitFields.TrainPoints, 5.0f);

            // Villager modifications.
            TriggerEffect_ModifyProtounit(PLAYER1, humanAlliance + "civ_villager", ModifyProtoUnitFields.CostFood, 50.0f);
            TriggerEffect_ModifyProtounit(PLAYER1, humanAlliance + "civ_villager", ModifyProtoUnitFields.TrainPoints, 5.0f);
            // The spawn-point proto adds pop cap: 130 for player 1 here and 32 for the co-op
            // player below.
            TriggerEffect_ModifyProtounit(PLAYER1, "Qst_SpawnPoint2", ModifyProtoUnitFields.PopCapAddition, 130.0f);

            // Player 2 - (Alliance Y)
            TriggerEffect_ModifyProtounit(PLAYER2, aiAlliance + "bldg_wonderfoundation", ModifyProtoUnitFields.BuildPoints, 13000.0f);
            // These lines change the alliance-prefixed tower, which is the one the AI villagers
            // build in the tower-creeping loop at the end.
            TriggerEffect_ModifyProtounit(PLAYER2, aiAlliance + "bldg_guardtower", ModifyProtoUnitFields.Hitpoints, 2000.0f);
            TriggerEffect_ModifyProtounit(PLAYER2, aiAlliance + "bldg_guardtower", ModifyProtoUnitFields.BuildPoints, -20.0f);
            TriggerEffect_ModifyProtounit(PLAYER2, aiAlliance + "bldg_guardtower", ModifyProtoUnitFields.RangedBonusVsShip, 5.0f);
            TriggerEffect_ModifyProtounit(PLAYER2, aiAlliance + "bldg_guardtower", ModifyProtoUnitFields.RangedBonusVsBuilding, 9.0f);
            TriggerEffect_ModifyProtounit(PLAYER2, aiAlliance + "bldg_towncenter", ModifyProtoUnitFields.PopCapAddition, 70.0f);

            {
                // Upgrade the guard towers to have much higher stats.
                string guardTowerForCiv = Core_GetCivPrefix(GetPlayerCiv(PLAYER2)) + "bldg_guardtower";
                TriggerEffect_ModifyProtounit(PLAYER2, guardTowerForCiv, ModifyProtoUnitFields.Hitpoints, 10000.0f);
                TriggerEffect_ModifyProtounit(PLAYER2, guardTowerForCiv, ModifyProtoUnitFields.RangedAttackPierce, 50.0f);
                // Upgrade tower vs. building bonus only (don't upgrade vs ships or units)
                TriggerEffect_ModifyProtounit(PLAYER2, guardTowerForCiv, ModifyProtoUnitFields.RangedBonusVsBuilding, 4.0f);
            }

            // Villager unit modifications.
            TriggerEffect_ModifyProtounit(PLAYER_SPYGLASS, villageAlliance + "civ_villager", ModifyProtoUnitFields.Hitpoints, 300.0f);
            TriggerEffect_ModifyProtounit(PLAYER_SPYGLASS, villageAlliance + "civ_villager", ModifyProtoUnitFields.HandAttackCrush, -4.0f);
            TriggerEffect_ModifyProtounit(PLAYER_COOP, "Qst_SpawnPoint2", ModifyProtoUnitFields.PopCapAddition, 32.0f);
            // This is the cavalry unit type recruited from the co-op stables below.
            TriggerEffect_ModifyProtounit(PLAYER_COOP, "gr_cav_hetairoi_e", ModifyProtoUnitFields.Speed, 1.0f);

            {
                // The cavalry type is chosen from player 2's civilization but changed for player
                // 7, which deploys this same unit type in every patrol, reaction army and camp
                // below.
                string aiCavalry = UtilsCH_GetCivUnitBuiltBy_CAV01(PLAYER2, 2, 2);
                TriggerEffect_ModifyProtounit(PLAYER_PATROL, aiCavalry, ModifyProtoUnitFields.HandBonusVsAbstractVillager, -0.5f);
                TriggerEffect_ModifyProtounit(PLAYER_PATROL, aiCavalry, ModifyProtoUnitFields.RangedBonusVsAbstractVillager, -0.5f);
            }
        }
        
        // Player 1 - Human support units.
        ObjectDef o1 = new ObjectDef("Temple 1");
        o1.AddItem(humanAlliance + "bldg_temple", 1, 0.0f);
        o1.PlaceAtLoc(PLAYER1, RandomMap.XMetersToFraction(humanTownCenter1.X), RandomMap.ZMetersToFraction(humanTownCenter1.Z), 1);

        ObjectDef o2 = new ObjectDef("Priests 1");
        o2.AddItem(humanAlliance + "spc_priest", humanPriestCount, 3.0f);
        o2.PlaceAtLoc(PLAYER1, RandomMap.XMetersToFraction(humanTownCenter1.X - 7), RandomMap.ZMetersToFraction(humanTownCenter1.Z - 7), 1);

        // The town center is placed at humanArmy1, not at humanTownCenter1, which holds the
        // temple.
        ObjectDef o3 = new ObjectDef("TC 1");
        o3.AddItem(humanAlliance + "bldg_towncenter", 1, 0.0f);
        o3.PlaceAtLoc(PLAYER1, RandomMap.XMetersToFraction(humanArmy1.X), RandomMap.ZMetersToFraction(humanArmy1.Z), 1);

        ObjectDef o4 = new ObjectDef("Army 1");
        o4.AddItem(humanAlliance + "civ_villager", humanVillagerCount, 3.0f);
        o4.AddItem(UtilsCH_GetScout(PLAYER1), 1, 4.0f);
        // The human gets the alliance hero only in solo games; with a co-op human the hero goes to
        // player 5 instead.
        if (!IsPlayerHuman(PLAYER_COOP))
        {
            o4.AddItem(humanAlliance + "hero01", 1, 4.0f);
        }
        o4.PlaceAtLoc(PLAYER1, RandomMap.XMetersToFraction(humanArmy1.X - 7), RandomMap.ZMetersToFraction(humanArmy1.Z - 7), 1);

        // Co-op player - support units (Alliance X)
        if (IsPlayerHuman(PLAYER_COOP))
        {
            ObjectDef oCOOP = new ObjectDef("Hero coop");
            string humanHero1 = COOPAlliance + "hero01";
            oCOOP.AddItem(humanHero1, 1, 0.0f);
            // The hero starts 9 meters off the camp point on both axes, at (106,228).
            oCOOP.PlaceAtLoc(PLAYER_COOP, RandomMap.XMetersToFraction(humanEnemyLocationSpyglass.X - 9), RandomMap.ZMetersToFraction(humanEnemyLocationSpyglass.Z - 9), 1);

            // Create a recruitment point set for the COOP hero with all of his available units.
            UtilsCT_CreateRecruitBuildingAndTriggers(
                "COOP_Barracks",
                PLAYER_COOP,
                8,
                humanHero1,
                RandomMap.XMetersToFraction(humanEnemyLocationSpyglass.X + 5),
                RandomMap.ZMetersToFraction(humanEnemyLocationSpyglass.Z - 2),
                "gr_bldg_barracks",
                "con_inf_mychoplite_c",
                6.0f,
                8);
            UtilsCT_CreateRecruitBuildingAndTriggers(
                "COOP_Ranged",
                PLAYER_COOP,
                8,
                humanHero1,
                RandomMap.XMetersToFraction(humanEnemyLocationSpyglass.X + 5),
                RandomMap.ZMetersToFraction(humanEnemyLocationSpyglass.Z - 25),
                "gr_bldg_archeryrange",
                "con_arc_mycbowman_c",
                6.0f,
                8);
            UtilsCT_CreateRecruitBuildingAndTriggers(
                "COOP_Cavalry",
                PLAYER_COOP,
                8,
                humanHero1,
                RandomMap.XMetersToFraction(humanEnemyLocationSpyglass.X - 15),
                RandomMap.ZMetersToFraction(humanEnemyLocationSpyglass.Z),
                "gr_bldg_stables",
                "gr_cav_hetairoi_e",
                12.0f,
                3);

            string coopCampTrigStr = RandomMap.GetTriggerLocationString(humanEnemyLocationSpyglass.X, humanEnemyLocationSpyglass.Z);

            // Create the COOP Village area.
            var qaCoopVillage = UtilsCA_MakeCampAtLoc(
                PLAYER_COOP,
                "",
                humanHero1,
                0.0f,
                10.0f,
                coopCampTrigStr,
                cSpawnerClass,
                RandomMap.XMetersToFraction(humanEnemyLocationSpyglass.X),
                RandomMap.ZMetersToFraction(humanEnemyLocationSpyglass.Z),
                "",
                1);
            
            // Final trigger to flare the starting area.
            RandomMap.SwitchToTrigger(qaCoopVillage);
            TriggerEffect_FlareMinimap(PLAYER_COOP, 3.0f, coopCampTrigStr, "true");
        }

        // Player 2 - AI support units
        ObjectDef o5 = new ObjectDef("Priests 2");
        o5.AddItem(aiAlliance + "bldg_temple", 1, 0.0f);
        o5.AddItem(aiAlliance + "spc_priest", aiPriestCount, 7.0f);
        o5.AddItem(aiAlliance + "civ_villager", aiVillagerCount, 7.0f);
        o5.PlaceAtLoc(PLAYER2, RandomMap.XMetersToFraction(aiEnemyLocationSpyglass.X), RandomMap.ZMetersToFraction(aiEnemyLocationSpyglass.Z), 1);

        ObjectDef o6 = new ObjectDef("Army 2");
        o6.AddItem(aiAlliance + "bldg_towncenter", 1, 0.0f);
        o6.PlaceAtLoc(PLAYER2, RandomMap.XMetersToFraction(aiArmyStartGuardTowers.X), RandomMap.ZMetersToFraction(aiArmyStartGuardTowers.Z), 1);

        // Spyglass unit
        RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("Spyglass Spawn"));
        RandomMap.SetTriggerRunImmediately(true);
        {
            TriggerEffect_UnitCreate(PLAYER1, "SpyglassRevealer", spyLocTrigStr);
        }

        // AI Wave Attack
        List <List<UnitDataSet>> aiWaveAttacks = SetUpWaveAttacks(PLAYER2);
        List<string> waveSpawnLocStrings = new List<string>();
        List<string> waveLocStrings = new List<string>();
        // Ten target locations, with the co-op start point last; every wave gets this same list.
        waveLocStrings.Add("172,0,80"); // Left
        waveLocStrings.Add("209,0,76"); // Left
        waveLocStrings.Add("320,0,204"); // Center
        waveLocStrings.Add("297,0,241"); // Center
        waveLocStrings.Add("260,0,238"); // Center
        waveLocStrings.Add("242,0,300"); // Center
        waveLocStrings.Add("216,0,335"); // Center
        waveLocStrings.Add("146,0,309"); // Right
        waveLocStrings.Add("73,0,258"); // Right
        waveLocStrings.Add(COOPStartPosTrigStr); // COOP
        // A single spawn location is shared by every wave.
        waveSpawnLocStrings.Add(aiSpawnLocStr);

        for(int i = 0; i < aiWaveAttacks.Count; i++)
        {
            // Waves are spaced timeBetweenWaves seconds apart after an initial wavePrepTime seconds,
            // so wave 0 is timed at 120s, wave 1 at 250s and wave 2 at 380s.
            float waveInitialDelay = wavePrepTime + (timeBetweenWaves * i);
            // With N waves, the last two use P1_PALACEHEALTH_1 and P1_PALACEHEALTH_2; for N = 5, i
            // = 3 gives index 0 and name suffix 1, and i = 4 gives suffix 2. With a single wave, i
            // = 0 is past the threshold of -1 and uses suffix 2.
            int locationStrIndex = -1;
                
            string varToCheck = String.Format("SendWaveAttack{0}", i);
            // Last 2 waves have different var names
            if(i >= (aiWaveAttacks.Count - 2))
            {
                locationStrIndex = i - (aiWaveAttacks.Count - 2);
                varToCheck = String.Format("P1_PALACEHEALTH_{0}", locationStrIndex + 1);
            }
            // The spawn helper returns its trigger; the quest variable check added to it keeps the
            // wave from spawning until that variable equals 1.
            RandomMap.SwitchToTrigger(UtilsWA_SpawnWave(0.0f, oddWaveScaleForTwoHumans, aiWaveAttacks[i], 1, 0.0f, waveSpawnLocStrings, waveLocStrings));
            TriggerCondition_QuestVarCheck(varToCheck, "==", 1);

            // The helper trigger drops the default Always condition so only its timer remains;
            // when the timer fires it sets the variable to 1, which releases the matching wave.
            RandomMap.CreateTrigger("QuestVarsWave" + i.ToString());
            RandomMap.SetTriggerOr(true);
            RandomMap.RemoveTriggerCondition("Always");
            TriggerCondition_Timer(waveInitialDelay);
            TriggerEffect_QuestVarSet(varToCheck, 1);
        }

        // AI Invasion
        List<Vector<float>> invasionPoints = new List<Vector<float>>();
        invasionPoints.Add(new Vector<float>(){X=488.0f, Z = 132.0f});
        invasionPoints.Add(new Vector<float>(){X=494.0f, Z = 183.0f});
        invasionPoints.Add(new Vector<float>(){X=457.0f, Z = 216.0f});
        invasionPoints.Add(new Vector<float>(){X=434.0f, Z = 197.0f});
        invasionPoints.Add(new Vector<float>(){X=400.0f, Z = 256.0f});
        invasionPoints.Add(new Vector<float>(){X=415.0f, Z = 285.0f});
        invasionPoints.Add(new Vector<float>(){X=370.0f, Z = 160.0f});
        invasionPoints.Add(new Vector<float>(){X=334.0f, Z = 278.0f});
        invasionPoints.Add(new Vector<float>(){X=374.0f, Z = 301.0f});
        invasionPoints.Add(new Vector<float>(){X=335.0f, Z = 355.0f});
        invasionPoints.Add(new Vector<float>(){X=370.0f, Z = 378.0f});
        invasionPoints.Add(new Vector<float>(){X=427.0f, Z = 383.0f});
        invasionPoints.Add(new Vector<float>(){X=463.0f, Z = 404.0f});
        invasionPoints.Add(new Vector<float>(){X=500.0f, Z = 543.0f});
        invasionPoints.Add(new Vector<float>(){X=495.0f, Z = 500.0f});
        invasionPoints.Add(new Vector<float>(){X=416.0f, Z = 491.0f});
        invasionPoints.Add(new Vector<float>(){X=387.0f, Z = 436.0f});
        invasionPoints.Add(new Vector<float>(){X=305.0f, Z = 425.0f});
        invasionPoints.Add(new Vector<float>(){X=257.0f, Z = 507.0f});
        invasionPoints.Add(new Vector<float>(){X=177.0f, Z = 457.0f});
        invasionPoints.Add(new Vector<float>(){X=125.0f, Z = 335.0f});
        invasionPoints.Add(new Vector<float>(){X=281.0f, Z = 350.0f});
        
        // Gives 6 when RandInt returns 0 and 7 otherwise; the value is passed to
        // beginWonderAttacks below.
        int guardTowersFirstPatrol = (RandomMap.RandInt(0, 1) == 0 ? 6 : 7);
        
        {
            // Everything up to the resource settings is an effect of this trigger, which fires on
            // a 60-second timer.
            RandomMap.CreateTrigger("AI func");
            TriggerCondition_Timer(60.0f);

            // Setup the settings.
            TriggerEffect_AIFunc(PLAYER2, "initializeArrays", invasionPoints.Count);
            // initializeArrays is given the point count first; X and Z are then appended
            // alternately, so entry k of each AI array is point k.
            for(int i = 0; i < invasionPoints.Count; i++)
            {
                TriggerEffect_AIFunc(PLAYER2, "addXCoord", (int)invasionPoints[i].X);
                TriggerEffect_AIFunc(PLAYER2, "addZCoord", (int)invasionPoints[i].Z);
            }

            // The shuffled index list has its own AIFunc call per entry, in the order
            // GenerateRandomAttackIndexList returns.
            List<int> randomAttackOrder = GenerateRandomAttackIndexList(invasionPoints.Count);
            for (int i = 0; i < randomAttackOrder.Count; i++)
            {
                TriggerEffect_AIFunc(PLAYER2, "addRandomIndex", randomAttackOrder[i]);
            }

            // Set various parameters.
            TriggerEffect_AIFunc(PLAYER2, "setPlayerToAttack", PLAYER_SPYGLASS);
            TriggerEffect_AIFunc(PLAYER2, "setMaxVillageDistance", 150);
            TriggerEffect_AIFunc(PLAYER2, "beginWonderAttacks", guardTowersFirstPatrol);
            TriggerEffect_AIFunc(PLAYER2, "setUnitIDToRepair", -1);

            // Interval 8 and amount 4 are passed as whole numbers to the AI script.
            TriggerEffect_AIFunc(PLAYER2, "setGiveResourcesInterval", 8);
            TriggerEffect_AIFunc(PLAYER2, "setGiveResourcesAmount", 4);
        }

        // The game is lost as soon as the AI has one wonder foundation built.
        RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("AI Built Wonder"));
        TriggerCondition_PlayerUnitCount(PLAYER2, aiAlliance + "bldg_wonderfoundation", "==", 1);
        TriggerEffect_QuestObjectiveFail(questID, "DEFEAT");

        //If human wonder is built first, player wins
        RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("HumanWonderCounterCheck"));
        // Player 1 wins the main objective once one human wonder foundation exists.
        TriggerCondition_PlayerUnitCount(PLAYER1, humanAlliance + "bldg_wonderfoundation", "==", 1);
        TriggerEffect_QuestObjectiveComplete(questID, "BuildWonder");

        //Secondary Quest / Villager Count 
        {
            // The variable is set to 0 at start so the failure check below has a defined value
            // before the villager count is reached.
            RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("SecondaryVarInit"));
            RandomMap.SetTriggerRunImmediately(true);
            TriggerEffect_QuestVarSet("secondarySuccess", 0);
        }

        RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("SecondarySuccessCheck"));
        RandomMap.SetTriggerRunImmediately(true);
        // Reaching 100 villagers sets secondarySuccess to 1, which keeps the failure trigger below
        // from firing.
        TriggerCondition_PlayerUnitCount(PLAYER1, "UnitTypeVillager1", ">=", 100);
        TriggerEffect_QuestVarSet("secondarySuccess", 1);

        RandomMap.SwitchToTrigger(RandomMap.CreateTrigger("SecondaryFailureTimer"));
        // SetTriggerOr is not called here, so the trigger carries both the 600-second timer and
        // the check that secondarySuccess is still below 1.
        RandomMap.SetTriggerPriority(4);
        RandomMap.SetTriggerRunImmediately(true);
        TriggerCondition_Timer(secondaryTimer);
        TriggerCondition_QuestVarCheck("secondarySuccess", "<", 1);
        TriggerEffect_QuestObjectiveFail(questID, "TimerForFailure");

        // Coordinates of AI patrols both reactionary and otherwise
        List<List<Vector<int>>> aiPatrolPaths = new List<List<Vector<int>>>();
        // Three patrol paths of 4, 13 and 9 points, kept in the order each patrol walks them.
        List<Vector<int>> aiAreaNorthCoords = new List<Vector<int>>();
        aiAreaNorthCoords.Add(new Vector<int>(){X=467, Z=142});
        aiAreaNorthCoords.Add(new Vector<int>(){X=483, Z=193});
        aiAreaNorthCoords.Add(new Vector<int>(){X=462, Z=257});
        aiAreaNorthCoords.Add(new Vector<int>(){X=429, Z=191});
        aiPatrolPaths.Add(aiAreaNorthCoords);
        List<Vector<int>> aiAreaRightCoords = new List<Vector<int>>();
        aiAreaRightCoords.Add(new Vector<int>(){X=306, Z=238});
        aiAreaRightCoords.Add(new Vector<int>(){X=332, Z=267});
        aiAreaRightCoords.Add(new Vector<int>(){X=328, Z=347});
        aiAreaRightCoords.Add(new Vector<int>(){X=382, Z=300});
        aiAreaRightCoords.Add(new Vector<int>(){X=391, Z=247});
        aiAreaRightCoords.Add(new Vector<int>(){X=446, Z=256});
        aiAreaRightCoords.Add(new Vector<int>(){X=488, Z=329});
        aiAreaRightCoords.Add(new Vector<int>(){X=407, Z=369});
        aiAreaRightCoords.Add(new Vector<int>(){X=376, Z=417});
        aiAreaRightCoords.Add(new Vector<int>(){X=311, Z=431});
        aiAreaRightCoords.Add(new Vector<int>(){X=279, Z=376});
        aiAreaRightCoords.Add(new Vector<int>(){X=245, Z=319});
        aiAreaRightCoords.Add(new Vector<int>(){X=261, Z=231});
        aiPatrolPaths.Add(aiAreaRightCoords);
        List<Vector<int>> aiAreaCenterCoords = new List<Vector<int>>();
        aiAreaCenterCoords.Add(new Vector<int>(){X=257, Z=506});
        aiAreaCenterCoords.Add(new Vector<int>(){X=183, Z=440});
        aiAreaCenterCoords.Add(new Vector<int>(){X=306, Z=391});
        aiAreaCenterCoords.Add(new Vector<int>(){X=389, Z=494});
        aiAreaCenterCoords.Add(new Vector<int>(){X=496, Z=485});
        aiAreaCenterCoords.Add(new Vector<int>(){X=493, Z=438});
        aiAreaCenterCoords.Add(new Vector<int>(){X=469, Z=399});
        aiAreaCenterCoords.Add(new Vector<int>(){X=412, Z=365});
        aiAreaCenterCoords.Add(new Vector<int>(){X=376, Z=417});
        aiPatrolPaths.Add(aiAreaCenterCoords);

        // Four reaction points with (165,100) listed twice; this list is appended as the last
        // patrol path below.
        List<Vector<int>> aiReactionPoints = new List<Vector<int>>();
        aiReactionPoints.Add(new Vector<int>(){X=215, Z=114});
        aiReactionPoints.Add(new Vector<int>(){X=165, Z=100});
        aiReactionPoints.Add(new Vector<int>(){X=176, Z=62});
        aiReactionPoints.Add(new Vector<int>(){X=165, Z=100});
        // With a human co-op player the three paths are doubled to six, each new copy walking the
        // same loop from a different start point.
        if (IsPlayerHuman(PLAYER_COOP))
        {
            // For each set of patrols, create a new set which starts halfway through the original path.
            List<List<Vector<int>>> mirroredAiPatrolPaths = new List<List<Vector<int>>>();
            for (int i = 0; i < aiPatrolPaths.Count; i++)
            {
                List<Vector<int>> mirroredAiArea = new List<Vector<int>>();
                // The copy starts at index Count / 2 and wraps with the modulo: the 4-point path
                // becomes 2,3,0,1, the 13-point path starts at index 6 and the 9-point path at
                // index 4.
                int startIndex = aiPatrolPaths[i].Count / 2;
                for (int j = 0; j < aiPatrolPaths[i].Count; j++)
                {
                    // Get mirrored coordinate by starting halfway through the list and wrapping around in order.
                    mirroredAiArea.Add(aiPatrolPaths[i][(startIndex + j) % aiPatrolPaths[i].Count]);
                }
                mirroredAiPatrolPaths.Add(mirroredAiArea);
            }
            aiPatrolPaths.AddRange(mirroredAiPatrolPaths);
        }

        // Create all of the ai patrols.
        int patrolListOriginalSize = aiPatrolPaths.Count;
        aiPatrolPaths.Add(aiReactionPoints);
        int numBoostedPatrols = 1;
        int aiPatrolStartingSize = 1;
        int boostedPatrolSize = 4;
        int reactionID = -1;
        string reactionLocationString = "";

        {
            RandomMap.CreateTrigger("PATROL");
            RandomMap.SetTriggerRunImmediately(true);

            // Start the initialization, setting the number of patrols.
            TriggerEffect_AIFunc(PLAYER_PATROL, "setPatrolCount", aiPatrolPaths.Count + 1);
            TriggerEffect_AIFunc(PLAYER_PATROL, "setMaxPatrolSize", aiPatrolStartingSize);

            // Iterate through, adding each army.
            for (int i = 0; i < aiPatrolPaths.Count; i++)
            {
                // Create the units and the set of units for the patrol group, since we have to add each patrol
                // as the proper unit group.
                reactionID = RandomMap.CreateArmy(PLAYER_PATROL, "Patrol army " + i.ToString());
                // Each patrol's army is deployed at the first point of its own path.
                reactionLocationString = RandomMap.GetTriggerLocationString(aiPatrolPaths[i][0].X, aiPatrolPaths[i][0].Z);

                // Count - i <= 1 holds only for the last index, the appended reaction-point path,
                // so that patrol gets 4 units and every other gets 1.
                TriggerEffect_ArmyDeploy(PLAYER_PATROL, reactionID, UtilsCH_GetCivUnitBuiltBy_CAV01(PLAYER2, 2, 2), reactionLocationString, aiPatrolPaths.Count - i <= numBoostedPatrols ? boostedPatrolSize : aiPatrolStartingSize, "true");

                // Now actually create the patrol group.
                TriggerEffect_AIFunc(PLAYER_PATROL, "addNewPatrol", aiPatrolPaths[i].Count);
                for (int j = 0; j < aiPatrolPaths[i].Count; j++)
                {
                    TriggerEffect_AIFunc(PLAYER_PATROL, "addPatrolXCoord", aiPatrolPaths[i][j].X);
                    TriggerEffect_AIFunc(PLAYER_PATROL, "addPatrolZCoord", aiPatrolPaths[i][j].Z);
                }
                TriggerEffect_AIFunc(PLAYER_PATROL, "createPatrolWithArmy", reactionID);
            }
        }

        // Create the reaction patrol group.
        int reactionMaxSize = 5;
        {
            // The reaction army is 5 units on a two-point path from (162,37) to (208,33), flagged
            // as reactionary before createPatrolWithArmy.
            reactionID = RandomMap.CreateArmy(PLAYER_PATROL, "Reaction army");
            TriggerEffect_ArmyDeploy(PLAYER_PATROL, reactionID, UtilsCH_GetCivUnitBuiltBy_CAV01(PLAYER2, 2, 2), "162,0,37", reactionMaxSize, "true");
            TriggerEffect_AIFunc(PLAYER_PATROL, "addNewPatrol", 2);
            TriggerEffect_AIFunc(PLAYER_PATROL, "setPatrolIsReactionary", 1);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addPatrolXCoord", 162);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addPatrolZCoord", 37);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addPatrolXCoord", 208);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addPatrolZCoord", 33);
            TriggerEffect_AIFunc(PLAYER_PATROL, "createPatrolWithArmy", reactionID);

            // Setup the reactionary settings.
            TriggerEffect_AIFunc(PLAYER_PATROL, "initializeReactionPoints", 4);
            // Four reaction points are declared and four coordinate pairs follow; the first two,
            // (326,215) and (285,246), are the same as tower plots 0 and 2.
            TriggerEffect_AIFunc(PLAYER_PATROL, "setReactionUnitType", 0);
            TriggerEffect_AIFunc(PLAYER_PATROL, "setReactionRadius", 40);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addReactionXCoord", 326);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addReactionZCoord", 215);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addReactionXCoord", 285);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addReactionZCoord", 246);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addReactionXCoord", 248);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addReactionZCoord", 266);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addReactionXCoord", 248);
            TriggerEffect_AIFunc(PLAYER_PATROL, "addReactionZCoord", 328);
        }

        // The patrol camp sits 25 meters past the AI tower point on both axes, at (215,130).
        Vector<int> coopQuestArmyCampCoord = new Vector<int>() { X = aiArmyStartGuardTowers.X+25, Z = aiArmyStartGuardTowers.Z + 25 };
        string coopQuestArmyCampCoordString = RandomMap.GetTriggerLocationString(coopQuestArmyCampCoord.X, coopQuestArmyCampCoord.Z);
        {
            RandomMap.CreateTrigger("Initial Patrol Quest Vars");
            RandomMap.SetTriggerRunImmediately(true);

            // No need for trigger for the initial wave of patrols.
            TriggerEffect_QuestVarSet("IncreasePatrol1", 1);
            TriggerEffect_QuestVarSet("IncreasePatrol2", 1);

            // Create the main army.
            {
                // The last camp argument grows with the patrol size: solo gives 3*1+4+5 = 12,
                // 3*2+4+5 = 15 and 3*3+4+5 = 18; with co-op it is 15, 21 and 27.
                int reactionPopChange = boostedPatrolSize * numBoostedPatrols;
                UtilsCA_MakeCampAtLoc(PLAYER_PATROL, "",
                    UtilsCH_GetCivUnitBuiltBy_CAV01(PLAYER2, 2, 2),
                    0.0f, 20.0f, coopQuestArmyCampCoordString, cSpawnerClass, 
                    RandomMap.XMetersToFraction(coopQuestArmyCampCoord.X), RandomMap.ZMetersToFraction(coopQuestArmyCampCoord.Z),
                    "",
                    (patrolListOriginalSize * aiPatrolStartingSize) + reactionPopChange + reactionMaxSize);
                // The second and third camps are given the names of the quest variables that the
                // Patrol Increase triggers set to 0.
                UtilsCA_MakeCampAtLoc(PLAYER_PATROL, "",
                    UtilsCH_GetCivUnitBuiltBy_CAV01(PLAYER2, 2, 2),
                    5.0f, 20.0f, coopQuestArmyCampCoordString, cSpawnerClass, 
                    RandomMap.XMetersToFraction(coopQuestArmyCampCoord.X), RandomMap.ZMetersToFraction(coopQuestArmyCampCoord.Z),
                    "IncreasePatrol1",
                    (patrolListOriginalSize * (aiPatrolStartingSize+1)) + reactionPopChange + reactionMaxSize);
                UtilsCA_MakeCampAtLoc(PLAYER_PATROL, "",
                    UtilsCH_GetCivUnitBuiltBy_CAV01(PLAYER2, 2, 2), 
                    5.0f, 20.0f, coopQuestArmyCampCoordString, cSpawnerClass, 
                    RandomMap.XMetersToFraction(coopQuestArmyCampCoord.X), RandomMap.ZMetersToFraction(coopQuestArmyCampCoord.Z),
                    "IncreasePatrol2",
                    (patrolListOriginalSize * (aiPatrolStartingSize+2)) + reactionPopChange + reactionMaxSize);
            }

            // Create the triggers to increase the patrol sizes over time.
            RandomMap.CreateTrigger("Patrol Increase 1");
            // With Always removed and OR set, either the 540-second timer or the players' land
            // military count, 20 with co-op or 10 solo, is enough to fire it.
            RandomMap.SetTriggerOr(true);
            RandomMap.RemoveTriggerCondition("Always");
            TriggerCondition_Timer(540.0f);
            TriggerCondition_PlayerUnitCountCoop(PLAYER1, PLAYER_COOP, "LogicalTypeLandMilitary", ">=", IsPlayerHuman(PLAYER_COOP) ? 20 : 10);
            TriggerEffect_QuestVarSet("IncreasePatrol1", 0);
            // This raises the AI patrol size to 2, matching the multiplier used by the second camp
            // above.
            TriggerEffect_AIFunc(PLAYER_PATROL, "setMaxPatrolSize", aiPatrolStartingSize + 1);

            RandomMap.CreateTrigger("Patrol Increase 2");
            RandomMap.SetTriggerOr(true);
            RandomMap.RemoveTriggerCondition("Always");
            TriggerCondition_Timer(780.0f);
            // The second step fires at 780 seconds or at 36 (co-op) or 18 (solo) land military
            // units, and raises the patrol size to 3.
            TriggerCondition_PlayerUnitCountCoop(PLAYER1, PLAYER_COOP, "LogicalTypeLandMilitary", ">=", IsPlayerHuman(PLAYER_COOP) ? 36 : 18);
            TriggerEffect_QuestVarSet("IncreasePatrol2", 0);
            TriggerEffect_AIFunc(PLAYER_PATROL, "setMaxPatrolSize", aiPatrolStartingSize + 2);
        }

        // Coordinates for the AI to build guard towers.
        List<Vector<int>> towerBuildingPlots = new List<Vector<int>>();
        // Eleven plots, each given its own villager army and build trigger in the loop below.
        towerBuildingPlots.Add(new Vector<int>(){X=326, Z=215});
        towerBuildingPlots.Add(new Vector<int>(){X=306, Z=227});
        towerBuildingPlots.Add(new Vector<int>(){X=285, Z=246});
        towerBuildingPlots.Add(new Vector<int>(){X=268, Z=226});
        towerBuildingPlots.Add(new Vector<int>(){X=252, Z=238});
        towerBuildingPlots.Add(new Vector<int>(){X=256, Z=261});
        towerBuildingPlots.Add(new Vector<int>(){X=244, Z=277});
        towerBuildingPlots.Add(new Vector<int>(){X=259, Z=301});
        towerBuildingPlots.Add(new Vector<int>(){X=238, Z=298});
        towerBuildingPlots.Add(new Vector<int>(){X=237, Z=320});
        towerBuildingPlots.Add(new Vector<int>(){X=241, Z=353});
        for(int i = 0; i < towerBuildingPlots.Count; i++)
        {
            // A fresh army per plot, so the AI script can match each army ID to one site.
            int newArmyID = RandomMap.CreateArmy(PLAYER2, "Villager Army " + i.ToString());

            RandomMap.CreateTrigger("Tower Build " + i.ToString());

            TriggerCondition_Timer(initialPausePlayer + (initialPauseAI * i));

            // Create the array in the AI settings.
            if (i == 0) // No need to add with every iteration.
            {
                // initializeTowerCreeping is added only to trigger 0, whose 180-second timer is
                // the earliest of all the tower triggers, so the array is sized before any entry
                // is appended.
                TriggerEffect_AIFunc(PLAYER2, "initializeTowerCreeping", towerBuildingPlots.Count);
            }

            TriggerEffect_AIFunc(PLAYER2, "addTowerArmyID", newArmyID);
            TriggerEffect_AIFunc(PLAYER2, "addTowerXCoord", towerBuildingPlots[i].X);
            TriggerEffect_AIFunc(PLAYER2, "addTowerZCoord", towerBuildingPlots[i].Z);

            // Two villagers for each plot deploy at aiSpawnLocStr, not at the build site, and then
            // walk to it.
            TriggerEffect_ArmyDeploy(PLAYER2, newArmyID, aiAlliance + "civ_villager", aiSpawnLocStr, 2, "true"); // 2 Units for each individual army

            string siteLocationStr = RandomMap.GetTriggerLocationString(towerBuildingPlots[i].X, towerBuildingPlots[i].Z);
            // The villagers build the alliance-prefixed tower, which carries the hitpoint and
            // bonus changes made for player 2 in Modify Units.
            TriggerEffect_ArmyBuildBuilding(PLAYER2, newArmyID, aiAlliance + "bldg_guardtower", siteLocationStr);
        }
    }
}
