/*
 * Builds a map from a scenario file and sets up NPC camps that spawn attacking units. Main reads
 * the scenario name from a variable, registers object-name replacements, loads the scenario,
 * places external objects into a shared quest-target class and then runs the setup hooks. The two
 * camp builders place an optional factory unit, turn its position into a spawn location and then
 * create a chain of triggers: a spawn trigger deploys units into an army, fires a move trigger,
 * and the move trigger can hand off to a loop trigger. Trigger conditions and effects take no
 * trigger ID, so each one is written against the trigger created just before it, and the order of
 * calls matters. Both builders share m_CurrentCampIndex to keep the object, army and trigger names
 * of each camp unique.
 */
using System.Collections.Generic;

public partial class RMScript : RandomMap {

    //  0000000   0000000   00     00  00000000   
    // 000       000   000  000   000  000   000  
    // 000       000000000  000000000  00000000   
    // 000       000   000  000 0 000  000        
    //  0000000  000   000  000   000  000        

    // an npc waveattack
    int Core_MakeCampInArea(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, Area spawnArea, float nEdgeDist, float nClassDist, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, int nPredefinedArmyID) {

        // Returns -1 before any object, army or trigger is made, and before m_CurrentCampIndex is
        // incremented, so a rejected camp uses up no name index.
        if (spawnArea == null || string.IsNullOrEmpty(strFactoryUnit)) {
            return -1;
        }

        float spawnXMeters = 0f;
        float spawnZMeters = 0f;

        string strCampObjectTypeName = "UtilsCA_CAMPA_";
        string strAutoRefill = "true";
        string strSpawnLoc = null;

        int nMoveTriggerID = -1;
        int nSpawnTriggerID = -1;
        int nLoopTriggerID = -1;
        int nSpawnerLocArmyID = -1;
        // An ID of -1 means no army was passed in, so a new one is made; with camp index 3 it is
        // named "UtilsCA_CAMPA_3_ARMY_DEPLOY".
        int nTargetArmy = nPredefinedArmyID;
        if (nTargetArmy == -1) {
            nTargetArmy = CreateArmy(playerID, (strCampObjectTypeName + m_CurrentCampIndex) + "_ARMY_DEPLOY");
        }

        ObjectDef spawner = new ObjectDef(strCampObjectTypeName + m_CurrentCampIndex + "_FACTORY");
        spawner.AddItem(strFactoryUnit);
        spawner.AddToClass(cSpawnerClass);

        // A distance of zero or less skips the constraint, so the factory may sit anywhere in the
        // area.
        if (nEdgeDist > 0f) {
            spawner.AddConstraint(new EdgeDistanceConstraint(strCampObjectTypeName + m_CurrentCampIndex + "_EDGE", spawnArea, nEdgeDist));
        }

        if (nClassDist > 0f) {
            spawner.AddConstraint(new ClassDistanceConstraint(strCampObjectTypeName + m_CurrentCampIndex + "_CLASS", cSpawnerClass, nClassDist));
        }

        // Places exactly one factory and reads its actual position back, so the spawn point
        // follows wherever placement put it rather than a fixed spot.
        spawner.PlaceInArea(playerID, spawnArea, 1);
        GetUnitPosition(spawner.GetUnitPlacedOfPlayer(playerID), out spawnXMeters, out spawnZMeters);

        strSpawnLoc = GetTriggerLocationString(spawnXMeters, spawnZMeters);

        // The factory goes into its own army so that the spawn trigger can check that this army is
        // still within 10 of the spawn point.
        nSpawnerLocArmyID = CreateArmy(playerID, (strCampObjectTypeName + m_CurrentCampIndex) + "_ARMY_SPAWN");
        AddUnitsToArmy(playerID, nSpawnerLocArmyID, spawner.mID);

        // The grouping is offset from the factory position; a factory at (120, 80) with offset (5,
        // -5) puts the grouping at (125, 75).
        if (!string.IsNullOrEmpty(strCampGrouping)) {
            UtilsAH_AddGrouping(playerID, strCampGrouping, spawnXMeters + offsetX, spawnZMeters + offsetZ, strCampObjectTypeName, m_CurrentCampIndex, bRotate);
        }

        if (!string.IsNullOrEmpty(strTargetLoc)) {
            // The loop trigger is created before the move trigger because its ID is passed to the
            // move effect; without force-army the ID stays -1.
            if (bForceArmy) {
                nLoopTriggerID = CreateTrigger((strCampObjectTypeName + m_CurrentCampIndex) + "_TRIGGER_LOOP", false, false, true);
                // In this builder the loop timer is fixed at 19, while Core_MakeCampAtLoc takes
                // the delay as a parameter.
                TriggerCondition_Timer(19f);
                TriggerEffect_ArmyMove(playerID, nTargetArmy, strTargetLoc, "true");
            }

            nMoveTriggerID = CreateTrigger((strCampObjectTypeName + m_CurrentCampIndex) + "_TRIGGER_MOVE", false, false);
            TriggerEffect_ArmyMove(playerID, nTargetArmy, strTargetLoc, "true", nLoopTriggerID);
        }

        // Every condition added below must hold before the deploy effect runs.
        nSpawnTriggerID = CreateTrigger((strCampObjectTypeName + m_CurrentCampIndex) + "_TRIGGER_SPAWN", true, false, true);
        TriggerCondition_Timer(nSpawnInterval);
        if (nSpawnerLocArmyID > -1) {
            TriggerCondition_ArmyDistanceToPoint(playerID, nSpawnerLocArmyID, strSpawnLoc, "<", 10f);
        }

        // A MaintainCount of zero or less adds no cap on the number of living units of the deploy
        // type.
        if (MaintainCount > 0) {
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }

        if (!string.IsNullOrEmpty(strReqQuestVar)) {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }

        // Spawning also stops once the player reaches m_MaxPopAllowed or any code sets the shared
        // quest variable ATTACK_COMPLETE to a nonzero value.
        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
        // Deploys one unit of strDeployUnit at the spawn point into the target army, with
        // auto-refill set to "true".
        TriggerEffect_ArmyDeploy(playerID, nTargetArmy, strDeployUnit, strSpawnLoc, 1, strAutoRefill);

        // Each deploy fires the move trigger, which sends the target army toward strTargetLoc.
        if (nMoveTriggerID > -1) {
            TriggerEffect_FireEvent(nMoveTriggerID);
        }

        // SetTriggerActive still acts on the spawn trigger, because no other trigger has been
        // created since; the start trigger then fires it once the delay has passed.
        if (nStartDelay > 0f) {
            SetTriggerActive(false);
            CreateTrigger((strCampObjectTypeName + m_CurrentCampIndex) + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(nSpawnTriggerID);
        }

        // The index is incremented only after every name for this camp has been built, so all of
        // its objects share one index.
        m_CurrentCampIndex++;
        // The spawn trigger ID is returned so the caller can refer to the camp's main trigger.
        return nSpawnTriggerID;
    }

    // an npc waveattack
    int Core_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, bool bForceArmy, Class cSpawnerClass, float locX, float locZ, string strCampGrouping, float offsetX, float offsetZ, bool bRotate, string strReqQuestVar, int MaintainCount, List<Constraint> factoryConstraints, float minFactoryDistance, float maxFactoryDistance, float nLoopDelay, int nPredefinedArmyID) {
        float spawnXMeters = 0f;
        float spawnZMeters = 0f;

        string strCampObjectTypeName = "UtilsCA_CAMPL_";
        string strAutoRefill = "true";
        string strSpawnLoc = null;

        int nMoveTriggerID = -1;
        int nSpawnTriggerID = -1;
        int nLoopTriggerID = -1;
        int nSpawnerLocArmyID = -1;
        int nTargetArmy = nPredefinedArmyID;
        if (nTargetArmy == -1) {
            nTargetArmy = CreateArmy(playerID, (strCampObjectTypeName + m_CurrentCampIndex) + "_ARMY_DEPLOY");
        }

        // With no factory unit, no object or spawner army is made, so the spawn trigger gets no
        // distance condition.
        if (!string.IsNullOrEmpty(strFactoryUnit)) {
            ObjectDef spawner = new ObjectDef(strCampObjectTypeName + m_CurrentCampIndex + "_FACTORY");
            spawner.AddItem(strFactoryUnit);
            // The min and max distance and any constraints from the caller limit where PlaceAtLoc
            // may put the factory around locX, locZ.
            spawner.SetMinDistance(minFactoryDistance);
            spawner.SetMaxDistance(maxFactoryDistance);
            spawner.AddToClass(cSpawnerClass);

            if (factoryConstraints != null) {
                foreach (Constraint constraint in factoryConstraints) {
                    spawner.AddConstraint(constraint);
                }
            }

            spawner.PlaceAtLoc(playerID, locX, locZ);
            GetUnitPosition(spawner.GetUnitPlacedOfPlayer(playerID), out spawnXMeters, out spawnZMeters);

            strSpawnLoc = GetTriggerLocationString(spawnXMeters, spawnZMeters);

            nSpawnerLocArmyID = CreateArmy(playerID, (strCampObjectTypeName + m_CurrentCampIndex) + "_ARMY_SPAWN");
            AddUnitsToArmy(playerID, nSpawnerLocArmyID, spawner.mID);
        } else {
            // Here locX and locZ are treated as map fractions and converted to meters, while in
            // the factory branch they are passed straight to PlaceAtLoc.
            spawnXMeters = XFractionToMeters(locX);
            spawnZMeters = ZFractionToMeters(locZ);

            strSpawnLoc = GetTriggerLocationString(spawnXMeters, spawnZMeters);
        }

        if (!string.IsNullOrEmpty(strCampGrouping)) {
            UtilsAH_AddGrouping(playerID, strCampGrouping, spawnXMeters + offsetX, spawnZMeters + offsetZ, strCampObjectTypeName, m_CurrentCampIndex, bRotate);
        }

        if (!string.IsNullOrEmpty(strTargetLoc)) {
            if (bForceArmy) {
                nLoopTriggerID = CreateTrigger(strCampObjectTypeName + m_CurrentCampIndex + "_TRIGGER_LOOP", false, false, true);
                TriggerCondition_Timer(nLoopDelay);
                TriggerEffect_ArmyMove(playerID, nTargetArmy, strTargetLoc, "true");
            }

            nMoveTriggerID = CreateTrigger((strCampObjectTypeName + m_CurrentCampIndex) + "_TRIGGER_MOVE", false, false);
            TriggerEffect_ArmyMove(playerID, nTargetArmy, strTargetLoc, "true", nLoopTriggerID);
        }

        nSpawnTriggerID = CreateTrigger((strCampObjectTypeName + m_CurrentCampIndex) + "_TRIGGER_SPAWN", true, false, true);
        // Spawn intervals of 5 or less get priority 4; an interval of 5 qualifies and an interval
        // of 6 does not.
        if (nSpawnInterval <= 5f) {
            SetTriggerPriority(4);
        }

        TriggerCondition_Timer(nSpawnInterval);
        if (nSpawnerLocArmyID > -1) {
            TriggerCondition_ArmyDistanceToPoint(playerID, nSpawnerLocArmyID, strSpawnLoc, "<", 10f);
        }

        if (MaintainCount > 0) {
            TriggerCondition_PlayerUnitCount(playerID, strDeployUnit, "<", MaintainCount);
        }

        if (!string.IsNullOrEmpty(strReqQuestVar)) {
            TriggerCondition_QuestVarCheck(strReqQuestVar, "==", 0);
        }

        TriggerCondition_PlayerPopulation(playerID, "<", m_MaxPopAllowed);
        TriggerCondition_QuestVarCheck("ATTACK_COMPLETE", "==", 0);
        TriggerEffect_ArmyDeploy(playerID, nTargetArmy, strDeployUnit, strSpawnLoc, 1, strAutoRefill);

        if (nMoveTriggerID > -1) {
            TriggerEffect_FireEvent(nMoveTriggerID);
        }

        if (nStartDelay > 0f) {
            SetTriggerActive(false);
            CreateTrigger((strCampObjectTypeName + m_CurrentCampIndex) + "_TRIGGER_START", true, false);
            TriggerCondition_Timer(nStartDelay);
            TriggerEffect_FireEvent(nSpawnTriggerID);
        }

        m_CurrentCampIndex++;
        return nSpawnTriggerID;
    }

