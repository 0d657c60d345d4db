/*
 * Builds the uGUI stage select: eight level objects listed in its buttons field, each a button
 * calling its own OnLevel, plus home and a levels watch.
 */
using System.Linq;
using UI.StageSelect;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>The uGUI stage select (Select): eight levels (level1 … level8), home, the interstitial ad object.</summary>
	public static class SelectScene
	{
		public static void Load()
		{
			Build.Sounds("btn");
			Build.Add<AdInterstitial>("adinterstitial");
			var select = Build.Add<UIStageSelectUGUI>("StageSelect");
			var levels = Build.List<UIStageLevelUGUI>(select, "buttons", Enumerable.Range(1, 8).Select(i => "level" + i).ToArray());
			foreach (var level in levels)
				Build.Button(level.gameObject, level.OnLevel);
			Build.Button("home", select.transform, select.OnHome);
			// Each entry ends with a comma, and TrimEnd drops the last, so two levels read "A
			// cleared, B locked".
			Build.Watch("levels", () => string.Join(" ", levels.Select(l => l.Index + (l.IsRelease ? l.IsClear ? " cleared" : " open" : " locked") + ",")).TrimEnd(','));
		}
	}
}
