/// <summary>
/// Holds a single shared static string, nextAction, reachable from anywhere.
/// </summary>
public static class Param3
{
	public static string nextAction;
}
