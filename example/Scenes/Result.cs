using EscapeSystem;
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
			// The gui animation brings the buttons in: its end event shows their panel.
			var gui = Build.Get<Animator>(ending, "gui");
			var panel = Build.Obj("panel", gui.transform);
			Build.Clip(gui, "show", 1f, "OnEvent");
			Build.On(Build.Add<AddEventDelegate>(gui.gameObject), "events", () => panel.SetActive(true));
			Build.Button("review", panel.transform, ending.OnReview);
			Build.Button("notreview", panel.transform, ending.OnNotReview);
			Build.Button("home", panel.transform, ending.OnHome);
			Build.Button("select", panel.transform, ending.OnSelect);
			Build.Button("mail", panel.transform, ending.OnMail);
			panel.SetActive(false);
		}
	}
}
