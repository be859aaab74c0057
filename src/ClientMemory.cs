/*
 * Holds int and string values under string keys in two separate maps, so one key can hold one of
 * each; a missing key reads as 0 or an empty string.
 */
using System.Collections.Generic;

public static class ClientMemory {
	private static Dictionary<string, int> ints = new Dictionary<string, int>();
	private static Dictionary<string, string> strings = new Dictionary<string, string>();

	public static void Set (string key, int value) {
		ints[key] = value;
	}

	public static void Set (string key, string value) {
		strings[key] = value;
	}

	public static int GetInt (string key) {
		int value;
		ints.TryGetValue(key, out value);
		return value;
	}

	public static string GetString (string key) {
		string value;
		if (strings.TryGetValue(key, out value)) {
			return value;
		}
		return string.Empty;
	}
}
