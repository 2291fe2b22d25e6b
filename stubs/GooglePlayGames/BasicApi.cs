// Stand-in for the Google Play Games plugin's configuration (GooglePlayGames.BasicApi).
namespace GooglePlayGames.BasicApi;

public enum DataSource { ReadCacheOrNetwork = 1 }

public struct PlayGamesClientConfiguration
{
	public class Builder
	{
		public Builder EnableSavedGames() => this;
		public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
	}
}
