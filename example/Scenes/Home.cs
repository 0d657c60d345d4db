/*
 * Builds the title scene: its sounds, the ad objects, and a Home component whose Fill-made fields
 * supply the title animator and the dialog. It wires the menu buttons to Home's handlers, and puts
 * yes and no under the dialog, which starts hidden.
 */
using UnityEngine;

namespace Example.Scenes
{
	/// <summary>The title (Home): title animation, the menu buttons, the start dialog, the ad objects.</summary>
	public static class HomeScene
	{
		public static void Load()
		{
			Build.Sounds("btn", "btn_close", "btn_start_next");
			Build.Add<AdManager>("admanager");
			Build.Add<AdInterstitial>("adinterstitial");
			var home = Build.Add<global::Home>("Home");
			Build.Clip(Build.Get<Animator>(home, "title"), "show", 1f);
			var dialog = Build.Get<GameObject>(home, "dialog");
			Build.Button("start", home.transform, home.OnGameStart);
			Build.Button("continue", home.transform, home.OnContinue);
			Build.Button("newgame", home.transform, () => dialog.SetActive(true));
			Build.Button("select", home.transform, home.OnStageSelect);
			Build.Button("mail", home.transform, home.OnMail);
			Build.Button("policy", home.transform, home.OpenPolicy);
			Build.Button("other", home.transform, home.OnOtherEscape);
			Build.Button("yes", dialog.transform, home.OnDialogYes);
			Build.Button("no", dialog.transform, home.OnDialogNo);
			// Hidden last, so yes and no take no tap until the newgame button activates the
			// dialog.
			dialog.SetActive(false);
		}
	}
}
