/// <summary>
/// Three values numbered 0 to 2; X is the default.
/// </summary>
public enum Genre
{
    X,
    F,
    M
}
