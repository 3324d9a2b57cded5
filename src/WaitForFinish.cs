/// <summary>
/// Three states declared in the order Waiting, Received, Done, so valued 0, 1 and 2.
/// </summary>
public enum WaitForFinish
{
    Waiting,
    Received,
    Done
}
