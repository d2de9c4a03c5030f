public partial class RMScript : RandomMap {

    // Trigger helpers: each adds one condition or effect, with its named parameters, to the
    // current trigger.

    void TriggerCondition_Timer(float nSeconds) {
        // The condition goes onto the trigger made current by the last CreateTrigger or
        // SwitchToTrigger, and the Set calls below fill only the newest condition, so no other
        // condition may be added between them.
        AddTriggerCondition("Timer");
        // The float is stored as invariant-culture text, so 6f becomes "6" and 2.5f becomes "2.5"
        // on any locale.
        SetTriggerConditionParam("Seconds", nSeconds);
    }

    void TriggerCondition_QuestVarCheck(string strVar, string strOp, int nValue) {
        AddTriggerCondition("QuestVarCheck");
        SetTriggerConditionParam("QuestVar", strVar);
        // The operator is passed on as text such as "<" or ">="; nothing here checks it.
        SetTriggerConditionParam("Op", strOp);
        // The value is compared with the quest var's current value, e.g. "secondarySuccess" "<" 1
        // holds until something sets the var to 1.
        SetTriggerConditionParam("Value", nValue);
    }

    void TriggerCondition_PlayerUnitCount(int playerID, string strUnit, string strOp, int nCount) {
        AddTriggerCondition("PlayerUnitCount");
        SetTriggerConditionParam("Player", playerID);
        SetTriggerConditionParam("Unit", strUnit);
        SetTriggerConditionParam("Op", strOp);
        // The count is compared with the operator, so "<" with 8 holds only while the player has
        // seven or fewer of the unit.
        SetTriggerConditionParam("Count", nCount);
    }

    void TriggerCondition_PlayerUnitCountCoop(int playerID, int coopPlayerID, string strUnit, string strOp, int nCount) {
        AddTriggerCondition("PlayerUnitCountCoop");
        SetTriggerConditionParam("Player", playerID);
        // The coop player is stored as a separate parameter right after Player; readers look
        // parameters up by name, so their order only affects printing.
        SetTriggerConditionParam("CoopPlayer", coopPlayerID);
        SetTriggerConditionParam("Unit", strUnit);
        SetTriggerConditionParam("Op", strOp);
        SetTriggerConditionParam("Count", nCount);
    }

    void TriggerCondition_PlayerPopulation(int playerID, string strOp, int nCount) {
        AddTriggerCondition("PlayerPopulation");
        SetTriggerConditionParam("Player", playerID);
        SetTriggerConditionParam("Op", strOp);
        SetTriggerConditionParam("Count", nCount);
    }

    void TriggerCondition_ArmyDistanceToPoint(int playerID, int nArmyID, string strLoc, string strOp, float nDistance) {
        AddTriggerCondition("ArmyDistanceToPoint");
        SetTriggerConditionParam("Player", playerID);
        // The army ID is the list index that CreateArmy returned for this player.
        SetTriggerConditionParam("Army", nArmyID);
        SetTriggerConditionParam("Location", strLoc);
        SetTriggerConditionParam("Op", strOp);
        SetTriggerConditionParam("Distance", nDistance);
    }

    void TriggerEffect_AIFunc(int playerID, string strFunc, int nArg) {
        AddTriggerEffect("AIFunc");
        SetTriggerEffectParam("Player", playerID);
        // Readers find an AI call by its Func text and take its Arg, so a call that needs several
        // numbers is sent as several AIFunc effects.
        SetTriggerEffectParam("Func", strFunc);
        SetTriggerEffectParam("Arg", nArg);
    }

    void TriggerEffect_ModifyProtounit(int playerID, string strUnit, ModifyProtoUnitFields field, float nDelta) {
        AddTriggerEffect("ModifyProtounit");
        SetTriggerEffectParam("Player", playerID);
        SetTriggerEffectParam("Unit", strUnit);
        // The enum is stored by its name, e.g. ModifyProtoUnitFields.Hitpoints becomes
        // "Hitpoints".
        SetTriggerEffectParam("Field", field);
        // The delta goes out in invariant text, e.g. 0.27f becomes "0.27".
        SetTriggerEffectParam("Delta", nDelta);
    }

    void TriggerEffect_UnforbidAndEnableUnit(int playerID, string strUnit) {
        AddTriggerEffect("UnforbidAndEnableUnit");
        SetTriggerEffectParam("Player", playerID);
        SetTriggerEffectParam("Unit", strUnit);
    }

    void TriggerEffect_QuestVarSet(string strVar, int nValue) {
        AddTriggerEffect("QuestVarSet");
        SetTriggerEffectParam("QuestVar", strVar);
        SetTriggerEffectParam("Value", nValue);
    }

    void TriggerEffect_ArmyDeploy(int playerID, int nArmyID, string strUnit, string strLoc, int nCount, string strAutoRefill) {
        AddTriggerEffect("ArmyDeploy");
        SetTriggerEffectParam("Player", playerID);
        SetTriggerEffectParam("Army", nArmyID);
        SetTriggerEffectParam("Unit", strUnit);
        SetTriggerEffectParam("Location", strLoc);
        // Count is the number of units deployed by this one effect; callers fold any per-player
        // extra into it before the call.
        SetTriggerEffectParam("Count", nCount);
        // AutoRefill is passed as text, e.g. "true", not as a bool.
        SetTriggerEffectParam("AutoRefill", strAutoRefill);
    }

    // With a loop trigger ID other than -1 the move also fires that trigger, so the army keeps
    // being re-sent.
    void TriggerEffect_ArmyMove(int playerID, int nArmyID, string strLoc, string strRun, int nLoopTriggerID = -1) {
        AddTriggerEffect("ArmyMove");
        SetTriggerEffectParam("Player", playerID);
        SetTriggerEffectParam("Army", nArmyID);
        SetTriggerEffectParam("Location", strLoc);
        SetTriggerEffectParam("Run", strRun);
        // The FireEvent is added as a second effect after ArmyMove on the same trigger; with the
        // default -1 the trigger gets only the move.
        if (nLoopTriggerID != -1) {
            TriggerEffect_FireEvent(nLoopTriggerID);
        }
    }

    void TriggerEffect_ArmyBuildBuilding(int playerID, int nArmyID, string strBuilding, string strLoc) {
        AddTriggerEffect("ArmyBuildBuilding");
        SetTriggerEffectParam("Player", playerID);
        SetTriggerEffectParam("Army", nArmyID);
        SetTriggerEffectParam("Building", strBuilding);
        SetTriggerEffectParam("Location", strLoc);
    }

    void TriggerEffect_FireEvent(int nTriggerID) {
        AddTriggerEffect("FireEvent");
        // The ID is the trigger's index in the trigger list as CreateTrigger returned it, stored
        // as text; readers parse it back to find the fired trigger.
        SetTriggerEffectParam("Trigger", nTriggerID);
    }

    void TriggerEffect_PlayerSetAge(int playerID, int nAge) {
        AddTriggerEffect("PlayerSetAge");
        SetTriggerEffectParam("Player", playerID);
        // The age is a plain number, e.g. 1 for AgeType.Archaic, so enum values need a cast to int
        // before the call.
        SetTriggerEffectParam("Age", nAge);
    }

    void TriggerEffect_SetTechStatus(int playerID, int nTech, int nStatus) {
        AddTriggerEffect("SetTechStatus");
        SetTriggerEffectParam("Player", playerID);
        SetTriggerEffectParam("Tech", nTech);
        // Status is an int, so a value such as UnitTechStatus.Active (2) must be cast before it is
        // passed.
        SetTriggerEffectParam("Status", nStatus);
    }

    void TriggerEffect_QuestObjectiveComplete(int nQuestID, string strObjective) {
        AddTriggerEffect("QuestObjectiveComplete");
        // The quest ID goes first and the objective second, so a reader listing parameter values
        // in order gets e.g. "7" then "DEFEAT".
        SetTriggerEffectParam("Quest", nQuestID);
        SetTriggerEffectParam("Objective", strObjective);
    }

    void TriggerEffect_QuestObjectiveFail(int nQuestID, string strObjective) {
        AddTriggerEffect("QuestObjectiveFail");
        SetTriggerEffectParam("Quest", nQuestID);
        SetTriggerEffectParam("Objective", strObjective);
    }

    void TriggerEffect_UnitCreate(int playerID, string strUnit, string strLoc) {
        AddTriggerEffect("UnitCreate");
        SetTriggerEffectParam("Player", playerID);
        SetTriggerEffectParam("Unit", strUnit);
        // The location is a "x,0,z" meter string, as GetTriggerLocationString builds it.
        SetTriggerEffectParam("Location", strLoc);
    }

    void TriggerEffect_ShowProtip(string strTip) {
        AddTriggerEffect("ShowProtip");
        SetTriggerEffectParam("Tip", strTip);
    }

    void TriggerEffect_FlareMinimap(int playerID, float nSeconds, string strLoc, string strSound) {
        AddTriggerEffect("FlareMinimap");
        SetTriggerEffectParam("Player", playerID);
        SetTriggerEffectParam("Seconds", nSeconds);
        SetTriggerEffectParam("Location", strLoc);
        SetTriggerEffectParam("Sound", strSound);
    }

    void TriggerEffect_ForbidAllUnits(int playerID) {
        AddTriggerEffect("ForbidAllUnits");
        SetTriggerEffectParam("Player", playerID);
    }

    void TriggerEffect_SetTechLevel(int playerID, string strCategory, int nLevel, int nAge) {
        AddTriggerEffect("SetTechLevel");
        SetTriggerEffectParam("Player", playerID);
        // UtilsCH_UpgradeTech calls this twice per trigger, with "TOW" and then "WAL", both at the
        // same level source and age.
        SetTriggerEffectParam("Category", strCategory);
        SetTriggerEffectParam("Level", nLevel);
        SetTriggerEffectParam("Age", nAge);
    }
}
