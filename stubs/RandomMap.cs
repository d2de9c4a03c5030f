// Stand-in for the game's map engine, which loads the map script and calls Main(). It records what
// the script asks for (status, scenario, terrain, replacements, placed units, armies, triggers) so
// that a host or a test can read it, and decides nothing that the game would decide.
using System;
using System.Collections.Generic;
using System.Globalization;

public abstract class RandomMap {
    // One side of the square map in meters.
    public const float MapSizeMeters = 600f;

    // Map variables; the host fills them and a new RandomMap leaves them as they are.
    public static readonly Dictionary<string, string> Variables = new Dictionary<string, string>();

    public static string StatusText;
    public static string Scenario;
    public static string Terrain;
    public static bool SkipBeautify;
    public static Class ExternalObjectClass;
    public static readonly List<Replacement> Replacements = new List<Replacement>();
    public static readonly List<PlacedUnit> PlacedUnits = new List<PlacedUnit>();
    public static readonly List<Army> Armies = new List<Army>();
    public static readonly List<Trigger> Triggers = new List<Trigger>();

    internal static int s_ObjectDefCount;
    static Trigger s_CurrentTrigger;
    static readonly Random s_Random = new Random();

    protected RandomMap() {
        StatusText = Scenario = Terrain = null;
        SkipBeautify = false;
        ExternalObjectClass = null;
        Replacements.Clear();
        PlacedUnits.Clear();
        Armies.Clear();
        Triggers.Clear();
        s_ObjectDefCount = 0;
        s_CurrentTrigger = null;
    }

    public abstract void Main();

    public static T VariableGet<T>(string name, T defaultValue) {
        string value;
        if (!Variables.TryGetValue(name, out value)) {
            return defaultValue;
        }
        try {
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        } catch (Exception e) when (e is FormatException || e is OverflowException) {
            return defaultValue;
        }
    }

    public static bool IsPlayerHuman(int player) {
        return VariableGet("Player" + player + "Human", player == 1 ? 1 : 0) != 0;
    }

    public static int GetPlayerCiv(int player) {
        return VariableGet("Player" + player + "Civ", 0);
    }

    // max is included.
    public static int RandInt(int min, int max) {
        return s_Random.Next(min, max + 1);
    }

    public static float XMetersToFraction(float meters) { return meters / MapSizeMeters; }
    public static float ZMetersToFraction(float meters) { return meters / MapSizeMeters; }
    public static float XFractionToMeters(float fraction) { return fraction * MapSizeMeters; }
    public static float ZFractionToMeters(float fraction) { return fraction * MapSizeMeters; }

    public static string GetTriggerLocationString(float x, float z) {
        return string.Format(CultureInfo.InvariantCulture, "{0:0.##},0,{1:0.##}", x, z);
    }

    public static int CreateTrigger(string name, bool active = true, bool runImmediately = false, bool loop = false) {
        s_CurrentTrigger = new Trigger { Name = name, Active = active, RunImmediately = runImmediately, Loop = loop };
        s_CurrentTrigger.Conditions.Add(new TriggerItem("Always"));
        Triggers.Add(s_CurrentTrigger);
        return Triggers.Count - 1;
    }

    public static void SwitchToTrigger(int triggerID) { s_CurrentTrigger = Triggers[triggerID]; }
    public static void SetTriggerRunImmediately(bool value) { s_CurrentTrigger.RunImmediately = value; }
    public static void SetTriggerOr(bool value) { s_CurrentTrigger.Or = value; }
    public static void SetTriggerActive(bool value) { s_CurrentTrigger.Active = value; }
    public static void SetTriggerPriority(int priority) { s_CurrentTrigger.Priority = priority; }

    public static void RemoveTriggerCondition(string name) {
        s_CurrentTrigger.Conditions.RemoveAll(c => c.Name == name);
    }

    public static void AddTriggerCondition(string name) { s_CurrentTrigger.Conditions.Add(new TriggerItem(name)); }
    public static void AddTriggerEffect(string name) { s_CurrentTrigger.Effects.Add(new TriggerItem(name)); }

    public static void SetTriggerConditionParam(string name, object value) {
        s_CurrentTrigger.Conditions[s_CurrentTrigger.Conditions.Count - 1].Set(name, value);
    }

    public static void SetTriggerEffectParam(string name, object value) {
        s_CurrentTrigger.Effects[s_CurrentTrigger.Effects.Count - 1].Set(name, value);
    }

    public static int CreateArmy(int player, string name) {
        Armies.Add(new Army(player, name, new List<int>()));
        return Armies.Count - 1;
    }

    public static void AddUnitsToArmy(int player, int armyID, int objectDefID) {
        Armies[armyID].Units.Add(objectDefID);
    }

    public static void GetUnitPosition(int unitID, out float x, out float z) {
        x = PlacedUnits[unitID].X;
        z = PlacedUnits[unitID].Z;
    }

    public static void SetStatusText(string text, float progress) { StatusText = text; }

