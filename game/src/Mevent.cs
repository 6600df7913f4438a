/// <summary>
/// A game event, sent to every listener through MeventDispatcher.
/// </summary>
public class Mevent
{
	public enum MeventType
	{
		AllPickupsCollected,
		PickupZoneActivated,
		LevelComplete,
		PlayerKilled
	}

	public class LevelCompleteInfo
	{
		public string LevelName;
		/// <summary> The level time in seconds. </summary>
		public float Score;
		public int Stars;
		public int LevelIndex;
	}

	public MeventType Type;

	/// <summary> Set on LevelComplete events. </summary>
	public LevelCompleteInfo LevelComplete;
}
