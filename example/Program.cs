// The game's part: sets the map variables from name=value arguments, runs the map script and
// prints what it set up.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

static class Program {
    static void Main(string[] args) {
        foreach (string arg in args) {
            // The limit of 2 keeps any later '=' in the value, so "a=b=c" stores "b=c" under "a".
            string[] pair = arg.Split('=', 2);
            // An argument with no '=' still defines its name, with the empty string as its value.
            RandomMap.Variables[pair[0]] = pair.Length > 1 ? pair[1] : "";
        }

        // Variables must be filled before this line: the RandomMap constructor resets every
        // recorded list but leaves Variables, and Main reads them.
        new RMScript().Main();

        Console.WriteLine("status: " + RandomMap.StatusText);
        Console.WriteLine("scenario: " + RandomMap.Scenario + ", terrain: " + RandomMap.Terrain);
        foreach (Replacement r in RandomMap.Replacements) {
            Console.WriteLine("replace " + r.From + " -> " + r.To);
        }
        foreach (PlacedUnit u in RandomMap.PlacedUnits) {
            // The meters are printed as "x,0,z" with at most two decimals, e.g. 120 and 235.5 give
            // "120,0,235.5".
            Console.WriteLine("unit " + u.Id + ": player " + u.Player + " " + u.Unit + " at " + RandomMap.GetTriggerLocationString(u.X, u.Z));
        }
        for (int i = 0; i < RandomMap.Armies.Count; i++) {
            Army a = RandomMap.Armies[i];
            Console.WriteLine("army " + i + ": player " + a.Player + " " + a.Name + " [" + string.Join(",", a.Units) + "]");
        }
        for (int i = 0; i < RandomMap.Triggers.Count; i++) {
            Trigger t = RandomMap.Triggers[i];
            // A looping OR trigger made active with priority 4 prints as "active loop or priority
            // 4".
            string flags = (t.Active ? "active" : "inactive") + (t.RunImmediately ? " run-immediately" : "") + (t.Loop ? " loop" : "") + (t.Or ? " or" : "") + " priority " + t.Priority;
            Console.WriteLine("trigger " + i + " " + t.Name + ": " + flags);
            foreach (TriggerItem c in t.Conditions) {
                Console.WriteLine("  if " + Format(c));
            }
            foreach (TriggerItem e in t.Effects) {
                Console.WriteLine("  do " + Format(e));
            }
        }
    }

    static string Format(TriggerItem item) {
        // A timer condition prints as "Timer(Seconds=6)", with its parameters in the order they
        // were set.
        return item.Name + "(" + string.Join(", ", item.Params.Select(p => p.Key + "=" + p.Value)) + ")";
    }
}
