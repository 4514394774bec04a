/// <summary>
/// Static string names for sound in two groups: the first six label categories, the rest name
/// individual clips. The fields are public and not readonly, so any code can reassign them.
/// </summary>
public class Audios
{
    public static string BGMType = "BGMType";
    /// <summary>
    /// Holds the same text as ButtonClick, so the two compare equal as strings.
    /// </summary>
    public static string ButtonClickType = "ButtonClick";
    public static string ResultType = "ResultType";
    public static string GetBonusType = "GetType";
    public static string TimeType = "TimeType";
    public static string TurnType = "TurnType";

    public static string ButtonClick = "ButtonClick";
    public static string BuyCarClick = "BuyCarClick";
    public static string Failed = "Failed";
    public static string GetCoins = "GetCoins";
    public static string GetDiamond = "GetDiamond";
    public static string LeftTime1 = "LeftTime1";
    public static string LeftTime2 = "LeftTime2";
    public static string LeftTime3 = "LeftTime3";
    public static string Pass = "Pass";
    public static string Running = "Running";
    public static string Turn = "Turn";
    public static string Combine = "Combine";
}