    public override void Main () {

        // UtilsGT_PreInit runs before the early return, so it runs even when no scenario file is
        // set.
        UtilsGT_PreInit();

        SetStatusText("", 0.01f);

        // Without a scenarioFile variable, loading ends with only a failure status and nothing is
        // set up.
        string mapFile = VariableGet("scenarioFile", "");
        if (string.IsNullOrEmpty(mapFile)) {
            SetStatusText("Failed to load. Invalid scenarioFile.", 1f);
            return;
        }

        // Replacements are registered before the terrain and the scenario are loaded.
        PreInitSetup();

        GetTerrain(m_DefaultTerrain);

        InitializeFromScenario(mapFile);

        SetSkipBeautify(true);

        // constrain any quest target space items to this so they don't end up on top of one another.
        Class questTargetConstraintClass = new Class("questTargets");
        Constraint questTargetConstraint = new ClassDistanceConstraint("quest target constraint", questTargetConstraintClass, 30f); // don't use the constraint variable

        // The same class is passed to both PlaceExternalObjects and PostInitSetup, together with
        // the set returned here.
        ExternalObjectSet externalObjectSet = PlaceExternalObjects(questTargetConstraintClass);

        UtilsGT_Init();

        FinishMapVisuals();

        PostInitSetup(questTargetConstraintClass, externalObjectSet);

        SetStatusText("Done.", 1f);
    }

