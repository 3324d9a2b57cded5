/*
 * SortResults rewrites the list in place and numbers Rank from 1. GetResultByTeam returns the
 * first result with that colour, or null.
 */
using System.Collections.Generic;
using System.Linq;

public static class SortResultList
{
    public enum SortMode
    {
        Distance
    }

    //Longest first; boats that tie keep their order
    public static void SortResults(List<Results> results, SortMode mode)
    {
        List<Results> sorted = results.OrderByDescending(result => result.Distance).ToList();
        results.Clear();
        results.AddRange(sorted);
        for (int i = 0; i < results.Count; i++)
        {
            // Distances 300, 500, 300 give ranks 1 to 500, 2 to the first 300 and 3 to the second
            // 300; ties get different ranks.
            results[i].Rank = i + 1;
        }
    }

    public static Results GetResultByTeam(List<Results> results, BoatColor color)
    {
        return results.Find(result => result.Color == color);
    }
}
