// Stand-in for the Google Play Games plugin's configuration (GooglePlayGames.BasicApi).
namespace GooglePlayGames.BasicApi;

public enum DataSource { ReadCacheOrNetwork = 1, ReadNetworkOnly = 2 }

public struct PlayGamesClientConfiguration
{
	public bool EnableSavedGames { get; private set; }

	public class Builder
	{
		bool savedGames;

		public Builder EnableSavedGames()
		{
			savedGames = true;
			return this;
		}

		public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration { EnableSavedGames = savedGames };
	}
}
