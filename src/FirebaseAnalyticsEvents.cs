/// <summary>
/// Static holder for a token string; it stays empty until something assigns it.
/// </summary>
public static class FirebaseAnalyticsEvents
{
	public static string FirebaseToken = string.Empty;
}
