using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace EscapeSystem.TextDataAsset
{
	/// <summary>
	/// All the text of the game, by level (file) and call tag.
	/// </summary>
	[Serializable]
	public class TextDataAssetData
	{
		List<LevelData> levels = new List<LevelData>();

		public List<LevelData> GetLevelList { get { return levels; } }

		/// <summary>
		/// The entry of that level and call tag, or null.
		/// </summary>
		public TextData GetTextData(string leveltag, string calltag) {
			LevelData level = levels.Find(l => l.leveltag == leveltag);
			return level != null ? level.textdatas.Find(t => t.calltag == calltag) : null;
		}

		/// <summary>
		/// Reads every &lt;level&gt;.txt in folder: a line "# calltag" starts an entry and each
		/// following non-empty line is one page.
		/// </summary>
		public static TextDataAssetData Load(string folder) {
			TextDataAssetData data = new TextDataAssetData();
			string[] paths = Directory.GetFiles(folder, "*.txt");
			Array.Sort(paths, StringComparer.Ordinal);
			foreach (string path in paths) {
				LevelData level = new LevelData { leveltag = Path.GetFileNameWithoutExtension(path).Normalize(NormalizationForm.FormC) };
				foreach (string line in File.ReadAllLines(path)) {
					if (line.StartsWith("#")) {
						level.textdatas.Add(new TextData { calltag = line.Substring(1).Trim() });
					} else if (line.Trim().Length > 0 && level.textdatas.Count > 0) {
						level.textdatas[level.textdatas.Count - 1].dataobjs.Add(new DataObj { text = line });
					}
				}
				data.levels.Add(level);
			}
			return data;
		}
	}

	[Serializable]
	public class LevelData
	{
		public string leveltag;
		public List<TextData> textdatas = new List<TextData>();
	}

	[Serializable]
	public class TextData
	{
		public string calltag;
		public List<DataObj> dataobjs = new List<DataObj>();
	}

	/// <summary>
	/// One page of the text window.
	/// </summary>
	[Serializable]
	public class DataObj
	{
		public string text;
	}
}
