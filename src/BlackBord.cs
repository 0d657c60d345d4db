using System.Collections.Generic;

/// <summary>
/// Flags passed between scenes for as long as the app runs; nothing is saved.
/// </summary>
public static class BlackBord {
	static Dictionary<string, bool> flags = new Dictionary<string, bool>();

	public static bool GetBool(string key) {
		bool value;
		return flags.TryGetValue(key, out value) && value;
	}

	public static void SetBool(string key, bool value) {
		flags[key] = value;
	}
}
