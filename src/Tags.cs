/// <summary>
/// Tag names kept as constants so code compares and assigns the same strings, as
/// BowlingBall.ResetBall does with Player; each must also exist in Unity's tag list, since
/// assigning an undefined tag throws.
/// </summary>
public static class Tags
{
    public const string Untagged = "Untagged";
    public const string Player = "Player";
    public const string Pin = "Pin";
    public const string LaneSide = "LaneSide";
    public const string PinKiller = "PinKiller";
    public const string Wall = "Wall";
    public const string MovingWall = "MovingWall";
    public const string RotatingWall = "RotatingWall";
    public const string PinPosition = "PinPosition";
    public const string DiamondPosition = "DiamondPosition";
    public const string StrikesValueText = "StrikesValueText";
}
