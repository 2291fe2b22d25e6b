/// <summary>
/// Holds a single shared static int, earnedXP, reachable from anywhere.
/// </summary>
public static class Param8
{
	public static int earnedXP;
}
