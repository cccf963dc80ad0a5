/// <summary>
/// Holds bundle identifier constants, where Current has the same value as Root.
/// </summary>
public static class Bundles
{
    public const string Root    = "com.telsafen.meldavel.root";
    public const string Current = "com.telsafen.meldavel.root";
}
