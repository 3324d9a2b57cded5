/// <summary>
/// In FilterRameEn5e, Distance keeps rows without a time, and Time keeps rows without a distance.
/// </summary>
public enum FilterMode
{
    Distance,
    Time
}
