/// <summary>
/// Race modes, numbered from 0; Relais is the default value.
/// </summary>
public enum CourseMode
{
    Relais,
    Distance,
    Temps
}
