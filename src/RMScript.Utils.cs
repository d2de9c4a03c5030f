using System;
using System.Collections.Generic;

public partial class RMScript : RandomMap {

    //  0000000  000   000  
    // 000       000   000  
    // 000       000000000  
    // 000       000   000  
    //  0000000  000   000  

    // The prefix the scenario's unit names use for each civ.
    string Core_GetCivPrefix(int civ) {
        string[] prefixes = { "Gr_", "Eg_", "Ce_", "Pe_" };
        return prefixes[civ];
    }

    bool UtilsCH_IsCivMatching(int playerID, int civ) {
        return GetPlayerCiv(playerID) == civ;
    }

    string UtilsCH_GetPlayerCivUnitBySuffix(int playerID, string strSuffix) {
        return Core_GetCivPrefix(GetPlayerCiv(playerID)) + strSuffix;
    }

    string UtilsCH_GetScout(int playerID) {
        return UtilsCH_GetPlayerCivUnitBySuffix(playerID, "Cav_Scout");
    }

    // The cavalry of the civ's first stable: the scout below age 2, else the civ's horseman with
    // the letter of its rank (0 to 3). Civs split as in SetUpWaveAttacks.
    string UtilsCH_GetCivUnitBuiltBy_CAV01(int playerID, int nAge, int nRank) {
        if (nAge < 2) {
            return UtilsCH_GetScout(playerID);
        }

        string[] rankSuffixes = { "_C", "_U", "_R", "_E" };
        string strUnit = UtilsCH_IsCivMatching(playerID, 0) ? "Gr_Cav_Hetairoi" : "Eg_Cav_NomadCav";
        return strUnit + rankSuffixes[nRank];
    }

    void UtilsCH_ForbidAllUnits(int playerID) {
        CreateTrigger("UtilsCH_TRIGGER_FORBID_" + m_CurrentCHTriggerIndex, true, true);
        TriggerEffect_ForbidAllUnits(playerID);
        m_CurrentCHTriggerIndex++;
    }

    // Sets the tower and wall tech levels at the set's age, after nDelay seconds or at once.
    void UtilsCH_UpgradeTech(int playerID, TechLevelSet tls, float nDelay) {
        CreateTrigger("UtilsCH_TRIGGER_TECH_" + m_CurrentCHTriggerIndex);
        if (nDelay > 0f) {
            TriggerCondition_Timer(nDelay);
        } else {
            SetTriggerRunImmediately(true);
        }

        TriggerEffect_SetTechLevel(playerID, "TOW", tls.TOW_TechLevel, tls.PlayerAge);
        TriggerEffect_SetTechLevel(playerID, "WAL", tls.WAL_TechLevel, tls.PlayerAge);
        m_CurrentCHTriggerIndex++;
    }

    //  0000000   0000000   00     00  00000000   
    // 000       000   000  000   000  000   000  
    // 000       000000000  000000000  00000000   
    // 000       000   000  000 0 000  000        
    //  0000000  000   000  000   000  000        

    // The short form of Core_MakeCampAtLoc: no forced army, grouping, offsets, constraints or
    // ring, and the camp makes its own army.
    int UtilsCA_MakeCampAtLoc(int playerID, string strFactoryUnit, string strDeployUnit, float nStartDelay, float nSpawnInterval, string strTargetLoc, Class cSpawnerClass, float locX, float locZ, string strReqQuestVar, int MaintainCount) {
        return Core_MakeCampAtLoc(playerID, strFactoryUnit, strDeployUnit, nStartDelay, nSpawnInterval, strTargetLoc, false, cSpawnerClass, locX, locZ, "", 0f, 0f, false, strReqQuestVar, MaintainCount, null, 0f, 0f, 0f, -1);
    }

    // Places the grouping for the player at the given meters. bRotate asks the game to turn it.
    void UtilsAH_AddGrouping(int playerID, string strGrouping, float xMeters, float zMeters, string strPrefix, int nIndex, bool bRotate) {
        ObjectDef grouping = new ObjectDef(strPrefix + nIndex + "_GROUPING_" + m_CurrentGroupIndex);
        grouping.AddItem(strGrouping);
        grouping.AddToClass(playerGroupingClass);
        grouping.PlaceAtLoc(playerID, XMetersToFraction(xMeters), ZMetersToFraction(zMeters));
        m_CurrentGroupIndex++;
    }

    // Places the building for nBuildingPlayer and adds one looping trigger: every nInterval
    // seconds, while playerID has the hero and fewer than nMaxRecruits recruits, one recruit joins
    // the player's army at the building.
    void UtilsCT_CreateRecruitBuildingAndTriggers(string strName, int playerID, int nBuildingPlayer, string strHeroUnit, float locX, float locZ, string strBuildingUnit, string strRecruitUnit, float nInterval, int nMaxRecruits) {
        float buildingXMeters = 0f;
        float buildingZMeters = 0f;
        string strTypeName = strName + "_" + m_CurrentCTTriggerIndex;

        ObjectDef building = new ObjectDef(strTypeName + "_BUILDING");
        building.AddItem(strBuildingUnit);
        building.PlaceAtLoc(nBuildingPlayer, locX, locZ);
        GetUnitPosition(building.GetUnitPlacedOfPlayer(nBuildingPlayer), out buildingXMeters, out buildingZMeters);

        int nArmyID = CreateArmy(playerID, strTypeName + "_ARMY");

        CreateTrigger(strTypeName + "_TRIGGER_RECRUIT", true, false, true);
        TriggerCondition_Timer(nInterval);
        TriggerCondition_PlayerUnitCount(playerID, strHeroUnit, ">=", 1);
        TriggerCondition_PlayerUnitCount(playerID, strRecruitUnit, "<", nMaxRecruits);
        TriggerEffect_ArmyDeploy(playerID, nArmyID, strRecruitUnit, GetTriggerLocationString(buildingXMeters, buildingZMeters), 1, "true");

        m_CurrentCTTriggerIndex++;
    }

