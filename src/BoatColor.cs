/// <summary>
/// Boat colours; None is 0, so Red to Black number 1–10.
/// </summary>
public enum BoatColor
{
    None,
    Red,
    Blue,
    Green,
    Yellow,
    Orange,
    Purple,
    Pink,
    Cyan,
    White,
    Black
}
