/*
 * Collects first names for each team number while the menu rows are edited. ConfirmRace then
 * flattens them into the static Crews map, which Results reads by colour number. Instance points
 * to the last awoken TeamsManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TeamsManager : MonoBehaviour
{
    public static TeamsManager Instance;
    //Each confirmed team's crew, kept for the game scene
    public static Dictionary<int, string> Crews = new Dictionary<int, string>();

    //The rowers' first names of each team that holds at least one, by custom order
    public Dictionary<int, SortedList<int, string>> Teams { get; } = new Dictionary<int, SortedList<int, string>>();

    private void Awake()
    {
        Instance = this;
    }

    public void AddName(int team, string firstName, int customOrder)
    {
        if (!Teams.ContainsKey(team))
        {
            Teams[team] = new SortedList<int, string>();
        }
        // The same customOrder in a team replaces the earlier name.
        Teams[team][customOrder] = firstName;
    }

    public void RemoveName(string firstName, int customOrder)
    {
        // The keys are copied first, because removing an empty team while iterating Keys would
        // throw.
        foreach (int team in Teams.Keys.ToList())
        {
            // A name is removed only where both its order and its text match, in every team that
            // holds it.
            if (Teams[team].TryGetValue(customOrder, out string name) && name == firstName)
            {
                Teams[team].Remove(customOrder);
                if (Teams[team].Count == 0)
                {
                    Teams.Remove(team);
                }
            }
        }
    }

    public void Clear()
    {
        Teams.Clear();
    }

    public void ConfirmRace()
    {
        // For team 2 holding {1: "A", 3: "B"}, Crews[2] becomes "A, B". Crews is replaced, not
        // merged, and a team with no names is absent.
        Crews = Teams.ToDictionary(team => team.Key, team => string.Join(", ", team.Value.Values));
    }
}
