/*
 * Orders rows stably by one column: (int)column indexes an array of the row's values, so 9 picks
 * Time, and ties keep their order.
 */
using System.Collections.Generic;
using System.Linq;

public static class InputResultExtensions
{
    public static List<InputResult> Sort(this InputResult[] results, Column column)
    {
        //The keys in Column's order
        return results.OrderBy(result => new object[] { result.CustomOrder, result.Data.FirstName, result.Data.LastName, result.Data.Gender, result.Data.Birthyear,
            result.Data.School, result.Data.Class, result.Data.Club, result.Data.Distance, result.Data.Time, result.Data.Team }[(int)column]).ToList();
    }
}
