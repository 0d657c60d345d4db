using UI;
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>The ending (Result): the text window, the toolbar, and the buttons shown with the gui animation.</summary>
	public static class ResultScene
	{
		public static void Load()
		{
			Build.Sounds("btn", "item_up", "result", "text_close");
			Build.Sound("semi_end", 60f);
			Build.Sound("weed", 2f);
			var ending = Build.Add<Ending>("Ending");
			var window = Build.Get<UITextWindow>(ending, "textwindow");
			Build.Set(window, "data", Build.Text);
			Build.Button(window.gameObject, window.Next);
			var gui = Build.Get<Animator>(ending, "gui");
			Build.Clip(gui, "show", 1f);
			Build.Button("review", gui.transform, ending.OnReview);
			Build.Button("notreview", gui.transform, ending.OnNotReview);
			Build.Button("home", gui.transform, ending.OnHome);
			Build.Button("select", gui.transform, ending.OnSelect);
			Build.Button("mail", gui.transform, ending.OnMail);
		}
	}
}
