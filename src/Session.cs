using System.Collections.Generic;

/// <summary>
/// Flags of one play, kept in memory only; PlayerPrefs holds what must outlive the app.
/// </summary>
public static class Session {
	static Dictionary<string, bool> flags = new Dictionary<string, bool>();

	public static bool GetBool(string key, bool defaultvalue = false) {
		bool value;
		return flags.TryGetValue(key, out value) ? value : defaultvalue;
	}

	public static void SetBool(string key, bool value) {
		flags[key] = value;
	}

	public static void AllDelete() {
		flags.Clear();
	}
}
