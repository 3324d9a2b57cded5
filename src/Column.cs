/// <summary>
/// Column kinds, numbered from 0; Custom is the default value.
/// </summary>
public enum Column
{
    Custom,
    FirstName,
    LastName,
    Gender,
    BirthYear,
    School,
    Class,
    Club,
    Distance,
    Time,
    Team
}
