using System.Collections.Generic;

/// <summary>
/// The game's texts by key, in English.
/// </summary>
public static class Localization
{
	private static readonly Dictionary<string, string> English = new Dictionary<string, string>
	{
		{ "all_pickups_collected", "All pickups collected!" }
	};

	public static string Get(string key)
	{
		string text;
		return English.TryGetValue(key, out text) ? text : key;
	}
}
