using System;

public static class PublicMethod {
	/// <summary>
	/// Joins the values as text, e.g. ("stage", 3, "_clear") gives "stage3_clear".
	/// </summary>
	public static string StringBuild(params object[] values) {
		return string.Concat(values);
	}

	/// <summary>
	/// Percent-encodes every character not allowed in a URL as UTF-8; a space becomes %20, not +.
	/// </summary>
	public static string MyEscapeURL(string url) {
		return Uri.EscapeDataString(url);
	}
}
