/// <summary>
/// Holds a single shared static int, earnedStars, reachable from anywhere.
/// </summary>
public static class Param9
{
	public static int earnedStars;
}
