/// <summary>
/// Holds a single integer version constant, set to 8.
/// </summary>
public static class Versions
{
    public const int Current = 8;
}
