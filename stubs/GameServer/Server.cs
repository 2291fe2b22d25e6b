// Stand-in for the game's own server (server time and remote settings): answers this machine's clock
// and, for every setting, the default value the game asks with. No network.
using System;

namespace GameServer
{
	public static class Server
	{
		public static DateTime Now() => DateTime.Now;
		public static string Setting(string key, string defaultValue) => defaultValue;
	}
}