    public static void AddObjectReplacement(string from, string to) { Replacements.Add(new Replacement(from, to)); }

    public static TerrainData GetTerrain(string name) {
        Terrain = name;
        return new TerrainData();
    }

    public static void InitializeFromScenario(string scenario) { Scenario = scenario; }
    public static void SetSkipBeautify(bool skip) { SkipBeautify = skip; }

    public static ExternalObjectSet PlaceExternalObjects(Class constraintClass) {
        ExternalObjectClass = constraintClass;
        return new ExternalObjectSet();
    }
}

public record Replacement(string From, string To);
public record PlacedUnit(int Id, int Player, string Unit, float X, float Z);
public record Army(int Player, string Name, List<int> Units);

public class Trigger {
    public string Name;
    public bool Active, RunImmediately, Loop, Or;
    public int Priority;
    public readonly List<TriggerItem> Conditions = new List<TriggerItem>();
    public readonly List<TriggerItem> Effects = new List<TriggerItem>();
}

// A condition or an effect, with its named parameters in the order they were set.
public class TriggerItem {
    public readonly string Name;
    public readonly List<KeyValuePair<string, string>> Params = new List<KeyValuePair<string, string>>();

    public TriggerItem(string name) { Name = name; }

    internal void Set(string name, object value) {
        Params.Add(new KeyValuePair<string, string>(name, Convert.ToString(value, CultureInfo.InvariantCulture)));
    }
}

public class ObjectDef {
    public int mID;
    public readonly string Name;
    public readonly List<Class> Classes = new List<Class>();
    public readonly List<Constraint> Constraints = new List<Constraint>();
    readonly List<KeyValuePair<string, int>> m_Items = new List<KeyValuePair<string, int>>();
    readonly List<PlacedUnit> m_Placed = new List<PlacedUnit>();
    float m_MinDistance;
    float m_MaxDistance;

    public ObjectDef(string name) {
        Name = name;
        mID = RandomMap.s_ObjectDefCount++;
    }

    public void AddItem(string unit) { AddItem(unit, 1, 0f); }
    public void AddItem(string unit, int count, float clusterDistance) { m_Items.Add(new KeyValuePair<string, int>(unit, count)); }
    public void AddToClass(Class cls) { Classes.Add(cls); }
    public void AddConstraint(Constraint constraint) { Constraints.Add(constraint); }
    public void SetMinDistance(float meters) { m_MinDistance = meters; }
    public void SetMaxDistance(float meters) { m_MaxDistance = meters; }

    // Lands in the middle of the min/max ring, on the +X side of the point.
    public void PlaceAtLoc(int player, float xFraction, float zFraction, int count = 1) {
        Place(player, RandomMap.XFractionToMeters(xFraction) + (m_MinDistance + m_MaxDistance) / 2f, RandomMap.ZFractionToMeters(zFraction), count);
    }

    // An Area holds no shape here, so the units go to the map's middle.
    public void PlaceInArea(int player, Area area, int count) {
        Place(player, RandomMap.MapSizeMeters / 2f, RandomMap.MapSizeMeters / 2f, count);
    }

    public int GetUnitPlacedOfPlayer(int player) {
        PlacedUnit unit = m_Placed.Find(u => u.Player == player);
        return unit == null ? -1 : unit.Id;
    }

    void Place(int player, float x, float z, int count) {
        for (int i = 0; i < count; i++) {
            foreach (KeyValuePair<string, int> item in m_Items) {
                for (int n = 0; n < item.Value; n++) {
                    PlacedUnit unit = new PlacedUnit(RandomMap.PlacedUnits.Count, player, item.Key, x, z);
                    RandomMap.PlacedUnits.Add(unit);
                    m_Placed.Add(unit);
                }
            }
        }
    }
}

public class Class {
    public readonly string Name;
    public Class(string name) { Name = name; }
}

public class Constraint {
    public readonly string Name;
    protected Constraint(string name) { Name = name; }
}

public class ClassDistanceConstraint : Constraint {
    public ClassDistanceConstraint(string name, Class cls, float distance) : base(name) {}
}

public class EdgeDistanceConstraint : Constraint {
    public EdgeDistanceConstraint(string name, Area area, float distance) : base(name) {}
}

public class Area {}
public class ExternalObjectSet {}
public class TerrainData {}
public class AnimalCollective {}
public enum TerrainPickerRegionType {}

public enum AgeType { Archaic = 1, Champion = 3 }
public enum UnitTechStatus { Active = 2 }

public static class PrereqItemCategoryEnum {
    public enum StandardWallTechLevelTypes { DEFAULT, AUTOMATIC }
}

public enum ModifyProtoUnitFields {
    BuildPoints, CostGold, CostFood, TrainPoints, PopCapAddition, Hitpoints, Speed,
    RangedBonusVsShip, RangedBonusVsBuilding, RangedAttackPierce, HandAttackCrush,
    HandBonusVsAbstractVillager, RangedBonusVsAbstractVillager, HandAttack, RangedAttack
}
