/// <summary>
/// Splits seconds into whole minutes and leftover seconds, using integer division and remainder.
/// </summary>
public static class TimeFunctions {
	// 125 gives "2 mins 5 secs"
	public static string GetMinsAndSecsFromSecs (int seconds) {
		return (seconds / 60).ToString() + " mins " + (seconds % 60).ToString() + " secs";
	}
}
