/// <summary>
/// Static minute, second and fraction fields, plus minute and second strings that start as "00".
/// </summary>
public static class TimeToStringData
{
    public static int minute;
    static public int second;
    static public int smallsecond;
    public static string mstring ="00";
    public static string sstring ="00";
}
