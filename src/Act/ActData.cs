using System;
using System.Collections.Generic;
using System.IO;
using Act.Extensions;

namespace Act
{
	/// <summary>
	/// The app's settings, read once from the asset at ActConstans.SETTING_PATH: one "key = value"
	/// a line. A key the asset lacks answers the caller's default.
	/// </summary>
	public static class ActData
	{
		static Dictionary<string, string> data;

		static Dictionary<string, string> Data {
			get {
				if (data == null) {
					data = new Dictionary<string, string>();
					string path = Path.Combine(AppContext.BaseDirectory, ActConstans.SETTING_PATH);
					if (File.Exists(path)) {
						foreach (string line in File.ReadAllLines(path)) {
							int at = line.IndexOf('=');
							if (at > 0) {
								data[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
							}
						}
					}
				}
				return data;
			}
		}

		public static int GetInt(string key, int defaultvalue = 0)
		{
			string text;
			int value;
			return Data.TryGetValue(key, out text) && int.TryParse(text, out value) ? value : defaultvalue;
		}

		public static string GetString(string key)
		{
			string text;
			return Data.TryGetValue(key, out text) ? text : string.Empty;
		}
	}
}