    // 000   000   0000000   000   000  00000000  
    // 000 0 000  000   000  000   000  000       
    // 000000000  000000000   000 000   0000000   
    // 000   000  000   000     000     000       
    // 00     00  000   000      0      00000000  

    List<List<UnitDataSet>> SetUpWaveAttacks(int playerID) {
        // Each inner list is one wave of unit-type and count pairs, in order; both civ branches
        // build six waves.
        List<List<UnitDataSet>> list = new List<List<UnitDataSet>>();
        // Only a civ that matches 0 gets the first roster, and any other civ gets the second; the
        // third wave for civ 0 has 7 + 5 = 12 units.
        if (UtilsCH_IsCivMatching(playerID, 0)) {
            List<UnitDataSet> ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Gr_Inf_Clubman", 7));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Npc_Myc_Bowman", 5));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Gr_Inf_Clubman", 7));
            ds.Add(new UnitDataSet("Npc_Myc_Bowman", 5));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Gr_Inf_Pezhetairoi_C", 8));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Gr_Inf_Somatophylaz_C", 5));
            ds.Add(new UnitDataSet("Gr_Inf_Clubman", 5));
            ds.Add(new UnitDataSet("Npc_Myc_Bowman", 3));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Gr_Inf_Somatophylaz_C", 6));
            ds.Add(new UnitDataSet("Gr_Inf_Pezhetairoi_C", 5));
            ds.Add(new UnitDataSet("Npc_Myc_Bowman", 6));
            list.Add(ds);
        } else {
            List<UnitDataSet> ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Npc_Badari_Spearman", 7));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Eg_Arc_NomadArc_C", 6));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Npc_Badari_Spearman", 7));
            ds.Add(new UnitDataSet("Eg_Arc_NomadArc_C", 5));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Eg_Inf_NomadInf_C", 10));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Eg_Cav_NomadCav_C", 5));
            ds.Add(new UnitDataSet("Npc_Badari_Spearman", 5));
            ds.Add(new UnitDataSet("Eg_Arc_NomadArc_C", 3));
            list.Add(ds);

            ds = new List<UnitDataSet>();
            ds.Add(new UnitDataSet("Eg_Cav_NomadCav_C", 6));
            ds.Add(new UnitDataSet("Eg_Inf_NomadInf_C", 5));
            ds.Add(new UnitDataSet("Eg_Arc_NomadArc_C", 6));
            list.Add(ds);
        }

        return list;
    }

    //  0000000   00000000  000000000  000   000  00000000   
    // 000        000          000     000   000  000   000  
    // 0000000    0000000      000     000   000  00000000   
    //      000   000          000     000   000  000        
    // 0000000    00000000     000      0000000   000        

    // do whatever setup you need to do before initializing terrain, etc
    void PreInitSetup() {

        // The prefix is built from the HumanAlliance variable, which defaults to 1, so the default
        // gives "A01_".
        string structPrefix = string.Format("A0{0}_", VariableGet("HumanAlliance", 1));
        // Player 1's civ supplies the tower prefix, while the walls and storehouse use the
        // alliance prefix.
        string humanPrefix = Core_GetCivPrefix(GetPlayerCiv(1));

        AddObjectReplacement("Ce_Bldg_LookoutTower", humanPrefix + "Bldg_LookoutTower");
        
        AddObjectReplacement("Ce_WallStraight2", structPrefix + "WallStraight2");
        AddObjectReplacement("Ce_WallStraight5", structPrefix + "WallStraight5");
        AddObjectReplacement("Ce_WallConnector", structPrefix + "WallConnector");

        AddObjectReplacement("Gr_Cap_StoreHouse", structPrefix + "Bldg_WonderFoundation");

        // Player 2's civ supplies the prefix for the NPC buildings and walls.
        string npcPrefix = Core_GetCivPrefix(GetPlayerCiv(2));
        AddObjectReplacement("Pe_Bldg_LookoutTower", npcPrefix + "Bldg_LookoutTower");
        AddObjectReplacement("Pe_Bldg_House", npcPrefix + "Bldg_House");
        AddObjectReplacement("Pe_Bldg_StoreHouse", npcPrefix + "Bldg_StoreHouse");
        AddObjectReplacement("Pe_Bldg_GuardTower", npcPrefix + "Bldg_GuardTower"); 

        // When player 2's civ matches 0, the walls map to names with no prefix.
        if (UtilsCH_IsCivMatching(2, 0)) {
            AddObjectReplacement("Pe_WallStraight2", "WallStraight2");
            AddObjectReplacement("Pe_WallStraight5", "WallStraight5");
            AddObjectReplacement("Pe_WallConnector", "WallConnector");
        }
        else {
            AddObjectReplacement("Pe_WallStraight2", npcPrefix + "WallStraight2");
            AddObjectReplacement("Pe_WallStraight5", npcPrefix + "WallStraight5");
            AddObjectReplacement("Pe_WallConnector", npcPrefix + "WallConnector");
        }

        // *** NPC / Native
        string npcAlliancePrefix = string.Format("A0{0}_", VariableGet("AIAlliance", 2));

        // With the default AIAlliance of 2 the prefix is "A02_", so this name maps to itself.
        AddObjectReplacement("A02_Bldg_WonderFoundation", npcAlliancePrefix + "Bldg_WonderFoundation");
        AddObjectReplacement("Pe_Civ_Villager", npcAlliancePrefix + "Civ_Villager");
        // *** Gaia
        string vilPrefix = string.Format("A0{0}_", VariableGet("VillageAlliance", 3));
        // The VillageAlliance variable defaults to 3, which gives "A03_Civ_Villager".
        AddObjectReplacement("Gr_Civ_Villager", vilPrefix + "Civ_Villager");
    }

    /// <summary>
    /// The body is empty, so its call in Main adds nothing between UtilsGT_Init and PostInitSetup.
    /// </summary>
    void FinishMapVisuals() {}
}
