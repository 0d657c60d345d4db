/*
 * Builds the NGUI stage select from one level template under a grid. The template is handed over
 * as baselevel, with eight labels, and the stage select clones it at run time.
 */
using System.Linq;
using UI.StageSelect;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>The NGUI stage select (SelectNGUI): a grid of levels made from one template (level#1 … level#8), home, the interstitial ad object.</summary>
	public static class SelectNGUIScene
	{
		public static void Load()
		{
			Build.Sounds("btn_move");
			Build.Sound("op_end", 60f);
			Build.Add<AdInterstitial>("adinterstitial");
			var select = Build.Add<UIStageSelect>("StageSelect");
			var grid = Build.Add<UIGrid>("grid", select.transform);
			var level = Build.Add<UIStageLevel>("level", grid.transform);
			// Set destroys the child object Fill made for this field and points it at the grid
			// instead.
			Build.Set(level, "parent", grid.gameObject);
			// This sends a message, not a listener, so clones made with NGUITools.AddChild handle
			// their own OnClick.
			Build.Button(level.gameObject, "OnClick");
			Build.Set(select, "baselevel", level);
			var labels = Build.Get<StageExtension.StringList>(select, "labels");
			foreach (var label in new[] { "壱", "弐", "参", "肆", "伍", "陸", "漆", "捌" }) labels.Add(label);
			Build.Button("home", select.transform, select.OnHome);
			// This reads inactive children of the grid too, so it covers clones made after
			// loading.
			Build.Watch("levels", () => string.Join(", ", grid.GetComponentsInChildren<UIStageLevel>(true)
				.Select(l => l.Index + (l.IsRelease ? l.IsClear ? " cleared" : " open" : " locked"))));
		}
	}
}