    // 000   000   0000000   000   000  00000000  
    // 000 0 000  000   000  000   000  000       
    // 000000000  000000000   000 000   0000000   
    // 000   000  000   000     000     000       
    // 00     00  000   000      0      00000000  

    // A wave of the AI (player 2): the spawn trigger deploys every entry at one spawn location and
    // fires the move trigger, which sends the wave to one target location. Returns the spawn
    // trigger.
    int UtilsWA_SpawnWave(float nStartDelay, int nTwoHumanExtra, List<UnitDataSet> units, int nMultiplier, float nMoveDelay, List<string> spawnLocs, List<string> targetLocs) {
        int playerID = 2;
        string strWaveObjectTypeName = "UtilsWA_WAVE_" + m_CurrentCampIndex;

        int nHumanCount = 0;
        for (int i = 1; i <= 8; i++) {
            if (IsPlayerHuman(i)) {
                nHumanCount++;
            }
        }

        int nArmyID = CreateArmy(playerID, strWaveObjectTypeName + "_ARMY");

        int nMoveTriggerID = CreateTrigger(strWaveObjectTypeName + "_TRIGGER_MOVE", false, false);
        if (nMoveDelay > 0f) {
            TriggerCondition_Timer(nMoveDelay);
        }
        TriggerEffect_ArmyMove(playerID, nArmyID, targetLocs[RandInt(0, targetLocs.Count - 1)], "true");

        int nSpawnTriggerID = CreateTrigger(strWaveObjectTypeName + "_TRIGGER_SPAWN");
        if (nStartDelay > 0f) {
            TriggerCondition_Timer(nStartDelay);
        }

        string strSpawnLoc = spawnLocs[RandInt(0, spawnLocs.Count - 1)];
        foreach (UnitDataSet unit in units) {
            int nCount = unit.Count * nMultiplier + (nHumanCount >= 2 ? nTwoHumanExtra : 0);
            TriggerEffect_ArmyDeploy(playerID, nArmyID, unit.UnitName, strSpawnLoc, nCount, "true");
        }
        TriggerEffect_FireEvent(nMoveTriggerID);

        m_CurrentCampIndex++;
        return nSpawnTriggerID;
    }

    // The indices 0 to nCount - 1 in a random order.
    List<int> GenerateRandomAttackIndexList(int nCount) {
        List<int> list = new List<int>();
        for (int i = 0; i < nCount; i++) {
            list.Add(i);
        }

        for (int i = nCount - 1; i > 0; i--) {
            int j = RandInt(0, i);
            int nSwap = list[i];
            list[i] = list[j];
            list[j] = nSwap;
        }

        return list;
    }

    //  0000000   000000000  
    // 000           000     
    // 000  0000     000     
    // 000   000     000     
    //  0000000      000     

    private int _gtPlayerTierValue = 0;

    // The player's level, kept between the starting and the max level, gives one tier per
    // _gtLevelsPerTier levels.
    void UtilsGT_PreInit() {
        int nLevel = VariableGet("PlayerLevel", _gtStartingPlayerLevel);
        nLevel = Math.Min(Math.Max(nLevel, _gtStartingPlayerLevel), _gtMaxPlayerLevel);
        _gtPlayerTierValue = (nLevel - _gtStartingPlayerLevel) / _gtLevelsPerTier;
    }

    // Sets the tier quest var and scales gaia's nuggets to the tier.
    void UtilsGT_Init() {
        CreateTrigger("UtilsGT_TRIGGER_" + _gtCurrentTrackingIndex, true, true);
        TriggerEffect_QuestVarSet(_gtPlayerTier, _gtPlayerTierValue);
        TriggerEffect_ModifyProtounit(0, "AbstractNugget", ModifyProtoUnitFields.Hitpoints, _gtNuggetHp[_gtPlayerTierValue]);
        TriggerEffect_ModifyProtounit(0, "AbstractNugget", ModifyProtoUnitFields.HandAttack, _gtNuggetMeleeDps[_gtPlayerTierValue]);
        TriggerEffect_ModifyProtounit(0, "AbstractNugget", ModifyProtoUnitFields.RangedAttack, _gtNuggetRangedDps[_gtPlayerTierValue]);
        _gtCurrentTrackingIndex++;
    }
}

class TechLevelSet {
    public int PlayerAge;
    public int TOW_TechLevel;
    public int WAL_TechLevel;
}

class UnitDataSet {
    public string UnitName;
    public int Count;

    public UnitDataSet(string strUnit, int nCount) {
        UnitName = strUnit;
        Count = nCount;
    }
}

public class Vector<T> {
    public T X;
    public T Z;
}
